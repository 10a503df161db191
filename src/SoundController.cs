/*
 * Plays sound effects and manages the volume of the scene's AudioSources. Awake registers the
 * instance, keeps its own source for one-shot effects, and collects the scene's sources: the one
 * tagged AmbientSource is treated as music and the rest as effects. It then applies the saved
 * volume levels from AppController. Levels use a 0 to 9 scale mapped onto 0 to 1, and PlaySound
 * picks a random clip for a sound type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour {
	
	
	//instance
	private static SoundController instance;
	
	public List<AudioClip> clips_Stomp;
	public List<AudioClip> clips_Attack;
	
	public static SoundController Instance()
	{
		if(instance==null)
		{
			instance=FindObjectOfType(typeof(SoundController)) as SoundController;
		}
		return instance;
	}
	
	/////////////////////
	//public function
	///////////////////
	
	
	#region public_play_static_Sounds
	public AudioClip clipClick;
	
	
	private void PlayRandomSound(List<AudioClip> list)
	{
		
		PlaySFXSound(GetRandomClip(list));
	}
	
	AudioClip GetRandomClip(List<AudioClip> list)
	{
		// The integer Range excludes its maximum, so any index in the list can be drawn; an empty
		// list makes the indexer throw.
		return list[UnityEngine.Random.Range(0,list.Count)];
	}
	
	public static void PlaySFXSound(AudioClip c)
	{
		Instance().staticSource.PlayOneShot(c);
	}
	public static void PlaySFXSound(AudioClip c,float volume)
	{
		Instance().staticSource.PlayOneShot(c,volume);
	}
	
	
	public static void PlayAmbientSound(AudioClip c)
	{
	}
	
	
	
	public static void PlaySound(ESoundType type)
	{
		// Types other than Stomp and Attack play nothing.
		switch(type)
		{
		case ESoundType.Stomp:
			Instance().PlayRandomSound(Instance().clips_Stomp);
			break;
		case ESoundType.Attack:
			Instance().PlayRandomSound(Instance().clips_Attack);
			break;
		}
	}
	
	
	#endregion
	
	#region Monobehaviors
	
	// Use this for initialization
	void Awake () 
	{
		instance=this;
		// One-shot effects play on this GameObject's own AudioSource.
		staticSource=audio;
		
		
		PopulateAudioSourceList();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	#endregion
	
	#region private
	
	
	//sounds
	private AudioSource staticSource;
	private List<AudioSource> sources;
	private AudioSource ambientSource;
	
	public void PopulateAudioSourceList()
	{
		if(sources==null)
		{
			sources=new List<AudioSource>();
		}
		
		// Cleared before refilling so repeated calls do not duplicate entries; sources created
		// later are included only when this runs again.
		sources.Clear();
		
		AudioSource[] ss=FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		
		
		foreach(AudioSource s in ss)
		{
			
			if(s.tag=="AmbientSource")
			{
				// If several sources carry the tag, the last one found wins; SetMusicVolume at the
				// end of this method needs one, so the scene must contain a source tagged
				// AmbientSource.
				ambientSource=s;
			}
			else
			{
				sources.Add(s);
			}
		}
		
		//init volume
		SetSFXVol(AppController.volume_sfx,false);
		SetMusicVol(AppController.volume_music,false);
				
	}
	
	public void SetSFXVolume(float vol)
	{
	
		// Level 7 gives 7/9, about 0.78; 9 or above clamps to 1 and negatives clamp to 0.
		float fVol=vol*(1.0f/9.0f);
		fVol=Mathf.Clamp01(fVol);
		
		foreach(AudioSource s in sources)
		{
			// Skips sources destroyed since the list was built.
			if(s!=null)
			{
				
				s.volume=fVol;
			}
		}
	}
	
	
	public void SetMusicVolume(float vol)
	{
		
		float fVol=vol*(1.0f/9.0f);
		fVol=Mathf.Clamp01(fVol);
		ambientSource.volume=fVol;
	}
	
	#endregion
	
	/// <summary>
	/// bPlaySound plays the click as feedback at the new level; PopulateAudioSourceList passes
	/// false, so startup stays silent.
	/// </summary>
	public static void SetSFXVol(float vol, bool bPlaySound)
	{
		Instance().SetSFXVolume(vol);
		if(bPlaySound)
			PlaySFXSound(Instance().clipClick);
	}
	
	public static void SetMusicVol(float vol, bool bPlaySound)
	{
		Instance().SetMusicVolume(vol);
		if(bPlaySound)
			PlaySFXSound(Instance().clipClick);
	}
}
