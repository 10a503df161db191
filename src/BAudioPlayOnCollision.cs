/*
 * Plays one clip per collision with a tenth of the summed impact force as its volume, clamped to
 * 0–1, so a force of 4 plays at 0.4.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BAudioPlayOnCollision : MonoBehaviour
{
    public AudioClip clip;
    AudioSource _audio;

	// Use this for initialization
	void Start ()
    {
        _audio = audio;
        _audio.volume = AppController.volume_sfx / 9.0f;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnCollisionEnter(Collision c)
    {
        float volume  = c.impactForceSum.magnitude * 0.1f;
        volume = Mathf.Clamp01(volume);
        _audio.PlayOneShot(clip, volume);
    }
}
