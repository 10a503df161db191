/*
 * Prints the name and tag of every collider this object hits, to help debug collisions.
 */
using UnityEngine;

public class Collision_Helper : MonoBehaviour
{

    void OnCollisionEnter(Collision c)
    {
        print(c.collider.name);
        print(c.collider.tag);
    }
}
