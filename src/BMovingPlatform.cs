/*
 * Carries the player by making them a child of the platform while they are inside its linked
 * trigger, and can start the platform's animation on entry. The player is unparented when they
 * leave the trigger or drift 0.2 units further horizontally from the platform than where they
 * entered.
 */
using UnityEngine;

public class BMovingPlatform : MonoBehaviour
{
    Transform character;
    float dist;

    public BTrigger trigger;
    public bool bTriggerWhenEntered = false;
    // Use this for initialization
    void Start()
    {
        trigger.onEventEnter += OnTriggerEnterDelegate;
        trigger.onEventExit += OnTriggerExitDelegate;
    }

    void OnTriggerEnterDelegate(Collider c)
    {
        if (character == null && c.tag == "Player")
        {
            if (bTriggerWhenEntered)
            {
                animation.Play();
            }
            character = c.transform;
            character.parent = transform;
            dist = CalcDist(c.transform);
        }
    }

    void OnTriggerExitDelegate(Collider c)
    {
        if (character != null && c.tag == "Player")
        {
            character.parent = null;
            character = null;
        }
    }

    float CalcDist(Transform target)
    {
        return Mathf.Abs(transform.position.x - target.position.x);
    }

    // Update is called once per frame
    void Update()
    {
        if (character != null)
        {
            // Entering 1.0 units from the platform's position releases the player once the
            // horizontal gap reaches 1.2; moving closer never releases them.
            if (CalcDist(character) >= dist + 0.2f)
            {
                character.parent = null;
                character = null;
            }
        }
    }
}
