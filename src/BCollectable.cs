/*
 * A pickup that, when the player touches it, disables its collider, adds numPoints to the score,
 * shrinks its parent to nothing over half a second with iTween and plays a random sound. At start
 * each animation state begins at a random point in its clip.
 */
using UnityEngine;

[RequireComponent(typeof(BAudioPlay))]
public class BCollectable : MonoBehaviour
{
    public bool bCollected = false;
    public bool bPlaySound = false;

    BAudioPlay audioPlay;

    public Animation anim;
    public float animStartPos = 0.0f;
    public int numPoints = 100;


    void Start()
    {
        audioPlay = GetComponent<BAudioPlay>();
        if (anim != null)
        {
            foreach (AnimationState state in anim)
            {
                animStartPos = Random.Range(0,100);
                // animStartPos is a percentage of the clip length, so 40 on a 2-second clip starts
                // it at 0.8 s; it is redrawn for each state.
                state.time = state.length * 0.01f * animStartPos;
                anim.Play();
            }
        }
       
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            SetCollectableAsCollected();
            SendPoints();

            iTween.ScaleTo(transform.parent.gameObject, Vector3.zero, 0.5f);
            audioPlay.PlayRandomSound();
        }
    }

    public void SetCollectableAsCollected()
    {
        bCollected = true;
        // With the collider off, no further OnTriggerEnter can award the same points again.
        collider.enabled = false;
    }

    public int GetPoints()
    {
        return numPoints;
    }

    public void SendPoints()
    {
        ScoreController.AddPoints(numPoints);
    }

}
