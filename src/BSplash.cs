/*
 * Makes an object that hits a KillZone-tagged collider send it a splash event, shrink away and be
 * destroyed.
 */
using UnityEngine;

public class BSplash : MonoBehaviour {

    public float splashScale = 1f;

    void OnCollisionEnter(Collision c) {

        if (c.collider.tag == "KillZone") {
            CSplashEvent splashEvent = new CSplashEvent(c.contacts[0].point, splashScale);
            c.collider.SendMessage("Splash", splashEvent, SendMessageOptions.DontRequireReceiver);

            iTween.ScaleTo(gameObject, Vector3.zero, 0.4f);
            Destroy(gameObject, 1f);
            // Removing this component right away stops further collisions from sending more
            // splashes while the object shrinks.
            Destroy(this);
        }
    }

}
