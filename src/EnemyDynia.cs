/*
 * Bounce pad that throws the player when the player enters its trigger and then plays a jump clip.
 * It first sends a force message. If the player has a non-kinematic rigidbody, it also sets that
 * body's velocity directly: in fixed mode it uses the full fixedDyniaBump vector, and otherwise an
 * upward impulse of 0.65 × bumpPower, for example 15 → 9.75.
 */
using UnityEngine;

public class EnemyDynia : MonoBehaviour
{
	#region Monobehaviour
	#region editor vars

	public bool bFixedDynia;
	public Vector3 fixedDyniaBump;
	public float bumpPower = 15f;

	#endregion
	#endregion 

	#region protected vars

	private tk2dAnimatedSprite anim;
	#endregion 
	private void Start()
	{
		anim = GetComponentInChildren<tk2dAnimatedSprite>();
		// Zeroing z keeps the fixed bounce inside the 2D play plane.
		fixedDyniaBump.z = 0;
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if (c.tag == "Player") {
			if (bFixedDynia) {
				c.SendMessage("AddFixedForce", fixedDyniaBump, SendMessageOptions.DontRequireReceiver);
			} else {
				c.SendMessage("AddFixedYAxisForce", Vector3.up * bumpPower, SendMessageOptions.DontRequireReceiver);
			}

			Rigidbody r = c.collider.rigidbody;
			if (r != null && !r.isKinematic) {
				if (bFixedDynia) {
					r.velocity = Vector3.zero;
					r.AddForce(fixedDyniaBump, ForceMode.Impulse);
				} else {
					// Keeps the horizontal speed and clears vertical and depth speed, so every
					// bounce starts from the same height impulse.
					r.velocity = new Vector3(r.velocity.x, 0, 0);
					r.AddForce(Vector3.up * bumpPower*.65F, ForceMode.Impulse);
				}
			}

			anim.Play("Dynia_Jump");
		}
	}
}
