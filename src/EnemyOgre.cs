/*
 * Fires projectiles from an animated attacker on its own clock: Update adds up elapsed time and,
 * every attackRate seconds, plays the Attack clip and the AudioSource. The projectile is not
 * spawned there but in OnAttackEvent, which Start subscribes to the sprite's animation event
 * delegate, so the shot happens on the clip frame that carries an event.
 */
using System;
using UnityEngine;

public class EnemyOgre : MonoBehaviour
{
    public float attackRate = 5f;

    public float kamolLifeTime = 5f;

    public float attackPower = 5f;

    private float time;

    private float timer;

    public Rigidbody prefabKamol;

    private tk2dAnimatedSprite anim;

    public Transform slot;

    public bool bRightDirection;

    private AudioSource _audio;

    private void Start()
    {
        this.anim = base.GetComponentInChildren<tk2dAnimatedSprite>();
        this.timer = this.time + this.attackRate;
        this._audio = base.audio;
        this.anim.animationEventDelegate += this.OnAttackEvent;
        if (this.bRightDirection)
        {
            base.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        this.timer = this.time + this.attackRate;
    }

    private void Update()
    {
        this.time += Time.deltaTime;
        if (this.time > this.timer)
        {
            this.timer = this.time + this.attackRate;
            this.PlayAnim();
        }
    }

    private void PlayAnim()
    {
        this.anim.Play("Attack");
        this._audio.Play();
    }

    public void OnAttackEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        // Each spawned projectile gets a single impulse of attackPower, to the left unless
        // bRightDirection is set, and is destroyed after kamolLifeTime seconds.
        Rigidbody kamol = UnityEngine.Object.Instantiate(this.prefabKamol, this.slot.position, Quaternion.identity) as Rigidbody;
        Vector3 direction;
        if (this.bRightDirection)
        {
            direction = Vector3.right;
        }
        else
        {
            direction = Vector3.left;
        }
        kamol.AddForce(direction * this.attackPower, ForceMode.Impulse);
        UnityEngine.Object.Destroy(kamol.gameObject, this.kamolLifeTime);
    }
}
