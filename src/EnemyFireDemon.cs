/*
 * Flying demon that plays a looping sound from Start until it touches anything not tagged "Other".
 * On contact it turns off its collider so it reacts only once, damages the player if the player
 * was hit, stops moving and plays a splat clip. After 0.3 s it plays a splash sound and schedules
 * its own destruction 1.55 s later, about 1.85 s after contact in total.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EnemyFireDemon : MonoBehaviour
{
	#region Monobehaviour
	#region editor vars
	public CDamageEvent damage;
	public AudioClip nooooClip;
	public AudioClip splashClip;
	public AudioClip crazyClip;
	#endregion

	#endregion 

	#region protected vars

	private tk2dAnimatedSprite anim;
	#endregion 
	private void Start()
	{
		anim = GetComponent<tk2dAnimatedSprite>();
		anim.Play("FireDemon_Fly");
		audio.loop = true;
		audio.clip = crazyClip;
		audio.Play();
	}
	
	private IEnumerator OnTriggerEnter(Collider c)
	{
		if (c.tag != "Other") {
			audio.Stop();

			collider.enabled = false;
			if (c.tag == "Player") {
				// The damage source is placed two units along x, scaled by localScale.x. For
				// example, x 4 with scale -1 gives a source at x 2.
				damage.pos = transform.position + Vector3.right * transform.localScale.x * 2;
				c.SendMessage("Damage", damage);
			}
			rigidbody.velocity = Vector3.zero;
			anim.Play("FireDemon_Splat");
			audio.PlayOneShot(nooooClip);
			yield return new WaitForSeconds(.3F);
			audio.PlayOneShot(splashClip);
			Destroy(gameObject, 1.55F);
		}
	}
}
