/*
 * One stop on the world map: Awake hides its staff and flag, then SetView shows the staff once the
 * level is unlocked and plays the flag animation once it is finished. Awake also links each point
 * to the one set as next, filling that point's prevPoint and the direction vectors both ways, so
 * the whole chain is built from nextPoint references alone.
 */
using UnityEngine;

public class MapPoint : MonoBehaviour
{
    [System.NonSerialized]
    public MapPoint prevPoint;
    public MapPoint nextPoint;
    [System.NonSerialized]
    public Vector3 prevDirection;
    [System.NonSerialized]
    public Vector3 nextDirection;
    public tk2dAnimatedSprite flag;
    public Renderer staff;
    public int levelID;
    public bool bFinished=false;
    public bool bUnlocked = false;
    public TouchZone touch_zone_point;

    void Awake()
    {
        staff.enabled = false;
        flag.renderer.enabled = false;
        if (nextPoint != null)
        {
            nextPoint.prevPoint = this;
            nextDirection = nextPoint.transform.position - transform.position;
            // The return direction is the negation: next at (3,0,0) from (1,0,0) gives
            // nextDirection (2,0,0) and prevDirection (-2,0,0).
            nextPoint.prevDirection = -nextDirection;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    public void SetView(bool unlock,bool finish)
    {
        bUnlocked = unlock;
        bFinished = finish;
        if (bUnlocked)
            staff.enabled = true;
        if (bFinished)
        {
            flag.renderer.enabled = true;
            flag.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        if (nextPoint != null)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawLine(transform.position, nextPoint.transform.position);
        }
            
    }
}
