/*
 * Runs an ambush enemy that stays invisible and without collision until the player enters the
 * trigger on its attack slot. Animation follows its own EPajunkState field, not
 * EnemyBase.enemyState. Entering the trigger drops it (Down), and a "Down" frame event makes it
 * Idle and solid. Leaving the trigger, or losing the tracked player, sends it Up, and the "Up"
 * frame event hides it again as Hidden. Collision damage plays a timed Attack, and death hands the
 * body to physics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPajunk : EnemyBase
{
    public enum EPajunkState
    {
        Hidden,
        Down,
        Up,
        Idle,
        Attack,
        Special,
        Dead
    }

    public tk2dAnimatedSprite anim;

    /// <summary>
    /// Starts at Hidden, the enum's default value, while animationState starts at Idle, so the
    /// first PajunkAnimation call only records Hidden and plays no clip.
    /// </summary>
    public EPajunkState enemystate;

    private EPajunkState animationState = EPajunkState.Idle;

    public AudioClip clip_Down;

    public AudioClip clip_Up;

    private BTrigger trigger;

    private Transform _tracker;

    public override void Start()
    {
        base.Start();
        this.anim.animationEventDelegate += this.OnFrameEvent;
        // The trigger sits on the attack slot, so its volume, not this body collider, decides when
        // the ambush starts; the body collider stays off until the Down frame event.
        this.trigger = this.attack.attackSlot.GetComponent<BTrigger>();
        this.trigger.onEventEnter += this.OnTriggerEnterDelegate;
        this.trigger.onEventExit += this.OnTriggerExitDelegate;
        this.trigger.onEventStay += this.OnTriggerStayDelegate;
        this.anim.renderer.enabled = false;
        base.collider.enabled = false;
    }

    public override void Update()
    {
        base.Update();
        if (this.anim != null)
        {
            if (this.bOverrideState)
            {
                this.PajunkOverridenAnimation();
            }
            else
            {
                this.PajunkAnimation();
            }
        }
        // _tracker is assigned but never cleared, so this branch fires when the tracked Transform
        // has been destroyed and Unity's equality reports null. The exclusions keep it from
        // replaying the Up sound every frame once the enemy is rising, hidden or dead.
        if (this._tracker == null && this.enemystate != EPajunkState.Dead && this.enemystate != EPajunkState.Up && this.enemystate != EPajunkState.Hidden)
        {
            this.enemystate = EPajunkState.Up;
            base.audio.PlayOneShot(this.clip_Up);
        }
    }

    public void PajunkAnimation()
    {
        // Only state changes start clips; Hidden, Special and Dead have no case here.
        if (this.animationState != this.enemystate)
        {
            this.animationState = this.enemystate;
            switch (this.animationState)
            {
                case EPajunkState.Down:
                    this.anim.Play("Pajunk_Dol");
                    break;
                case EPajunkState.Up:
                    this.anim.Play("Pajunk_Gora");
                    break;
                case EPajunkState.Idle:
                    this.anim.Play("Pajunk_Idle");
                    break;
                case EPajunkState.Attack:
                    this.anim.Play("Pajunk_Atak");
                    break;
            }
        }
    }

    public void PajunkOverridenAnimation()
    {
        if (this.animationState != this.enemystate)
        {
            this.animationState = this.enemystate;
            if (this.animationState == EPajunkState.Dead)
            {
                this.anim.Play("Pajunk_Dead");
                this.PlayRandomSound(this.clips_Death);
            }
        }
    }

    public override void OnCollisionDamage(Collider c)
    {
        // Checks this class's own Dead state rather than enemyState.
        if (!this.attack.bAttackLock && this.enemystate != EPajunkState.Dead && this.CanAttack(c.tag))
        {
            base.OnCollisionDamage(c);
            base.StartCoroutine("Attack");
            if (this.attack.bReorientOnCollision)
            {
                // A collider on the left gets x scale −1, so the sprite turns toward whatever hit
                // it.
                if (c.transform.position.x < base.transform.position.x)
                {
                    this.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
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
        // Setting Dead here also keeps the Update rule from sending it Up and makes
        // OnCollisionDamage ignore further hits.
        this.enemystate = EPajunkState.Dead;
        // With evt.pos.x at 2 and this enemy at x 5, the push is to the right; upliftForce is
        // always added upward.
        Vector3 launchForce = evt.pos.x < base.transform.position.x ? Vector3.right * evt.pushForce : Vector3.left * evt.pushForce;
        launchForce += Vector3.up * evt.upliftForce;
        this.rb.AddForce(launchForce, ForceMode.Impulse);
        UnityEngine.Object.Destroy(base.gameObject, 1f);
    }

    public void OnFrameEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        // Frame events complete the two transitions: the end of the drop makes it Idle and solid,
        // and the end of the rise hides it, turns off the collider and marks it Hidden.
        switch (frame.eventInfo)
        {
            case "Down":
                this.enemystate = EPajunkState.Idle;
                base.collider.enabled = true;
                break;
            case "Up":
                this.anim.renderer.enabled = false;
                base.collider.enabled = false;
                this.enemystate = EPajunkState.Hidden;
                break;
        }
    }

    private IEnumerator Attack()
    {
        // The earlier state comes back only if nothing changed the state during the 0.5 s. A rise
        // that began before the hit resumes as Up, and any other earlier state, including an
        // Attack from overlapping hits, becomes Idle.
        EPajunkState previous = this.enemystate;
        this.enemystate = EPajunkState.Attack;
        yield return new WaitForSeconds(0.5f);
        if (this.enemystate == EPajunkState.Attack)
            this.enemystate = previous == EPajunkState.Up ? EPajunkState.Up : EPajunkState.Idle;
    }

    public void OnTriggerEnterDelegate(Collider c)
    {
        if (c.tag == "Player")
        {
            this.anim.renderer.enabled = true;
            this.enemystate = EPajunkState.Down;
            // The player's transform is stored so that Update can notice when it disappears.
            this._tracker = c.transform;
            base.audio.PlayOneShot(this.clip_Down);
            if (c.transform.position.x < base.transform.position.x)
            {
                this.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                this.anim.transform.localScale = Vector3.one;
            }
        }
    }

    public void OnTriggerExitDelegate(Collider c)
    {
        if (c.tag == "Player")
        {
            // The rise starts whatever the current state is.
            this.enemystate = EPajunkState.Up;
            base.audio.PlayOneShot(this.clip_Up);
        }
    }

    public void OnTriggerStayDelegate(Collider c)
    {
        if (c.tag == "Player")
        {
            // Each stay callback refreshes _tracker to the transform of the player collider
            // currently inside.
            this._tracker = c.transform;
        }
    }
}
