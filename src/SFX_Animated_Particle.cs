/*
 * Destroys its game object once the child animated sprite finishes a clip; Start throws if no
 * tk2dAnimatedSprite is among the children.
 */
using UnityEngine;

public class SFX_Animated_Particle : MonoBehaviour
{
    tk2dAnimatedSprite anim;
    
	// Use this for initialization
	void Start ()
    {
        anim = GetComponentInChildren<tk2dAnimatedSprite>();
        anim.animationCompleteDelegate = OnAnimationEnd;
	}

    public void OnAnimationEnd(tk2dAnimatedSprite sprite, int clipID)
    {
        Destroy(gameObject);
    }

}
