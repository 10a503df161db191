/*
 * Plays the attached animation the first time any collider enters the linked trigger, whatever its
 * tag; later entries are ignored.
 */
using UnityEngine;

public class BAnimation : MonoBehaviour
{
    public BTrigger trigger;
    bool bTriggered = false;
	// Use this for initialization
	void Start ()
    {
        trigger.onEventEnter += OnTriggerEnterDelegate;
	}

    void OnTriggerEnterDelegate(Collider c)
    {
        if (!bTriggered)
        {
            animation.Play();
            bTriggered = true;
        }
           
    }
	
	
	
}
