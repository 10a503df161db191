/*
 * Plant enemy that watches the space in front of it with three horizontal rays. When the first ray
 * hit is the player, it turns mad (SPECIAL_1) and, every attackTimer seconds, starts
 * SpecialAttack. That coroutine plays the special clip, and when the clip completes, a delegate
 * casts shorter rays and damages the player if one is hit. While idle, it turns around every
 * timeToChangeDirection seconds after a short BORED pause. As in the bee, enemyState chooses the
 * sprite clip and only a change starts a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEvilPlant : EnemyBase
{
	#region editor vars
	public tk2dAnimatedSprite anim;
	public float attackTimer = 2f;

	public float attackDist = 2f;
	public float detectDist = 3f;

	public bool bTrackEnemy;
	public float durationBetweenAttacks = 2f;

	public AudioClip clip_Bored;
	public List<AudioClip> clips_Attack;

	public float timeToChangeDirection = 5f;
	#endregion

	#region protected variables
	private EEnemyState animationState;
	private bool bChararacterInRange;
	private float timer = 1f;
	private float directionTimer;
	#endregion 

	#region Monobehaviour
	public override void Start()
	{
		base.Start();
		motor.Start();

		RandomizeInitTimers();
	}

	private void RandomizeInitTimers()
	{
		// Spreads the first turn over [0, timeToChangeDirection) so several plants do not turn in
		// step.
		directionTimer = UnityEngine.Random.Range(0f, timeToChangeDirection);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, bRightDirection ? transform.position + Vector3.right * detectDist : transform.position + Vector3.left * detectDist);
		Gizmos.DrawSphere(transform.position + Vector3.right * (bRightDirection ? attackDist : -attackDist), .1F);
	}

	public override void Update()
	{
		base.Update();

		if (anim != null) {
			if (bOverrideState) {
				EvilPlantOverridenAnimation();
			} else {
				EvilPlantAnimation();
			}

			CheckOrientation();
		}

		// Tracking pauses while bored, attacking or dead, and also during SpecialAttack, which
		// clears bTrackEnemy.
		if (bTrackEnemy && enemyState != EEnemyState.BORED && enemyState != EEnemyState.ATTACK && enemyState != EEnemyState.DEAD) {

			bool hitA = false;
			bool hitB = false;
			bool hitC = false;
        	bool hitFound = false;

        	RaycastHit hit = new RaycastHit();
			RaycastHit hitA1;
			RaycastHit hitB1;
			RaycastHit hitC1;
			
			hitA = Physics.Raycast(transform.position, bRightDirection ? Vector3.right : Vector3.left, out hitA1, detectDist);
			hitB = Physics.Raycast(transform.position + Vector3.up*.35F, bRightDirection ? Vector3.right : Vector3.left, out hitB1, detectDist);
			hitC = Physics.Raycast(transform.position + Vector3.up*-.35F, bRightDirection ? Vector3.right : Vector3.left, out hitC1, detectDist);

			// Rays are checked in the order center, lower, upper, with the lower and upper rays
			// 0.35 units off center. Only the first ray that hits is examined, so a wall on the
			// center ray hides a player on the upper ray.
			if (hitA) {			
				hit = hitA1;
				hitFound = true;
			} else if (hitC) {
				hit = hitC1;
				hitFound = true;
			} else if (hitB) {
				hit = hitB1;
				hitFound = true;
			}

			if (hitFound) {
				if (hit.collider.tag == "Player") {
					bChararacterInRange = true;
					enemyState = EEnemyState.SPECIAL_1;
				} else {
					bChararacterInRange = false;
					enemyState = EEnemyState.IDLE;
				}
			} else {
				bChararacterInRange = false;
				enemyState = EEnemyState.IDLE;
			}

			if (bChararacterInRange) {
				if (time >= timer) {
					timer = time + attackTimer;
					StartNewCoroutine("SpecialAttack");
				}
			} else {
				// While the player is out of view, the deadline is pushed forward every frame. The
				// first attack therefore comes attackTimer seconds after the player is first seen:
				// seen at time 10 with attackTimer 2 means an attack near 12, and the next
				// deadline becomes 14.
				timer = time + attackTimer;
			}
		}

		if (enemyState == EEnemyState.IDLE) {
			if (time >= directionTimer) {
				ResetDirectionTimer();
				StartCoroutine("ChangeDirectionCoroutine");
			}
		} else {
			// Resetting in every other state means a turn needs timeToChangeDirection seconds of
			// unbroken idling.
			ResetDirectionTimer();
		}
	}

	private void ResetDirectionTimer()
	{
		directionTimer = time + timeToChangeDirection;
	}

	/// <summary>
	/// A right-facing plant uses an x scale of -1, matching CheckOrientation.
	/// </summary>
	private IEnumerator ChangeDirectionCoroutine() {
		enemyState = EEnemyState.BORED;
		yield return new WaitForSeconds(.85F);
		enemyState = EEnemyState.IDLE;
		if (bRightDirection) {
			bRightDirection = false;
			anim.transform.localScale = Vector3.one;
		} else {
			bRightDirection = true;
			anim.transform.localScale = new Vector3(-1, 1, 1);
		}
		CleanCoroutine("ChangeDirectionCoroutine");
	}
	#endregion 

	#region Animations

	private void CheckOrientation()
	{
		if (!bOverrideState) {
			if (rb.velocity.x > 0.1f) {
				anim.transform.localScale = new Vector3(-1, 1, 1);
				bRightDirection = true;
			} else if (rb.velocity.x < -0.1f) {
				anim.transform.localScale = Vector3.one;
				bRightDirection = false;
			}
		}
	}

	public void EvilPlantAnimation()
	{
		if (animationState != enemyState) {
			animationState = enemyState;
			switch (animationState) {
				 
			case EEnemyState.IDLE:
				anim.Play("EvilPlant_Normal");
				
				break;

			case EEnemyState.BORED:
				anim.Play("EvilPlant_Bored");
				PlayDelayedSound(clip_Bored, .2F);
				
				break;

			case EEnemyState.ATTACK:
				anim.Play("EvilPlant_Attack");

				break;

			case EEnemyState.SPECIAL_1:
				anim.Play("EvilPlant_Mad");

				break;

			// The attack sound is delayed 0.2 s to line up with the clip.
			case EEnemyState.SPECIAL_2:
				PlayDelayedRandomSound(clips_Attack, .2F);
				anim.Play("EvilPlant_SpecialAttack");

				break;
			}
		}
	}
	
	public void EvilPlantOverridenAnimation()
	{
		if (animationState != enemyState) {
			animationState = enemyState;
			switch (animationState) {
				
			case EEnemyState.DEAD:
				anim.Play("EvilPlant_Dead");
				PlayRandomSound(clips_Death);

				break;
			}
		}
	}
	#endregion 

	#region ATTACK
	
	public override void OnCollisionDamage(Collider c)
	{
		if (!attack.bAttackLock && enemyState != EEnemyState.DEAD && CanAttack(c.tag)) {
			base.OnCollisionDamage(c);

			StartNewCoroutine("Attack");

			if (attack.bReorientOnCollision) {
				if (c.transform.position.x > transform.position.x) {
					anim.transform.localScale = new Vector3(-1, 1, 1);
					bRightDirection = true;
				} else {
					anim.transform.localScale = Vector3.one;
					bRightDirection = false;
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

		rb.isKinematic = false;
		rb.useGravity = true;

		motor.PermaStop();

		enemyState = EEnemyState.DEAD;

		// die animation
		Vector3 launchForce = evt.pos.x < transform.position.x ? Vector3.right*evt.pushForce : Vector3.left*evt.pushForce;
		launchForce += Vector3.up * evt.upliftForce;
		rb.AddForce(launchForce, ForceMode.Impulse);
		
		Destroy(gameObject, 1);
	}

	public override void OnEnemyDamage()
	{
	}
	#endregion

	#region ANIMATION DELEGATE
	/// <summary>
	/// Registered by SpecialAttack and cleared on entry, so it runs once per special attack, when
	/// the next clip completes. It repeats the three-ray check over the shorter attackDist and
	/// damages only a Player hit. It also restores collision attacks, which SpecialAttack turned
	/// off.
	/// </summary>
	private void OnAnimationEndDelegate(tk2dAnimatedSprite sprite, int clipID)
	{
		anim.animationCompleteDelegate = null;
		enemyState = EEnemyState.IDLE;

		// ATTACK
		RaycastHit hitA, hitB, hitC, hit = new RaycastHit();
		bool bHitA = false;
		bool bHitB = false;
		bool bHitC = false;
		bool hitFound = false;
		bHitA = Physics.Raycast(transform.position, bRightDirection ? Vector3.right : Vector3.left, out hitA, attackDist);
		bHitB = Physics.Raycast(transform.position + Vector3.up*.35F, bRightDirection ? Vector3.right : Vector3.left, out hitB, attackDist);
		bHitC = Physics.Raycast(transform.position + Vector3.up*-.35F, bRightDirection ? Vector3.right : Vector3.left, out hitC, attackDist);
		if (bHitA) {
			hit = hitA;
			hitFound = true;
		} else if (bHitC) {
			hit = hitC;
			hitFound = true;
		} else if (bHitB) {
			hit = hitB;
			hitFound = true;
		}
		

		if (hitFound) {
			if (hit.collider.tag == "Player") {
				attack.damage.pos = transform.position;
				hit.collider.SendMessage("Damage", attack.damage, SendMessageOptions.DontRequireReceiver);
				Instantiate(Resources.Load("Prefabs/SFX/SFX_Boom1"), hit.point + new Vector3(0, 0, -0.5f), Quaternion.identity);
			}
		}

		attack.bAttackOnCollision = true;
	}

	private IEnumerator Attack()
	{
		enemyState = EEnemyState.ATTACK;
		yield return new WaitForSeconds(.5f);
		enemyState = EEnemyState.IDLE;

		CleanCoroutine("Attack");
	}

	#endregion 

	#region Special attack
	/// <summary>
	/// Keeps the plant invulnerable and not tracking for durationBetweenAttacks. Setting SPECIAL_2
	/// starts the special clip through EvilPlantAnimation. Collision attacks come back only through
	/// OnAnimationEndDelegate.
	/// </summary>
	private IEnumerator SpecialAttack()
	{
		bCanBeDamaged = false;
		bTrackEnemy = false;
		attack.bAttackOnCollision = false;
		enemyState = EEnemyState.SPECIAL_2;
		anim.animationCompleteDelegate = OnAnimationEndDelegate;

		yield return new WaitForSeconds(durationBetweenAttacks);
		
		bCanBeDamaged = true;
		bTrackEnemy = true;
		CleanCoroutine("SpecialAttack");
	}
	#endregion 
}
