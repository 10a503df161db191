/*
 * Animates a rescuable character that cycles through timed idle clips until it takes enough
 * damage, then switches once to a Happy state that awards score and scatters its parts. Update
 * compares state with the last played animState and starts a clip only when they differ.
 * OnAnimationEnd, subscribed in Start, schedules the next state through StateCoroutine, which does
 * nothing once bHappy is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class Jezyk : MonoBehaviour
{
    public enum EJezState
    {
        Idle,
        IdleR,
        Look,
        LookR,
        Happy
    }

    private int HP = 2;

    public int points = 5000;

    private tk2dAnimatedSprite anim;

    public bool bHappy;

    public AudioClip clip_Sad;

    public AudioClip clip_Youpi;

    public Transform jezBase;

    public Rigidbody[] parts;

    /// <summary>
    /// animState starts at IdleR while state starts at Idle, the enum default, so the first Update
    /// plays Idle. The completion chain then runs Idle→Look (3.5 s)→LookR (1.5 s)→IdleR (2.5 s) and
    /// afterwards alternates between LookR and IdleR.
    /// </summary>
    private EJezState animState = EJezState.IdleR;

    private EJezState state;

    private void Start()
    {
        this.anim = base.GetComponentInChildren<tk2dAnimatedSprite>();
        foreach (Rigidbody part in this.parts)
        {
            part.renderer.enabled = false;
        }
        this.jezBase.renderer.enabled = false;
        this.anim.animationCompleteDelegate += this.OnAnimationEnd;
    }

    private void Update()
    {
        this.JezykAnimation();
    }

    public void Damage(CDamageEvent evt)
    {
        // With HP 2 and damageVal 1, the second hit brings HP to 0; bHappy makes the reward run
        // once even if HP keeps falling.
        this.HP -= evt.damageVal;
        if (this.HP <= 0 && !this.bHappy)
        {
            this.bHappy = true;
            // Removing the collider takes this object out of further collision and trigger
            // contacts.
            UnityEngine.Object.Destroy(base.collider);
            this.anim.transform.position += new Vector3(0.16f, 0.15f, 0f);
            this.state = EJezState.Happy;
            this.jezBase.renderer.enabled = true;
            base.audio.PlayOneShot(this.clip_Youpi);
            base.audio.Play();
            ScoreController.AddPoints(this.points);
            ScoreController.AddJez();
            foreach (Rigidbody part in this.parts)
            {
                part.useGravity = true;
                part.renderer.enabled = true;
                // The parts hidden in Start are shown here, given gravity and thrown from a point
                // 0.5 units below the hit.
                part.AddExplosionForce(500f, evt.pos - Vector3.up * 0.5f, 50f);
            }
        }
    }

    public void JezykAnimation()
    {
        if (this.animState != this.state)
        {
            this.animState = this.state;
            switch (this.animState)
            {
                case EJezState.Idle:
                    this.anim.Play("Idle");
                    break;
                case EJezState.IdleR:
                    this.anim.Play("IdleR");
                    break;
                case EJezState.Look:
                    this.anim.Play("Look");
                    break;
                case EJezState.LookR:
                    this.anim.Play("LookR");
                    break;
                case EJezState.Happy:
                    this.anim.Play("Happy");
                    break;
            }
        }
    }

    public void OnAnimationEnd(tk2dAnimatedSprite sprite, int frameNum)
    {
        // Happy has no case, so nothing further is scheduled once its clip ends.
        switch (this.animState)
        {
            case EJezState.Idle:
                base.StartCoroutine(this.StateCoroutine(EJezState.Look, 3.5f));
                break;
            case EJezState.IdleR:
                base.StartCoroutine(this.StateCoroutine(EJezState.LookR, 1.5f));
                break;
            case EJezState.Look:
                base.StartCoroutine(this.StateCoroutine(EJezState.LookR, 1.5f));
                break;
            case EJezState.LookR:
                base.StartCoroutine(this.StateCoroutine(EJezState.IdleR, 2.5f));
                break;
        }
    }

    private IEnumerator StateCoroutine(EJezState jstate, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A delay still pending when the character turns happy is dropped, so it cannot replace
        // the Happy state.
        if (!this.bHappy)
        {
            base.audio.PlayOneShot(this.clip_Sad);
            this.state = jstate;
        }
    }

    public void OnFrameEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        // Maps each event tag to the state that follows it: Idle→Look, Look→LookR, LookR→IdleR,
        // IdleR→Idle.
        switch (frame.eventInfo)
        {
            case "Idle":
                this.state = EJezState.Look;
                break;
            case "Look":
                this.state = EJezState.LookR;
                break;
            case "LookR":
                this.state = EJezState.IdleR;
                break;
            case "IdleR":
                this.state = EJezState.Idle;
                break;
        }
    }
}
