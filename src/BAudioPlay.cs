/*
 * Plays sound clips after an optional delay, using either a clip picked at random from the list or
 * one fixed index. A clip plays at start when bPlayAutoAfterStart is set, and again whenever a
 * child tk2d animation reaches a frame whose event info is "SFX". Clips play through this object's
 * AudioSource when bOrientedAtSelf is set, otherwise through the shared sound controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BAudioPlay : MonoBehaviour
{
    public bool bOrientedAtSelf = true;
    public bool bPlayAutoAfterStart = false;
    public int notRandomClipID = 0;
    public bool bRandomClip = true;
    public List<AudioClip> clips;

    public float delay = 0.0f;

    tk2dAnimatedSprite anim;
    void Start()
    {
        if (bPlayAutoAfterStart)
            if (bRandomClip)
            {
                PlayRandomSound();
            }
            else
            {
                PlaySpecificSound(notRandomClipID);
            }
        anim = GetComponentInChildren<tk2dAnimatedSprite>();
        if (anim != null)
        {
            anim.animationEventDelegate += AnimationFrameEvent;
        }
        if (audio != null)
        {
            audio.volume = AppController.volume_sfx / 9.0f;
        }
    }

    void Update()
    {

    }

    public void PlayRandomSound()
    {
        // Random.Range with int bounds excludes the maximum, so indices run from 0 to Count-1; an
        // empty list gives 0, and GetClip then throws once the delay has passed.
        StartCoroutine(SoundCoroutine(Random.Range(0, clips.Count)));
    }

    public void PlaySpecificSound(int i)
    {
        StartCoroutine(SoundCoroutine(i));
    }

    public AudioClip GetClip(int i)
    {
        return clips[i];
    }

    IEnumerator SoundCoroutine(int i)
    {
        yield return new WaitForSeconds(delay);
        if (bOrientedAtSelf)
            audio.PlayOneShot(GetClip(i));
        else
            SoundController.PlaySFXSound(GetClip(i));
        yield break;
    }

    void AnimationFrameEvent(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
    {
        if (frame.eventInfo == "SFX")
        {
            if (bRandomClip)
            {
                PlayRandomSound();
            }
            else
            {
                PlaySpecificSound(notRandomClipID);
            }
        }
    }
}
