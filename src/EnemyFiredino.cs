/*
 * Drives an enemy that periodically launches a projectile rigidbody from firePos. Each Update
 * picks a clip from the shared enemyState, or only the death clip while bOverrideState is set, and
 * flips the sprite by horizontal velocity when not overridden. Once the inherited time passes
 * timer, it moves timer forward and starts the Attack coroutine, which owns the round trip from
 * ATTACK back to IDLE. The collision and death overrides call the EnemyBase versions first, then
 * add facing, effects, sound and the death launch.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyFiredino : EnemyBase
{
    public tk2dAnimatedSprite anim;

    public tk2dAnimatedSprite smokeAnim;

    private EnemyBase.EEnemyState animationState;

    public Transform firePos;

    public Rigidbody demonPrefab;

    public AudioClip attackClip;

    public float demonSpeed = 3f;

    public float fireRate = 5f;

    /// <summary>
    /// Overwritten in Start with time + fireRate, so the first shot comes one fireRate after
    /// spawning.
    /// </summary>
    private float timer = 3f;

    public override void Start()
    {
        base.Start();
        this.motor.Start();
        this.timer = this.time + this.fireRate;
        // The smoke is shown only during the half second that follows a shot.
        this.smokeAnim.renderer.enabled = false;
        if (this.bRightDirection)
        {
            base.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public override void Update()
    {
        base.Update();
        if (this.anim != null)
        {
            if (this.bOverrideState)
            {
                this.DinoOverridenAnimation();
            }
            else
            {
                this.DinoAnimation();
            }
            this.CheckOrientation();
        }
        // The deadline moves before the coroutine starts, so each crossing launches one Attack:
        // with fireRate 5, time 12.1 and timer 12, the next shot is due at 17.1. Attack runs 1.55
        // s in total, so a fireRate shorter than that would start a new run before the previous
        // one sets IDLE.
        if (this.time > this.timer && base.enemyState != EnemyBase.EEnemyState.DEAD)
        {
            this.timer = this.time + this.fireRate;
            base.StartCoroutine("Attack");
        }
    }

    private void CheckOrientation()
    {
        if (!this.bOverrideState)
        {
            // The ±0.1 dead zone keeps the last facing while the body is almost still; only anim's
            // transform is flipped, not the root.
            if (this.rb.velocity.x > 0.1f)
            {
                this.anim.transform.localScale = Vector3.one;
            }
            else if (this.rb.velocity.x < -0.1f)
            {
                this.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }

    public void DinoAnimation()
    {
        // Clips start only when the state changes, so calling this every frame does not restart
        // them; a state without a case is still recorded and leaves the current clip playing.
        if (this.animationState != base.enemyState)
        {
            this.animationState = base.enemyState;
            switch (this.animationState)
            {
                case EnemyBase.EEnemyState.IDLE:
                    this.anim.Play("FireDino_Idle");
                    break;
                case EnemyBase.EEnemyState.ATTACK:
                    this.anim.Play("FireDino_Attack");
                    break;
            }
        }
    }

    public void DinoOverridenAnimation()
    {
        // While overridden, only the change into DEAD plays a clip and the death sound; other
        // changes are recorded silently.
        if (this.animationState != base.enemyState)
        {
            this.animationState = base.enemyState;
            if (this.animationState == EnemyBase.EEnemyState.DEAD)
            {
                this.anim.Play("FireDino_Dead");
                this.PlayRandomSound(this.clips_Death);
            }
        }
    }

    public override void OnCollisionDamage(Collider c)
    {
        // Ignored while the attack is locked, once DEAD, or when CanAttack rejects the collider's
        // tag.
        if (!this.attack.bAttackLock && base.enemyState != EnemyBase.EEnemyState.DEAD && this.CanAttack(c.tag))
        {
            base.OnCollisionDamage(c);
            if (this.attack.bReorientOnCollision)
            {
                // A collider to the right sets bRightDirection, which also decides which way the
                // next spawned projectile flies.
                if (c.transform.position.x > base.transform.position.x)
                {
                    this.bRightDirection = true;
                    this.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    this.bRightDirection = false;
                    this.anim.transform.localScale = Vector3.one;
                }
            }
            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SFX/SFX_Boom1"), this.attack.attackSlot.position + new Vector3(0f, 0f, -0.5f), Quaternion.identity);
            this.PlayRandomSound(this.clips_CollisionDamage);
        }
    }

    public override void OnEnemyDeath(CDamageEvent evt)
    {
        base.OnEnemyDeath(evt);
        this.rb.isKinematic = false;
        this.rb.useGravity = true;
        this.motor.PermaStop();
        // Pushes away from the hit: with evt.pos.x at 2 and this enemy at x 5, the impulse is
        // right × pushForce, plus up × upliftForce.
        Vector3 launchForce = evt.pos.x < base.transform.position.x ? Vector3.right * evt.pushForce : Vector3.left * evt.pushForce;
        launchForce += Vector3.up * evt.upliftForce;
        this.rb.AddForce(launchForce, ForceMode.Impulse);
        this.PlayRandomSound(this.clips_Death);
        UnityEngine.Object.Destroy(base.gameObject, 1f);
    }

    private IEnumerator Attack()
    {
        // ATTACK is set first, so DinoAnimation switches clips on the next Update; the projectile
        // appears 0.55 s later.
        base.enemyState = EnemyBase.EEnemyState.ATTACK;
        yield return new WaitForSeconds(0.55f);
        this.smokeAnim.renderer.enabled = true;
        this.smokeAnim.Play("FireDino_Dym");
        base.audio.PlayOneShot(this.attackClip);
        Rigidbody demon = UnityEngine.Object.Instantiate(this.demonPrefab, this.firePos.position, Quaternion.identity) as Rigidbody;
        // A right-facing shot mirrors the projectile and pushes it right with demonSpeed as an
        // impulse; otherwise it keeps its default scale and goes left.
        if (this.bRightDirection)
        {
            demon.transform.localScale = new Vector3(-1f, 1f, 1f);
            demon.AddForce(Vector3.right * this.demonSpeed, ForceMode.Impulse);
        }
        else
        {
            demon.AddForce(Vector3.left * this.demonSpeed, ForceMode.Impulse);
        }
        yield return new WaitForSeconds(0.5f);
        this.smokeAnim.renderer.enabled = false;
        yield return new WaitForSeconds(0.5f);
        base.enemyState = EnemyBase.EEnemyState.IDLE;
    }
}
