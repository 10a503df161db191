/*
 * Applies one speed multiplier to every clip of the attached Animation at start and turns off
 * automatic playback; does nothing without an Animation.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
    Animation anim;
    public float animSpeed = 1.0f;
    void Awake()
    {
        anim = animation;
    }
    // Use this for initialization
    void Start()
    {
        if (anim != null)
        {
            anim.playAutomatically = false;
            foreach (AnimationState state in anim)
            {
                state.speed = animSpeed;
            }
        }
    }
}
