/*
 * Flying bee enemy that shows its state with a tk2d sprite. Every frame it plays a new clip only
 * when enemyState has changed since the last clip, and it mirrors the sprite to match the
 * direction of its velocity. A collision hit shows the ATTACK state for 0.5 s and spawns an effect
 * and a sound. On death, physics takes over: the bee is thrown away from the hit and destroyed one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class EnemyBee : EnemyBase
{
	#region editor vars

	public tk2dAnimatedSprite anim;

	#endregion

	#region protected vars

	private EEnemyState animationState;

	#endregion 

	#region Monobehaviour
	public override void Start()
	{
		base.Start();
		motor.Start();
	}

	public override void Update()
	{
		base.Update();

		if (anim != null) {
			if (bOverrideState) {
				BeeOverridenAnimation();
			} else {
				BeeAnimation();
			}

			CheckOrientation();
		}
	}
	#endregion 

	#region Animations

	/// <summary>
	/// Speeds between -0.1 and 0.1 keep the last facing, so the sprite does not flicker while the
	/// bee is nearly still.
	/// </summary>
	private void CheckOrientation()
	{
		if (!bOverrideState) {
			if (rb.velocity.x > 0.1f) {
				anim.transform.localScale = Vector3.one;
			} else if (rb.velocity.x < -0.1f) {
				anim.transform.localScale = new Vector3(-1, 1, 1);
			}
		}
	}

	public void BeeAnimation()
	{
		// animationState caches the last state shown. Both fields start at IDLE, so no clip is
		// started here until enemyState first changes. States without a case keep the current
		// clip.
		if (animationState != enemyState) {
			animationState = enemyState;
			switch (animationState) {
				 
			case EEnemyState.IDLE:
				anim.Play("Bee_Fly");

				break;
				
			case EEnemyState.ATTACK:
				anim.Play("Bee_Attack");

				break;
			}
		}
	}
	
	public void BeeOverridenAnimation()
	{
		if (animationState != enemyState) {
			animationState = enemyState;
			switch (animationState) {
				
			case EEnemyState.DEAD:
				anim.Play("Bee_Dead");
				PlayRandomSound(clips_Death);

				break;
			}
		}
	}
	#endregion 

	#region ATTACK
	
	public override void OnCollisionDamage(Collider c)
	{
		// Repeats the lock check and adds checks for death and the Player tag before the base
		// method sends damage.
		if (!attack.bAttackLock && enemyState != EEnemyState.DEAD && CanAttack(c.tag)) {
			base.OnCollisionDamage(c);

			StartCoroutine("Attack");

			if (attack.bReorientOnCollision) {
				// Faces the sprite toward the player: a player on the right gets an x scale of -1.
				if (c.transform.position.x > transform.position.x) {
					anim.transform.localScale = new Vector3(-1, 1, 1);
				} else {
					anim.transform.localScale = Vector3.one;
				}
			}

			Instantiate(Resources.Load("Prefabs/SFX/SFX_Boom1"), attack.attackSlot.position + new Vector3(0, 0, -0.5f), Quaternion.identity);
			PlayRandomSound(clips_CollisionDamage);
		}
	}
	#endregion 
	
	#region DEATH

	public override void OnEnemyDeath(CDamageEvent evt)
	{
		base.OnEnemyDeath(evt);

		// Gravity and a non-kinematic body let the impulse below move the corpse.
		rb.isKinematic = false;
		rb.useGravity = true;

		motor.PermaStop();

		enemyState = EEnemyState.DEAD;

		// die animation
		Vector3 launchForce = evt.pos.x < transform.position.x ? Vector3.right*evt.pushForce : Vector3.left*evt.pushForce;
		// The push points away from the hit. For example, a hit from the left with pushForce 5 and
		// upliftForce 8 gives an impulse of (5,8,0).
		launchForce += Vector3.up * evt.upliftForce;
		rb.AddForce(launchForce, ForceMode.Impulse);
		
		Destroy(gameObject, 1);
	}
	#endregion 

	/// <summary>
	/// Started without name tracking, so StopAllActiveCoroutines does not stop it.
	/// </summary>
	private IEnumerator Attack()
	{
		enemyState = EEnemyState.ATTACK;
		yield return new WaitForSeconds(.5f);
		enemyState = EEnemyState.IDLE;
	}
}
