/*
 * Sends a Damage message carrying its CDamageEvent, stamped with this object's position, to any
 * Player-tagged object that collides with it. When bVelocityDependant is set, it hurts only while
 * its own rigidbody is moving faster than velocityTreshhold.
 */
using UnityEngine;

public class BDamage : MonoBehaviour
{

    public CDamageEvent damage;
    public bool bVelocityDependant = true;
    public float velocityTreshhold = 1.0f;
    void OnCollisionEnter(Collision c)
    {
        if (c.collider.tag == "Player")
        {
            if (bVelocityDependant)
            {
                if (rigidbody.velocity.magnitude > velocityTreshhold)
                {
                    damage.pos = transform.position;
                    c.collider.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                damage.pos = transform.position;
                c.collider.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
