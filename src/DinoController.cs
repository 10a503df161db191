/*
 * Runs a player character each frame: it reads input through an IMotor, moves a
 * CharacterController, works out a state value from grounding and input, and plays the matching
 * sprite clip. Update runs combat, movement, the grounding check, state detection, facing,
 * animation and collider height in that order, and LateUpdate then places a detached ground
 * shadow. Hits and pushes are gathered in externalForce and applied inside Movement. Damage and
 * death start coroutines that set bOverrideState, which freezes automatic state and facing changes
 * until the timed sequence ends. Attacks start from input in the nested combat class and land when
 * an animation frame raises an event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DinoController : MonoBehaviour {
	private CharacterController character;
	IMotor motor;
	private bool bGrounded;
	public CMovementDetails movement;
	public CCombatDetails combat;
	public AudioData audioData;


	public ECharacterState state;
	/// <summary>
	/// Holds the state whose clip was last started; Animate compares it with state so a clip is
	/// only restarted when the state changes.
	/// </summary>
	private ECharacterState animationState;

	[System.Serializable]
	public class AudioData{
		public List<AudioClip> staffAttacks;
		public List<AudioClip> tailAttacks;
		public List<AudioClip> slaps;
		public List<AudioClip> landings;

		public void PlayLandingClip(float volume){
			PlayRandomClip(landings,volume);
		}

		public void PlayStaffClip()
		{
			PlayRandomClip(staffAttacks);
		}
		public void PlayTailClip()
		{
			PlayRandomClip(tailAttacks);
		}
		public void PlaySlap()
		{
			PlayRandomClip (slaps);
		}

		/// <summary>
		/// With integer arguments Random.Range excludes the upper bound, so any index from 0 to
		/// Count-1 can be picked; each list needs at least one clip, since an empty list would
		/// index l[0].
		/// </summary>
		public void PlayRandomClip(List<AudioClip> l)
		{
			int randomVal = Random.Range (0, l.Count);
			PlayClip (l [randomVal]);
		}
		public void PlayRandomClip(List<AudioClip> l, float volume)
		{
			int randomVal = Random.Range (0, l.Count);
			PlayClip (l [randomVal], volume);
		}

		public void PlayClip(AudioClip c)
		{
			SoundController.PlaySFXSound (c);
		}
		public void PlayClip(AudioClip c, float volume)
		{
			SoundController.PlaySFXSound (c, volume);
		}
	}





	/// <summary>
	/// Per-second velocity; Movement multiplies it by Time.deltaTime before passing it to Move.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Pending pushes from the AddForce family and from outside displacement, added to velocity in
	/// one step once large enough.
	/// </summary>
	private Vector3 externalForce = Vector3.zero;
	private tk2dAnimatedSprite	anim;
	/// <summary>
	/// Local clock advanced only while not paused; combat timers and getUpTimer are absolute values
	/// on this clock, so pausing freezes them too.
	/// </summary>
	private float	time;
	private float	inAirTimer;

	/// <summary>
	/// While true, DetectState and CheckDirection leave state and facing alone, and grounded
	/// horizontal speed is forced to zero.
	/// </summary>
	private bool 	bOverrideState;
	private bool 	bAlreadyKilled;
	public bool 	bSlideStarted;
	private bool	bCanAttack = true;
	private bool 	bCanBeDamaged = true;
	public bool 	bPaused;

	[System.NonSerialized]
	public bool 	bKilledByKillzone;
	/// <summary>
	/// Set by Update once time reaches getUpTimer, letting the heavy-hit coroutines leave their
	/// wait loop even if the character never leaves the ground.
	/// </summary>
	private bool 	bBackupGetUpCheck;

	private float 	getUpTimer;

	public int HP = 5;
	/// <summary>
	/// HP as set in the inspector, captured in Awake and used as Heal's upper limit.
	/// </summary>
	private int startHP;
	public float timerLightDamage = 0.65f;

	[System.Serializable]
	public class ShadowBlob{
		public Transform 	blob;
		private Vector3 	scale;
		private Vector3 	scale2;
		[System.NonSerialized]
		public DinoController dino;

		public LayerMask mask;

		/// <summary>
		/// Stores the inspector scale plus a double-width copy for crouching, then detaches the
		/// blob so the world position written in Update is not shifted by a parent.
		/// </summary>
		public void Init(DinoController d){
			dino = d;
			scale = blob.localScale;
			scale2 = new Vector3 (scale.x*2,scale.y,scale.z);
			blob.parent = null;
		}
		public void Update(ECharacterState state)
		{
			if(blob!=null)
			{
				if(dino.bKilledByKillzone)
				{
					Destroy(blob.gameObject);
				}

				RaycastHit hit;
				// Casts 4 units down; the Lerp factor distance*0.25 gives full size on contact and
				// zero at 4 units, e.g. a hit 1 unit below gives 75% of the base scale.
				if(Physics.Raycast(dino.transform.position,Vector3.down,out hit,4,mask))
				{
					if(hit.collider.tag!="Other" && hit.collider.tag!="KillZone")
					{
						Vector3 targetScale;
						if(state == ECharacterState.Crouch || state == ECharacterState.CrouchWalk)
						{
							targetScale = Vector3.Lerp(scale2,Vector3.zero,hit.distance*0.25f);
						}
						else
						{
							targetScale = Vector3.Lerp(scale,Vector3.zero,hit.distance*0.25f);
						}
						blob.localScale = targetScale;
						Vector3 targetPos = hit.point+Vector3.down*0.02f;
						// Nudges the shadow 0.03 against the facing: facing right adds
						// right*-0.03, which is a move to the left, and facing left moves it to
						// the right.
						targetPos += dino.movement.bRightDirection?Vector3.right*-0.03f:Vector3.left*-0.03f;
						blob.position = targetPos;
					}
					else
					{
						blob.localScale = Vector3.zero;
					}

				}
				else
				{
					blob.localScale = Vector3.zero;
				}
			}

		}
	}
	public ShadowBlob shadow;

	/// <summary>
	/// The blob was detached in Init, so it has to be destroyed here or it would outlive the
	/// character.
	/// </summary>
	void OnDestroy()
	{
		if(shadow.blob!=null)
			Destroy (shadow.blob.gameObject);
	}

	/// <summary>
	/// Order matters: motor must be fetched and combat.dino set before combat.Init, which copies
	/// dino.transform and dino.motor; the sprite's animation events are routed to
	/// combat.OnAttackEvent.
	/// </summary>
	void Awake()
	{
		character = GetComponent<CharacterController>();
		motor = GetComponent (typeof(IMotor)) as IMotor;
		anim = GetComponentInChildren<tk2dAnimatedSprite>();
		anim.animationEventDelegate += combat.OnAttackEvent;
		combat.dino = this;
		combat.Init ();
		shadow.Init (this);
		startHP = HP;
	}

	void Start()
	{
		SmoothFollow.SetNewTarget (transform);

		// Keeps the starting depth so Movement can pin z to it every frame.
		movement.zValue = transform.position.z;

		LifeController.SetLives (HP);
		LevelController.Instance().hero = this;
	}

	void Update()
	{
		if(!bPaused)
		{
			time += Time.deltaTime;
			if(getUpTimer<=time)
			{
				bBackupGetUpCheck = true;
			}
			// Combat input stops once the character has been killed, but movement and animation
			// keep running.
			if(!bAlreadyKilled)
				combat.Update (time);
			
			// Movement uses bGrounded from the previous frame, and CheckIfIsGrounded then reads
			// the collision flags produced by this frame's Move.
			Movement ();
			CheckIfIsGrounded (); 
			DetectState ();
			CheckDirection ();
			Animate ();
			CorrectCollider ();
		}
	}
	/// <summary>
	/// Runs after Update so the shadow uses the final position and state of the frame.
	/// </summary>
	void LateUpdate()
	{
		if(!bPaused)
		{
			shadow.Update (state);
		}
	}

	void Movement(){ 
		if(movement.bCanMove)
		{
			float speed = 0;
			if(bGrounded)
			{
				// A small downward speed keeps the controller pressed into the floor, so the Below
				// collision flag stays set while standing.
				velocity.y = -0.5f;

				// prevPos is recorded after last frame's Move, so this difference is displacement
				// caused outside Movement, such as a carrying surface, and it is fed back as a
				// push.
				Vector3 pushForce = transform.position - movement.prevPos;
				externalForce.x += pushForce.x;

				if(motor.GetInput_Run() && !movement.bCrouch)
				{
					speed = motor.GetInput_Horizontal() * movement.speed_run;
				}
				else
				{
					speed = motor.GetInput_Horizontal() * movement.speed_walk;
				}


				//handle crouch
				if(motor.GetInput_Vertical() < -0.05f || bOverridenCrouch)
				{
					movement.bCrouch = true;
					speed = motor.GetInput_Horizontal() * movement.speed_crawl;
				}
				else
				{
					movement.bCrouch = false;

					// jumpTimer counts grounded frames without up input; pressing up only jumps
					// after at least antiJumpFacter such frames and then resets to 0, so holding
					// up does not jump again.
					if(motor.GetInput_Vertical() < 0.05f)
					{
						movement.jumpTimer++;
					}
					else if(movement.jumpTimer >= movement.antiJumpFacter)
					{
						velocity.y = movement.jumpPower;
						movement.jumpTimer = 0;
					}
				}

				RaycastHit rightRaycast,leftRaycast;
				// Two short upward rays 0.3 to each side check for a ceiling tagged Ground, which
				// keeps the character crouched next frame; they only count while already
				// crouching.
				bool hitRight = Physics.Raycast(transform.position+Vector3.right*0.3f,Vector3.up,out rightRaycast,0.5f);
				bool hitLeft = Physics.Raycast(transform.position+Vector3.right*-0.3f,Vector3.up,out leftRaycast,0.5f);

				if(hitRight || hitLeft)
				{
					if(movement.bCrouch)
					{
						bOverridenCrouch = false; 

						if(hitRight && rightRaycast.collider.tag == "Ground")
						bOverridenCrouch = true; 
						if(hitLeft && leftRaycast.collider.tag == "Ground")
						bOverridenCrouch = true;
					}
					else
					{
						bOverridenCrouch = false; 
					}
				}
				else
				{
					bOverridenCrouch = false; 
				}

				if(bOverrideState)
				{
					speed = 0;
				}

				velocity.x = speed;
			}
			else
			{
				// In the air, input adds to the existing horizontal velocity instead of setting
				// it, e.g. walk 3, control 0.3 and deltaTime 0.02 add 0.018 per frame at full
				// input, so momentum mostly carries over.
				speed += motor.GetInput_Horizontal() * movement.speed_walk * movement.inAirControll * Time.deltaTime; 

				//handle gravity
				velocity += Vector3.down * movement.gravity * Time.deltaTime + speed * Vector3.right;
			}

			velocity.z = 0;

			// Pushes smaller than 0.2 keep piling up; a 0.05 carry per frame is applied on the
			// fifth frame, when the total reaches 0.25.
			if(externalForce.magnitude > 0.2f)
			{
				velocity += externalForce;
				externalForce = Vector3.zero;
			}
			// The collider is switched off after a kill zone hit, which also stops all movement.
			if(collider.enabled)
				character.Move(velocity * Time.deltaTime);
			transform.position = new Vector3(transform.position.x,transform.position.y,movement.zValue);
		}
		else
		{
			velocity.z = 0;
			if(externalForce.magnitude > 0.2f)
			{
				velocity += externalForce;
				externalForce = Vector3.zero;
			}
			if(collider.enabled)
			{
				velocity += Vector3.down * movement.gravity * Time.deltaTime;
				character.Move(velocity *Time.deltaTime);
			}
		}
		movement.prevPos = transform.position;

	}
	
	void DetectState()
	{
		// While airborne the state only changes after 0.2 s, so short drops keep the ground
		// animation.
		if(!bOverrideState)
		{
			if(!bGrounded)
			{
				if(inAirTimer>0.2f)
				{
					if(character.velocity.y>0.01f)
					{
						state = ECharacterState.InAir_Rising;
					}
					else
					{
						state = ECharacterState.InAir_Falling;
					}
				}
			}
			else if((character.collisionFlags & CollisionFlags.Sides) == 0)
			{
				if(!motor.CheckForAxisMovement(0.1f))
				{
					if(movement.bCrouch)
					{
						state = ECharacterState.Crouch;
					}
					else
					{
						state = ECharacterState.Idle;
					}
				}
				else
				{
					if(movement.bCrouch)
					{
						if(Mathf.Abs (velocity.x) < 0.1f)
						{
							state = ECharacterState.Crouch;
						}
						else
						{
							state = ECharacterState.CrouchWalk;
						}
					}
					else
					{
						bSlideStarted = false;
						if(motor.GetInput_Run())
						{
							state = ECharacterState.Run;
						}
						else
						{
							state = ECharacterState.Walk;
						}
					}
				}

			}
			else if(movement.bCrouch)
			{
				state = ECharacterState.Crouch;		
			}
			else
			{
				state = ECharacterState.Idle;
			}
		}
	}
	/// <summary>
	/// In the air facing can only turn while horizontal speed is below walk speed, so a running
	/// jump keeps its direction; the sprite is flipped through a negative x scale, written only
	/// when the direction changes.
	/// </summary>
	void CheckDirection()
	{
		if(!bOverrideState)
		{
			if(!bGrounded)
			{
				if(motor.GetInput_Horizontal() < -0.1f && Mathf.Abs(velocity.x) < movement.speed_walk )
				{
					movement.bRightDirection = false; 
				}
				else if(motor.GetInput_Horizontal() > 0.1f && Mathf.Abs(velocity.x) < movement.speed_walk )
				{
					movement.bRightDirection = true;
				}
			}
			else if(motor.GetInput_Horizontal() < -0.1f)
			{
				movement.bRightDirection = false;
			}
			else if(motor.GetInput_Horizontal() > 0.1f)
			{
				movement.bRightDirection = true;
			}

			if(movement.bRightDirection != movement.bPrevDirection)
			{
				switch(movement.bRightDirection)
				{
				case false:
					anim.transform.localScale = new Vector3(-1,1,1);

					break;
				case true:
					anim.transform.localScale = Vector3.one;
					break;
				}
				movement.bPrevDirection = movement.bRightDirection;
			}
		}
	}

	void Animate()
	{

		if(animationState != state)
		{
			PlayClip(ref state);
		}
	}

	/// <summary>
	/// Taken by ref so the combat class can pass dino.state directly; states without a case play
	/// nothing but still update animationState.
	/// </summary>
	void PlayClip(ref ECharacterState clipState)
	{
		
		state = clipState; 
		switch(state)
		{
		case ECharacterState.Idle:
			anim.Play("Idle");
			break;
		case ECharacterState.Walk:
			anim.Play("Walk");
			break;
		case ECharacterState.Run:
			anim.Play("Run");
			break;
		case ECharacterState.Crouch:
			anim.Play("Crouch");
			break;
		case ECharacterState.CrouchWalk:
			anim.Play("Crawl");
			break;

		case ECharacterState.InAir_Rising:
			// Jump clips switch at 1.2 times walk speed, e.g. 3.6 with walk 3, so run speed 5
			// selects the running jump clips.
			if(Mathf.Abs(velocity.x) < movement.speed_walk*1.2f)
			{
				anim.Play("Jump_Normal_Up");
			}
			else
			{
				anim.Play("Jump_Run_Up");
			}
			break;
		case ECharacterState.InAir_Falling:
			if(Mathf.Abs(velocity.x) < movement.speed_walk*1.2f)
			{
				anim.Play("Jump_Normal_Down");
			}
			else
			{
				anim.Play("Jump_Run_Down");
			}
			break;
		case ECharacterState.Hit_Light:
			anim.Play("Hit_LightDamage");
			break;
		case ECharacterState.Hit_Heavy_Begining:
			anim.Play("Hit_Get");
			break;
		case ECharacterState.Hit_Heavy_Bounce:
			anim.Play("Hit_Fall");
			break;
		case ECharacterState.Hit_GetUP:
			anim.Play("Hit_Wstawanie");
			break;
		case ECharacterState.Attack_Staff_Normal:
			anim.Play("Attack_Kij_Normalny");
			break;
		case ECharacterState.Attack_Tail_Normal:
			anim.Play("Attack_Tail_Normal");
			break;
		
		}
		animationState = state;
	}

	/// <summary>
	/// Starts false, matching the standing collider the first time CorrectCollider runs.
	/// </summary>
	bool 	bPrevCrouchState;
	/// <summary>
	/// Both sizes keep the bottom at -0.5: standing 0 - 1/2 and crouching -0.2 - 0.6/2, so
	/// crouching shrinks the capsule from the top.
	/// </summary>
	void CorrectCollider()
	{
		if(movement.bCrouch!=bPrevCrouchState)
		{
			bPrevCrouchState = movement.bCrouch;

			switch(movement.bCrouch)
			{
			case false:
				character.height = 1f;
				character.center = Vector3.zero;
				break;
			case true:
				character.height = 0.6f;
				character.center = crouchCenter;
				break;
			}
		}
	}

	static Vector3 	crouchCenter = new Vector3(0,-0.2f,0);

	bool 			bOverridenCrouch;
	ControllerColliderHit	lastHit;

	void CheckIfIsGrounded()
	{

		// If the Below flag is set but the last hit had no collider, bGrounded keeps its previous
		// value.
		if((character.collisionFlags & CollisionFlags.Below) != 0) 
		{
			if(lastHit.collider!=null)
			{
				if(lastHit.collider.tag != "KillZone")
				{
					bGrounded = true;
					// Landing faster than 5 plays a sound at |vy|*0.04, e.g. -10 gives 0.4 and 25
					// or more gives 1; resetting velocity.y makes it play once.
					if (velocity.y < -5) 
					{
						float volume = Mathf.Abs(velocity.y);
						volume = Mathf.Clamp01(volume*0.04f); 
						velocity.y = -0.1f;

						audioData.PlayLandingClip(volume);
					}
				}
				else
				{
					bGrounded = false;
				}
			}
			
		} 
		else 
		{
			bGrounded = false;
		}
		if(!bGrounded)
		{
			inAirTimer += Time.deltaTime;
		}
		else
		{
			inAirTimer = 0;
		}
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		lastHit = hit;

		// A head bump while rising faster than 1 turns the motion into a small fall.
		if ((character.collisionFlags & CollisionFlags.Above) != 0 && velocity.y > 1) 
		{
			velocity.y = -1;
		}

		if ((character.collisionFlags & CollisionFlags.Sides) != 0) 
		{
			// A side hit in the air damps horizontal speed by 10*deltaTime, e.g. 20% at 0.02 s.
			if(!bGrounded)
				velocity.x *= (1 - (Time.deltaTime*10));
		}

		if((character.collisionFlags & CollisionFlags.Below) != 0) 
		{
			// During a heavy hit, ground contact slows the knockback twice as fast as in the air,
			// unless the ground is a kill zone.
			if(state == ECharacterState.Hit_Heavy_Begining || state == ECharacterState.Hit_Heavy_Bounce)
			{
				if(hit.collider.tag != "KillZone") 
				{
					velocity.x *= (1 - (Time.deltaTime*20));
				}
				else
				{
					hit.collider.SendMessage("Splash",new CSplashEvent(hit.point,1),SendMessageOptions.DontRequireReceiver);
					bKilledByKillzone = true;
					movement.bCanMove = false; 
					collider.enabled = false;
					iTween.ScaleTo(gameObject,Vector3.zero,0.4f); 
					Kill(null);
				}

			}
		}

		// Any contact with a kill zone ends the run once: splash, no movement, no collider, shrink
		// to nothing, and Kill with no event so only the respawn timer starts.
		if(hit.collider.tag == "KillZone" && !bKilledByKillzone)
		{
			hit.collider.SendMessage("Splash",new CSplashEvent(hit.point,1),SendMessageOptions.DontRequireReceiver);
			bKilledByKillzone = true;
			movement.bCanMove = false; 
			collider.enabled = false;
			iTween.ScaleTo(gameObject,Vector3.zero,0.4f); 
			Kill(null);
		}
	}

	/// <summary>
	/// Locks attacks, damage, control and automatic state for timerLightDamage seconds, then
	/// restores all of them.
	/// </summary>
	IEnumerator CorDamage()
	{
		bCanAttack = false;
		bOverrideState = true;
		bCanBeDamaged = false;
		movement.bCanMove = false;
		combat.bBreakAttack = true;
		state = ECharacterState.Hit_Light; 
		yield return new WaitForSeconds(timerLightDamage); 
		bCanAttack = true;
		bCanBeDamaged = true;
		bOverrideState = false;
		movement.bCanMove = true;
		combat.bBreakAttack = false;
	}
	/// <summary>
	/// After 0.3 s it waits until the character leaves the ground or 1.5 s of local time pass, then
	/// plays the bounce with an upward push, 0.6 s of fall and 0.4 s of getting up before control
	/// returns.
	/// </summary>
	IEnumerator CorHeavyDamage()
	{
		combat.bBreakAttack = true;
		bOverrideState = true;
		bCanBeDamaged = false;
		movement.bCanMove = false;
		state = ECharacterState.Hit_Heavy_Begining;
		bCanAttack = false;
		yield return new WaitForSeconds(0.3f);
		getUpTimer = time+1.5f;
		bBackupGetUpCheck = false;
		while(bGrounded)
		{
			if(bBackupGetUpCheck)
			{
				break;
			}
			yield return null;
		}
		state = ECharacterState.Hit_Heavy_Bounce; 
		AddForce (Vector3.up);
		yield return new WaitForSeconds(0.6f);
		state = ECharacterState.Hit_GetUP;
		yield return new WaitForSeconds(0.4f);
		bCanAttack = true;
		bCanBeDamaged = true;
		bOverrideState = false;
		movement.bCanMove = true;
		combat.bBreakAttack = false;
	}
	/// <summary>
	/// Same opening as the heavy hit, but nothing is restored because the respawn timer destroys
	/// the character.
	/// </summary>
	IEnumerator CorDead()
	{
		bOverrideState = true;
		movement.bCanMove = false;
		bCanAttack = false;
		combat.bBreakAttack = true;
		state = ECharacterState.Hit_Heavy_Begining;
		yield return new WaitForSeconds(0.3f);
		getUpTimer = time+1.5f;
		bBackupGetUpCheck = false;
		while(bGrounded)
		{
			if(bBackupGetUpCheck)
			{
				break;
			}
			yield return null;
		}
		state = ECharacterState.Hit_Heavy_Bounce; 
		AddForce (Vector3.up);
		yield return new WaitForSeconds(0.6f);
	}
	/// <summary>
	/// Reports the death to the level controller, then destroys the character, and OnDestroy
	/// removes the shadow with it.
	/// </summary>
	IEnumerator CorRespawn(float timer)
	{
		yield return new WaitForSeconds(timer);
		LevelController.OnHeroDeath();
		Destroy(gameObject);
	}

	/// <summary>
	/// The bAlreadyKilled guard makes repeat calls harmless; a null event skips the fall animation
	/// and knockback.
	/// </summary>
	void Kill(CDamageEvent evt)
	{
		if(!bAlreadyKilled)
		{
			bAlreadyKilled = true;
			bCanBeDamaged = false;
			HP = 0;
			LifeController.SetLives (HP);

			if(evt!=null){
				Vector3 direction = Vector3.right;
				if(evt.pos.x > transform.position.x)
				{
					direction = Vector3.left;
				}

				StartCoroutine(CorDead());
				AddFixedForce(direction*evt.pushForce + Vector3.up*evt.upliftForce);
			}
			StartCoroutine(CorRespawn(1.3f));
		}
	}
	/// <summary>
	/// Instant kills ignore bCanBeDamaged; otherwise, e.g. HP 5 and damage 2 leave 3 and start the
	/// light or heavy sequence, with knockback pointing away from the source's x position.
	/// </summary>
	void Damage(CDamageEvent evt)
	{
		if(evt.bInsantKill)
		{
			LifeController.SetLives (0);
			Kill(evt);
			return;
		}

		if(bCanBeDamaged)
		{
			HP -= evt.damageVal;
			
			LifeController.SetLives (HP);
			if(HP <= 0)
			{
				Kill (evt);
				return;
			}
			Vector3 direction = Vector3.right;
			if(evt.pos.x > transform.position.x)
			{
				direction = Vector3.left;
			}
			if(evt.bHeavy)
			{
				StartCoroutine(CorHeavyDamage());
				AddFixedForce(direction*evt.pushForce + Vector3.up*evt.upliftForce);
			}
			else
			{
				StartCoroutine(CorDamage());
				AddFixedForce(direction*evt.pushForce + Vector3.up*evt.upliftForce);
			}
		}
	}

	void Heal(int healValue)
	{
		// HP stays between 0 and the starting value, e.g. 4 healed by 3 with startHP 5 gives 5.
		HP = Mathf.Clamp(HP + healValue, 0, startHP);
		LifeController.SetLives (HP);
	}

	void AddAcceleration(Vector3 force)
	{
		// Scaled by deltaTime so calling it every frame gives a steady per-second push.
		externalForce += force * Time.deltaTime;
	}

	void AddForce(Vector3 force)
	{
		externalForce += force;
	}

	void AddFixedYAxisForce(Vector3 force)
	{
		velocity.y = 0; 
		externalForce += force;
	}

	/// <summary>
	/// Replaces any pending push and zeroes velocity, so knockback starts from rest; it still only
	/// applies once above 0.2.
	/// </summary>
	void AddFixedForce(Vector3 force)
	{
		externalForce = force;
		velocity = Vector3.zero;
	}

	[System.Serializable]
	public class CMovementDetails{
		[System.NonSerialized]
		public float 	zValue;
		public bool 	bCrouch;
		public bool 	bCanMove = true;

		public float 	speed_crawl = 2f;
		public float 	speed_walk = 3f;
		public float 	speed_run = 5f;
		public float 	inAirControll = 0.3f;
		
		public bool 	bRightDirection = true;
		[System.NonSerialized]
		public bool 	bPrevDirection = true;

		public float 	jumpPower = 8f;
		public int 		antiJumpFacter = 3;
		/// <summary>
		/// Starts at 1, so a jump from spawn needs only antiJumpFacter-1 more frames without up
		/// input.
		/// </summary>
		public int 		jumpTimer = 1;
		public float 	gravity = 10.0f;

		[System.NonSerialized]
		public Vector3 	prevPos = Vector3.zero;
	}

	[System.Serializable]
	public class CCombatDetails{
		[System.NonSerialized]
		public DinoController 	dino;
		private Transform 	transform;
		private IMotor 	motor;

		public CDamageEvent attackStaffEvent;
		public CHitOrigins 	staffOrigin;
		public CDamageEvent attackTailEvent;
		public CHitOrigins 	tailOrigin;
		/// <summary>
		/// Absolute times on the dino's clock: attackTimer ends the animation lock and
		/// attackAgainTimer ends the cooldown.
		/// </summary>
		private float 		attackTimer = 1f;
		private float 		attackAgainTimer = 1f;
		
		private bool 		bAttack;
		private bool 		bAttackAnim;

		[System.NonSerialized]
		public bool 			bBreakAttack;
		
		public void Init()
		{
			transform = dino.transform;
			motor = dino.motor;
		}

		public void Update(float time)
		{

			// If both attack buttons are pressed in the same frame, the staff attack sets bAttack
			// first and blocks the tail attack.
			if(motor.GetInput_Attack_TypeA() && !bAttack && dino.bCanAttack && !dino.movement.bCrouch)
			{
				attackTimer = time + staffOrigin.attackTimer;
				attackAgainTimer = time + staffOrigin.attackAgainTimer;
				
				bAttack = true; 
				bAttackAnim = true;

				dino.bOverrideState = true;
				dino.state = ECharacterState.Attack_Staff_Normal;
				dino.PlayClip(ref dino.state);
				dino.audioData.PlayStaffClip();
			}
			if(motor.GetInput_Attack_TypeB()  && !bAttack && dino.bCanAttack && !dino.movement.bCrouch)
			{
				attackTimer = time + tailOrigin.attackTimer;
				attackAgainTimer = time + tailOrigin.attackAgainTimer;
				
				bAttack = true; 
				bAttackAnim = true;
				
				dino.bOverrideState = true;
				dino.state = ECharacterState.Attack_Tail_Normal;
				dino.PlayClip(ref dino.state);
				dino.audioData.PlayTailClip();
			}
			
			
			if(attackAgainTimer<time && bAttack)
			{
				bAttack = false;
			}
			if(attackTimer<time && bAttackAnim)
			{
				// When a hit coroutine has taken over, bOverrideState is left for that coroutine
				// to clear.
				if(!bBreakAttack)
				{
					dino.bOverrideState = false;
					bAttackAnim = false; 
				}
				else
				{
					bAttackAnim = false; 
				}
			}
		}

		public void OnStaffAttack(Collider c)
		{
			// The event position is the attacker's, which lets a receiver push away from it the
			// way Damage does here.
			attackStaffEvent.pos = transform.position;
			Rigidbody body = c.rigidbody;
			if(body!=null)
			{
				bool right = dino.movement.bRightDirection;
				Vector3 force = right?Vector3.right*attackStaffEvent.pushForce:Vector3.left*attackStaffEvent.pushForce;
				force += Vector3.up * attackStaffEvent.upliftForce;

				body.AddForce(force,ForceMode.Acceleration);
			}
			c.SendMessage("Damage",attackStaffEvent,SendMessageOptions.DontRequireReceiver);
			ApplySFX(c.transform.position);
		}

		public void OnTailAttack(Collider c)
		{
			attackTailEvent.pos = transform.position;

			Rigidbody body = c.rigidbody;

			Vector3 force = Vector3.zero;
			if(body!=null)
			{
				bool right = dino.movement.bRightDirection;
				force = right?Vector3.right*attackTailEvent.pushForce:Vector3.left*attackTailEvent.pushForce;
				force += Vector3.up * attackTailEvent.upliftForce;
				
				body.AddForce(force,ForceMode.Acceleration);
			}

			c.SendMessage("Damage",attackTailEvent,SendMessageOptions.DontRequireReceiver);

			// About one in four tail hits also sends SplashOnScreen; the force is zero when the
			// target has no rigidbody.
			if(Random.Range(0,1f) >= 0.75f)
			{
				c.SendMessage("SplashOnScreen",force,SendMessageOptions.DontRequireReceiver);
			}


			ApplySFX(c.transform.position);
		}
		
		public void ApplySFX(Vector3 pos)
		{
			if(!dino.bAlreadyKilled)
			{
				Instantiate(Resources.Load("Prefabs/SFX/SFX_Boom1"),pos+new Vector3(0,0,-0.5f),Quaternion.identity);
				dino.audioData.PlaySlap();
			}
		}

		/// <summary>
		/// Animation frames carry event strings that pick the hit shape; targets tagged Player,
		/// Ground or Other are skipped.
		/// </summary>
		public void OnAttackEvent(tk2dAnimatedSprite sprite,tk2dSpriteAnimationClip clip,tk2dSpriteAnimationFrame frame,int frameNum)
		{
			switch(frame.eventInfo)
			{
			case "Staff_Normal":
				{
					Collider[] result = CheckAreaAttack(staffOrigin.origin.position,staffOrigin.radius);
					foreach(Collider c in result)
					{
						if(c.tag != "Player" && c.tag != "Ground" && c.tag != "Other")
						OnStaffAttack(c);
					}
				}
				break;
			case "Staff_Crouch":
				{
					Collider[] result = CheckLineAttack(staffOrigin.origin.position,staffOrigin.radius);
					foreach(Collider c in result)
					{
						if(c.tag != "Player" && c.tag != "Ground" && c.tag != "Other")
						{
							OnStaffAttack(c);
						}
					}
				}
				break;
			case "Tail_Normal":
			{
				Collider[] result = CheckAreaAttack(tailOrigin.origin.position,tailOrigin.radius);
				foreach(Collider c in result)
				{
					if(c.tag != "Player" && c.tag != "Ground" && c.tag != "Other")
					OnTailAttack(c);
				}
			}
				break;
			case "Tail_Crouch":
			{
				Collider[] result = CheckAreaAttack(tailOrigin.origin.position,tailOrigin.radius*0.8f);
				foreach(Collider c in result)
				{
					if(c.tag != "Player" && c.tag != "Ground" && c.tag != "Other")
					{
						OnTailAttack(c);
					}
				}
			}
				break;
			}
		}

		Collider[] CheckAreaAttack(Vector3 pos,float radius)
		{
			return Physics.OverlapSphere(pos,radius);
		}
		/// <summary>
		/// Starts one unit behind the origin and casts forward range*4, e.g. radius 1.2 gives a 4.8
		/// ray reaching 3.8 past the origin.
		/// </summary>
		Collider[] CheckLineAttack(Vector3 pos,float range)
		{
			RaycastHit[] hit;
			bool right = dino.movement.bRightDirection;
			pos = pos + (right?Vector3.left:Vector3.right);
			hit = Physics.RaycastAll(pos,right?Vector3.right:Vector3.left,range*4);
			Collider[] result = new Collider[hit.Length];
			for(int i = 0; i<hit.Length;i++)
			{
				result[i] = hit[i].collider;
			}
			return result;
		}

		[System.Serializable]
		public class CHitOrigins
		{
			public Transform origin;
			public float radius = 1.2f;
			public float attackTimer = 1f;
			public float attackAgainTimer = 1f;
		}
	}
}
