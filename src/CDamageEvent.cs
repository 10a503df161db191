/*
 * Carries one hit's source position, damage amount, knock-back forces and the heavy and
 * instant-kill flags to the object being damaged.
 */
using UnityEngine;

[System.Serializable]
public class CDamageEvent
{
    public Vector3 pos = Vector3.zero;
    public int damageVal = 1;

    public float pushForce = 4.0f;
    public float upliftForce = 2.0f;

    public bool bHeavy = false;
    public bool bInsantKill = false;
}
