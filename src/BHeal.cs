/*
 * Sends a Heal message with healPower to a Player-tagged object that enters it, then destroys
 * itself.
 */
using UnityEngine;

public class BHeal : MonoBehaviour
{

    public int healPower = 1;
    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            c.collider.SendMessage("Heal", healPower, SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
