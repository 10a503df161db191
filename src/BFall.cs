/*
 * A platform that drops once the player enters its linked trigger: its collider stays off until
 * then, and physics then takes over. When it hits a Ground-tagged collider, it unhooks the trigger
 * and destroys itself a second later.
 */
using UnityEngine;

public class BFall : MonoBehaviour
{
    public BTrigger trigger;
    Rigidbody rb;
    void Start()
    {
        collider.enabled = false;
        rb = rigidbody;
        trigger.onEventEnter += OnTriggerEnterDelegate;
    }

    void OnTriggerEnterDelegate(Collider c)
    {
        if (c.tag == "Player" && rb != null && collider != null)
        {
            rb.isKinematic = false;
            collider.enabled = true;
            rb.WakeUp();
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.collider.tag == "Ground")
        {
            trigger.onEventEnter = null;
            Destroy(gameObject, 1.0f);
        }
    }
}
