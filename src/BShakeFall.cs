/*
 * Shakes a platform once a Player-tagged collider touches its linked BTrigger, then lets it fall
 * under physics, and five seconds later freezes it 1000 units below until ResetObject puts it
 * back. A shared time counter drives the sequence: the trigger sets endTime, FixedUpdate shakes
 * the body until endTime passes and then releases it and sets fallTime, and Update parks it once
 * fallTime is reached.
 */
using UnityEngine;

public class BShakeFall : MonoBehaviour {

    public float shakeTime;
    public BTrigger trigger;
    private Rigidbody rb;

    private bool bTriggered;
    private float time;
    private float endTime;

    private float shakeDampeningX = 55f;
    private float shakeFrequencyX = 55f;

    private float shakeDampeningY = 55f;
    private float shakeFrequencyY = 55f;

    private float fallTime;
    private bool bStartFallin;

    private Vector3 initialPosition;
    private Vector3 orgPos;

    void Start() {
        orgPos = transform.position;
        rb = rigidbody;

        if (rb == null) {
            Debug.LogError("Rigidbody not present : " + name);
        } else {
            rb.isKinematic = true;
        }

        // trigger must be assigned in the inspector, or this line throws and the platform never
        // reacts.
        trigger.onEventEnter += OnTriggerEnterDelegate;
    }

    void OnTriggerEnterDelegate(Collider c) {

        // bTriggered stays true through shaking and falling, so further touches cannot restart the
        // timer.
        if (!bTriggered && c.tag == "Player") {
            SetEndTime();
            bTriggered = true;
        }

    }

    void SetEndTime() {
        endTime = time + shakeTime;
    }

    void SetFallTime() {
        fallTime = time + 5f;
    }

    void Update() {
        time += Time.deltaTime;
        if (bStartFallin && time >= fallTime) {
   
            bTriggered = false;
            bStartFallin = false;

            collider.isTrigger = false;
            rb.isKinematic = true;

            // The platform is moved far away rather than disabled, so its scripts keep running and
            // ResetObject can still restore it.
            transform.position += Vector3.down * 1000f;
        }

    }

    void FixedUpdate() {
        if (bTriggered) {
            if (rb) {
                // Each physics step adds an offset of at most 1/55 of a unit per axis.
                rb.MovePosition(transform.position + new Vector3(Mathf.Sin(shakeFrequencyX * Time.time) / shakeDampeningX, Mathf.Cos(shakeFrequencyY * Time.time) / shakeDampeningY, 0));
            }

            if (time > endTime && !bStartFallin) {
                rb.isKinematic = false;
                // As a trigger it falls through other colliders instead of landing on them.
                collider.isTrigger = true;
                rb.WakeUp();
                bStartFallin = true;

                SetFallTime();
            }
        }
    }

    public void ResetObject() {

        bTriggered = false;
        bStartFallin = false;

        collider.isTrigger = false;
        rb.isKinematic = true;

        transform.position = orgPos;
        
    }
}
