/*
 * Draws editor gizmos for an object: a small red sphere at its pivot and, unless bNoBoxGizmo is
 * set, a yellow wire unit cube with a faint filled copy.
 */
using UnityEngine;

public class DrawCollider : MonoBehaviour
{

    public bool bNoBoxGizmo = false;
    public bool bSphere = false;
    public bool bRectangle = true;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 0.1f);
        Gizmos.color = Color.yellow;
        // Under the object's matrix the unit cube follows its position, rotation and scale, so a
        // scale of (2,1,1) shows a 2×1×1 box.
        Gizmos.matrix = transform.localToWorldMatrix;
        if (!bNoBoxGizmo)
            if (bRectangle)
            {
                Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
                Color col = Color.yellow;
                col.a = 0.1f;
                Gizmos.color = col;
                Gizmos.DrawCube(Vector3.zero, Vector3.one);
            }

    }
}
