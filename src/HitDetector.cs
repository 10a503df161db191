/*
 * Passes each trigger entry on this object to onDetection, and does nothing when no handler is
 * subscribed.
 */
using UnityEngine;

public class HitDetector : MonoBehaviour
{
    public OnDetectDelegate onDetection;

    private void OnTriggerEnter(Collider c)
    {
        if (this.onDetection != null)
        {
            this.onDetection(c);
        }
    }

    public delegate void OnDetectDelegate(Collider c);
}
