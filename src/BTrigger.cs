/*
 * Forwards this object's trigger and collision events to subscribed delegates, passing the other
 * collider in both cases. Each event is skipped when nothing is subscribed.
 */
using UnityEngine;

public class BTrigger : MonoBehaviour {

    public delegate void OnTriggerEventDelegate(Collider c);

    public OnTriggerEventDelegate onEventEnter;
    public OnTriggerEventDelegate onEventStay;
    public OnTriggerEventDelegate onEventExit;

    void OnTriggerEnter(Collider c) {
        if (onEventEnter != null) {
            onEventEnter(c);
        }
    }

    void OnTriggerStay(Collider c) {
        if (onEventStay != null) {
            onEventStay(c);
        }
    }

    void OnTriggerExit(Collider c) {
        if (onEventExit != null) {
            onEventExit(c);
        }
    }

    /// <summary>
    /// Collisions reuse the same delegates as triggers, so a subscriber such as BShakeFall also
    /// reacts to solid contact.
    /// </summary>
    void OnCollisionEnter(Collision c) {
        if (onEventEnter != null) {
            onEventEnter(c.collider);
        }
    }

    void OnCollisionStay(Collision c) {
        if (onEventStay != null) {
            onEventStay(c.collider);
        }
    }

    void OnCollisionExit(Collision c) {
        if (onEventExit != null) {
            onEventExit(c.collider);
        }
    }
}
