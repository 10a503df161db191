/*
 * Shared base for enemies that keeps hit points, attack settings and movement settings, and reacts
 * when the player enters its trigger. If the player is far enough above, the enemy is stomped and
 * damages itself; otherwise it deals collision damage. Damage lowers HP and, at zero or below,
 * calls Kill, which leads to OnEnemyDeath. OnEnemyDeath forces the DEAD state and turns off the
 * collider. Timed locks run as coroutines started by name and recorded in a list, so death can
 * stop all of them at once. Subclasses override the virtual hooks to add animation, sounds and
 * death physics.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyBase : MonoBehaviour, IDestroyable, IForceAffectable
{
	#region editor vars

	public bool bCanBeStomped = true;
	public CDamageEvent stompDam;
	public float stompPower = 14f;

	[Serializable]
	public class MovementMotor
	{
		public IEnemyMotor motor;
		public Animation anim;
		/// <summary>
		/// A percentage of each clip's length. For example, a 2 s clip with animStartPos 50 starts
		/// at 2 × 0.01 × 50 = 1 s.
		/// </summary>
		public float animStartPos;
		public bool bGravityAffectable = true;
		public bool bCanMove = true;
		public bool bStopMoveOnAttack = true;
		public float animSpeed = 1f;

		public void Start()
		{
			if (motor != null) {
				return;
			}

			if (anim != null) {
				foreach (AnimationState anim_state in anim) {
					anim_state.time = anim_state.length * 0.01f * animStartPos; 
					anim_state.speed = animSpeed;
					anim.Play();
				}
			}
		}

		public void Resume()
		{
			if (motor != null) {
				return;
			}
			
			if (anim != null) {
				foreach (AnimationState anim_state in anim) {
					anim_state.speed = animSpeed;
				}
			}
		}

		/// <summary>
		/// Freezes the animation in place by setting speed to 0 without resetting its time, so
		/// Resume continues from the same frame.
		/// </summary>
		public void Stop()
		{
			if (motor != null) {
				return;
			}
			
			if (anim != null) {
				foreach (AnimationState anim_state in anim) {
					anim_state.speed = 0;
				}
			}
		}

		public void PermaStop()
		{
			if (motor != null) {
				return;
			}

			if (anim != null) {
				anim.Stop();
			}
		}
	}
	public MovementMotor motor;

	[Serializable]
	public class CAttackData
	{
		public bool bCanAttack = true;
		
		public bool bAttackOnCollision = true;
		public float AttackTimer = 0.75f;
		public bool bReorientOnCollision;
		/// <summary>
		/// Set only by the AttackLock coroutine, for AttackTimer seconds after each collision hit.
		/// </summary>
		internal bool bAttackLock;
		public Transform attackSlot;
		public CDamageEvent damage;
	}
	public CAttackData attack;

	#endregion

	#region protected vars

	public enum EEnemyState
	{
		IDLE,
		BORED,
		WOUNDED,
		ATTACK,
		SPECIAL_1,
		SPECIAL_2,
		DEAD
	}
	protected EEnemyState enemyState;
	/// <summary>
	/// Once true (set on death), SetState no longer changes enemyState; only direct writes to the
	/// field do.
	/// </summary>
	protected bool bOverrideState;

	protected Rigidbody rb;
	public bool bRightDirection;
	protected float time;

	public Renderer ptero;
	public int HP = 2;
	public bool bCanBeDamaged = true;

	private List<string> coroutines;
	
	public List<AudioClip> clips_CollisionDamage;
	public List<AudioClip> clips_Death;
	#endregion

	#region Monobehaviour
	public virtual void Awake()
	{
		rb = rigidbody;

		coroutines = new List<string>();
		
		// The body is kinematic unless a legacy Animation is assigned and bCanMove is true.
		if (rb != null) {
			rb.useGravity = motor.bGravityAffectable;

			if (motor.anim != null) {
				rb.isKinematic = !motor.bCanMove;
			} else {
				rb.isKinematic = true;
			}
		}

		// Hidden until OnEnemyDeath shows it.
		ptero.enabled = false;
	}
	
	public virtual void Start()
	{
		motor.Start();
	}

	public virtual void Update()
	{
		time += Time.deltaTime;
	}

	public virtual void FixedUpdate() {}
#endregion

	public void SetState(EEnemyState state)
	{
		if (!bOverrideState) {
			enemyState = state;
		}
	}

	protected bool CanAttack(string tag)
	{
		if (tag == "Player") {
			return true;
		}

		return false;
	}

	protected void PlayRandomSound(List<AudioClip> list)
	{
		audio.PlayOneShot(GetRandomClip(list));
	}

	protected void PlayDelayedRandomSound(List<AudioClip> list, float delay)
	{
		StartCoroutine(DelayedSound(GetRandomClip(list), delay));
	}

	protected void PlayDelayedSound(AudioClip c, float delay)
	{
		StartCoroutine(DelayedSound(c, delay));
	}

	private IEnumerator DelayedSound(AudioClip c, float delay)
	{
		yield return new WaitForSeconds(delay);
		audio.PlayOneShot(c);
	}
	
	/// <summary>
	/// The integer Random.Range excludes its maximum, so the index runs from 0 to Count-1. An empty
	/// list makes the indexer throw.
	/// </summary>
	protected AudioClip GetRandomClip(List<AudioClip> list)
	{
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	#region attack
	public virtual void OnAttackDelegate(Collider c)
	{
	}

	/// <summary>
	/// The lock check is what spaces hits at least AttackTimer seconds apart. The damage position
	/// is set to this enemy before sending, so the receiver can tell where the hit came from.
	/// </summary>
	public virtual void OnCollisionDamage(Collider c)
	{
		if (!attack.bAttackLock) {
			StartNewCoroutine("AttackLock");

			if (motor.bStopMoveOnAttack) {
				StartNewCoroutine("AttackPause");
			}

			attack.damage.pos = transform.position;
			c.SendMessage("Damage", attack.damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion 

	#region death
	public virtual void OnEnemyDeath(CDamageEvent evt)
	{
		bOverrideState = true;
		enemyState = EEnemyState.DEAD;

		collider.enabled = false;
		ptero.enabled = true;
	}

	public virtual void OnEnemyDamage()
	{
	}
	#endregion

	#region OnTrigger
	public virtual void OnTriggerEnter(Collider c)
	{
		if (c.tag == "Player") {
			if (bCanBeStomped) {
				// The offset is not normalized, so the dot product is the player's height above
				// this enemy in world units. For example, player y 1.0 and enemy y 0.5 give 0.5 >
				// 0.3, which counts as a stomp.
				var direction = c.transform.position - transform.position;
				if (Vector3.Dot(direction, Vector3.up) > 0.3f) {
					c.SendMessage("AddFixedForce", Vector3.up * stompPower, SendMessageOptions.DontRequireReceiver);
					stompDam.pos = c.transform.position;
					Damage(stompDam);

					// Turns off collision attacks for 0.55 s so the same contact does not also
					// hurt the player right after the stomp.
					StartNewCoroutine("OnCollisionAttackLock");

					// The effect is spawned 0.5 units toward negative z, so it draws in front of
					// the sprites.
					Instantiate(Resources.Load("Prefabs/SFX/SFX_Boom1"), stompDam.pos + new Vector3(0, 0, -0.5f), Quaternion.identity);

					SoundController.PlaySound(ESoundType.Stomp);
				} else {
					if (attack.bAttackOnCollision) {
						OnCollisionDamage(c);
					}
				}
			} else {
				if (attack.bAttackOnCollision)
					OnCollisionDamage(c.collider);
			}
		}
	}
	#endregion


	#region ATTACKS

	protected Collider[] CheckAreaAttack(Vector3 pos, float radius)
	{
		return Physics.OverlapSphere(pos, radius);
	}

	protected Collider[] CheckLineAttack(Vector3 pos, float range)
	{
		// The ray starts one unit behind the facing direction and reaches range × 4. For example,
		// range 2 casts 8 units.
		pos = pos + (bRightDirection ? Vector3.left : Vector3.right);
		
		RaycastHit[] hits = Physics.RaycastAll(pos, bRightDirection ? Vector3.right : Vector3.left, range*4);
		Collider[] cols = new Collider[hits.Length];

		for (int i = 0; i < hits.Length; i++) {
			cols[i] = hits[i].collider;
		}

		return cols;
	}

	protected RaycastHit[] CheckLineAttackHits(Vector3 pos, float range)
	{
		pos = pos + (bRightDirection ? Vector3.left : Vector3.right);
		
		RaycastHit[] hits = Physics.RaycastAll(pos, bRightDirection ? Vector3.right : Vector3.left, range*4);
		
		return hits;
	}

	#region Coroutine control
	
	/// <summary>
	/// Coroutines are started by name so that StopCoroutine(string) can stop them later. A name
	/// stays in the list until the coroutine calls CleanCoroutine or is stopped, and starting it
	/// twice adds the name twice.
	/// </summary>
	protected void StartNewCoroutine(string cor)
	{
		coroutines.Add(cor);
		StartCoroutine(cor);
	}

	protected void CleanCoroutine(string s)
	{
		if (coroutines.Contains(s)) {
			coroutines.Remove(s);
		}
	}

	protected void StopSpecificCoroutine(string cor)
	{
		if (coroutines.Contains(cor)) {
			coroutines.Remove(cor);
			StopCoroutine(cor);
		}
	}

	/// <summary>
	/// Stops every recorded name and empties the list. Coroutines started with plain StartCoroutine
	/// are not in the list and keep running.
	/// </summary>
	protected void StopAllActiveCoroutines()
	{
		foreach (string s in coroutines) {
			StopCoroutine(s);
		}
		coroutines.Clear();
	}
	#endregion

	#region COROUTINES

	protected IEnumerator AttackLock()
	{
		attack.bAttackLock = true;
		yield return new WaitForSeconds(attack.AttackTimer);
		attack.bAttackLock = false;
		CleanCoroutine("AttackLock");
	}

	protected IEnumerator AttackPause()
	{
		motor.Stop();
		yield return new WaitForSeconds(attack.AttackTimer);
		motor.Resume();
		CleanCoroutine("AttackPause");
	}
	
	protected IEnumerator OnCollisionAttackLock()
	{
		attack.bAttackOnCollision = false;
		yield return new WaitForSeconds(.55f);
		attack.bAttackOnCollision = true;
		CleanCoroutine("OnCollisionAttackLock");
	}
	#endregion 
	#endregion 

	#region IForceAffectable interface
	public virtual void AddInstantForce(Vector3 force)
	{
	}

	public virtual void AddAcceleration(Vector3 force)
	{
	}
	#endregion 

	#region IDestroyable interface
	/// <summary>
	/// Example: with HP 2 and damageVal 1, the first hit leaves 1 and calls OnEnemyDamage; the
	/// second hit reaches 0, stops the tracked coroutines and calls Kill.
	/// </summary>
	public virtual void Damage(CDamageEvent evt)
	{
		if (bCanBeDamaged) {
			HP -= evt.damageVal;

			if (HP <= 0) {
				StopAllActiveCoroutines();
				Kill(evt);
			} else {
				OnEnemyDamage();
			}
		}
	}

	/// <summary>
	/// Acts only on a dead enemy. For example, force (10,5,0) becomes an impulse of (3,5,-20) after
	/// the x part is cut to 30% and 20 units of backward push are added. The object then scales to
	/// 3× over one second.
	/// </summary>
	public virtual void SplashOnScreen(Vector3 force)
	{
		if (enemyState == EEnemyState.DEAD) {
			rb.velocity = Vector3.zero;
			var vel = force;
			vel.x *= 0.3f;
			rb.AddForce(vel + (Vector3.back * 20), ForceMode.Impulse);
			iTween.ScaleTo(gameObject, Vector3.one*3, 1);
		}
	}

	public virtual void Kill(CDamageEvent evt)
	{
		OnEnemyDeath(evt);
	}

	public virtual void Heal(int healValue)
	{
	}
	#endregion 
}
