/*
 * Each physics step, sends AddAcceleration with force to every collider inside this trigger;
 * bRelative first rotates the force into this object's axes.
 */
using UnityEngine;

public class BPhysics : MonoBehaviour
{
    public Vector3 force;

    public bool bRelative = false;

    void OnTriggerStay(Collider c)
    {

        if (bRelative)
        {
            c.SendMessage("AddAcceleration", transform.TransformDirection(force), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            c.SendMessage("AddAcceleration", force, SendMessageOptions.DontRequireReceiver);
        }

    }
}
