/*
 * Options panel that slides in and out with iTween and edits music volume, sound-effect volume and
 * a blur flag kept in AppController. Start reads the stored settings, shows each volume through
 * sprites named "n_0" to "n_9", pushes the volumes to SoundController and wires every touch zone.
 * Each touch-begin sets currentSelection and highlights its control; the matching touch-end
 * applies the change, writes it to AppController and resets the selection to None. TweenMenu
 * toggles the panel, with the iTween callbacks TweenIn and TweenOut updating bMenuInGameActive,
 * hiding the gray overlay and notifying onTweenOut listeners. GetInput offers the same selection
 * and volume steps from axes and keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	/// <summary>
	/// GetInput casts between these values and ints, cycling only through 0 to 2; Blur and None lie
	/// outside that cycle.
	/// </summary>
	public enum EMenuSelected
	{
		Back = 0,
		Music = 1,
		SFX = 2,
		Blur = 9,
		None = 10,
	}
	/// <summary>
	/// SetMenuView colours each item's sprite by itemType. The code also uses menu[1] as the music
	/// digit and menu[2] as the sound-effect digit, so the list order matters.
	/// </summary>
	[System.Serializable]
	public class CMenuItem
	{
		public string name;
		public tk2dSprite sprite;
		public EMenuSelected itemType;
	}
	public delegate void OnTweenOutDelegate();
	public OnTweenOutDelegate onTweenOut;

	/// <summary>
	/// Becomes true only when the slide-in finishes, and false as soon as a slide-out starts;
	/// TweenMenu uses it to pick a direction.
	/// </summary>
	private bool bMenuInGameActive;
	public Transform destIn;
	public Transform destOut;
	public Transform panel;
	public Transform graybox;

	public TouchZone touch_zone_back;
	public TouchZone touch_zone_music_left;
	public TouchZone touch_zone_music_right;
	public TouchZone touch_zone_sfx_left;
	public TouchZone touch_zone_sfx_right;

	public TouchZone touch_zone_blur_on;
	public TouchZone touch_zone_blur_off;

	public List<CMenuItem> menu;

	public tk2dSprite mLeft;
	public tk2dSprite mRight;
	public tk2dSprite sLeft;
	public tk2dSprite sRight;
	public tk2dSprite back;

	public tk2dSprite blur_on;
	public tk2dSprite blur_off;

	public Color selectionColor = Color.white;

	/// <summary>
	/// Selection index that GetInput keeps between frames.
	/// </summary>
	private int i;
	
	private EMenuSelected currentSelection = EMenuSelected.None;
	/// <summary>
	/// Latches that allow one step per push: they are cleared after a step and set again once the
	/// axis returns within plus or minus 0.3.
	/// </summary>
	private bool bReleasedY = true;
	private bool bReleasedX = true;

	/// <summary>
	/// Volume levels from 0 to 9, matching the sprites "n_0" to "n_9".
	/// </summary>
	private int musicVal;
	private int sfxVal;

	private bool bBlurEnabled;
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{
		// The dim overlay stays hidden until TweenMenu opens the panel.
		graybox.renderer.enabled = false;

		SetMenuView();

		musicVal = AppController.volume_music;
		sfxVal = AppController.volume_sfx;
		bBlurEnabled = AppController.bBlurEnabled;

		if(bBlurEnabled)
		{
			blur_on.color   = selectionColor;
			blur_off.color  = Color.white;
		}
		else
		{
			blur_on.color   = Color.white;
			blur_off.color  = selectionColor;
		}

		// For example, musicVal 7 selects the sprite "n_7" as the music digit.
		int index = menu[1].sprite.GetSpriteIdByName("n_" + musicVal);
		menu[1].sprite.spriteId = index;

		int index2 = menu[2].sprite.GetSpriteIdByName("n_" + sfxVal);
		menu[2].sprite.spriteId = index2;

		SoundController.SetSFXVol(sfxVal, false);
		SoundController.SetMusicVol(musicVal, false);

		touch_zone_back.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneBackBegin);
		touch_zone_back.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneBackEnd);

		touch_zone_music_left.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneMusicLeftBegin);
		touch_zone_music_left.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneMusicLeftEnd);

		touch_zone_music_right.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneMusicRightBegin);
		touch_zone_music_right.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneMusicRightEnd);

		touch_zone_sfx_left.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneSFXLeftBegin);
		touch_zone_sfx_left.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneSFXLeftEnd);

		touch_zone_sfx_right.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneSFXRightBegin);
		touch_zone_sfx_right.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneSFXRightEnd);

		touch_zone_blur_on.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneBlurOnBegin);
		touch_zone_blur_on.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneBlurOnEnd);

		touch_zone_blur_off.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneBlurOffBegin);
		touch_zone_blur_off.onTouchEnd += new TouchZone.OnTouchEventDelegate(TouchZoneBlurOffEnd);
	}
	#region BLUR_THINGS
	/// <summary>
	/// The highlight changes on touch-begin, but the flag is stored only on touch-end; it is saved
	/// to disk only when Back runs AppController.Save.
	/// </summary>
	private void TouchZoneBlurOnBegin(TouchZone z)
	{
		blur_on.color   = selectionColor;
		blur_off.color  = Color.white;
	}

	private void TouchZoneBlurOnEnd(TouchZone z)
	{
		bBlurEnabled = true;
		AppController.bBlurEnabled = bBlurEnabled;
	}

	private void TouchZoneBlurOffBegin(TouchZone z)
	{
		blur_on.color   = Color.white;
		blur_off.color  = selectionColor;
	}
	
	private void TouchZoneBlurOffEnd(TouchZone z)
	{
		bBlurEnabled = false;
		AppController.bBlurEnabled = bBlurEnabled;
	}
	#endregion

	#region BACK_BUTTON_THINGS
    private void TouchZoneBackBegin(TouchZone z)
    {
		currentSelection = EMenuSelected.Back;
		SetMenuView();
        back.color   = selectionColor;
    }

	/// <summary>
	/// With currentSelection set to Back on touch-begin, MenuAction saves and closes the panel.
	/// </summary>
	private void TouchZoneBackEnd(TouchZone z)
    {
		MenuAction(currentSelection);
        back.color   = Color.white;
		currentSelection 	= OptionsMenu.EMenuSelected.None;
		SetMenuView();
    }
	#endregion

	#region MUSIC_THINGS
	private void TouchZoneMusicLeftBegin(TouchZone z)
	{
		currentSelection = EMenuSelected.Music;
		SetMenuView();
		mRight.color   = Color.white;
		mLeft.color    = selectionColor;
	}

	private void TouchZoneMusicLeftEnd(TouchZone z)
	{
		// Stops at 0: musicVal 3 becomes 2 and shows "n_2", while at 0 nothing changes and only
		// the selection is reset.
		if(musicVal > 0)
		{
			musicVal--;
			musicVal = Mathf.Clamp(musicVal, 0, 9);
			AppController.volume_music = musicVal;
			SoundController.SetMusicVol(musicVal, false);

			int index = menu[1].sprite.GetSpriteIdByName("n_" + musicVal);
			menu[1].sprite.spriteId = index;
		}

		// MenuAction does nothing for Music; only Back has an action.
		MenuAction(currentSelection);
		mLeft.color        = Color.white;
		currentSelection 	= OptionsMenu.EMenuSelected.None;
		SetMenuView();
	}

	private void TouchZoneMusicRightBegin(TouchZone z)
	{
		currentSelection = EMenuSelected.Music;
		SetMenuView();
		mRight.color    = selectionColor;
		mLeft.color    = Color.white;
	}

	private void TouchZoneMusicRightEnd(TouchZone z)
	{
		// Stops at 9; a press at 9 changes nothing.
		if(musicVal < 9)
		{
			musicVal++;
			musicVal = Mathf.Clamp(musicVal, 0, 9);
			AppController.volume_music = musicVal;
			SoundController.SetMusicVol(musicVal, false);
			
			int index = menu[1].sprite.GetSpriteIdByName("n_" + musicVal);
			menu[1].sprite.spriteId = index;
		}
		
		MenuAction(currentSelection);
		mRight.color               = Color.white;
		currentSelection 	= OptionsMenu.EMenuSelected.None;
		SetMenuView();
	}
	#endregion

	#region SFX_THINGS
	private void TouchZoneSFXLeftBegin(TouchZone z)
	{
		currentSelection 	= OptionsMenu.EMenuSelected.SFX;
		SetMenuView();
		sRight.color         = Color.white;
		sLeft.color         = selectionColor;
	}
	
	private void TouchZoneSFXLeftEnd(TouchZone z)
	{
		// Same stepping as music, from 0 to 9, but for sfxVal and the menu[2] digit.
		if(sfxVal > 0)
		{
			sfxVal--;
			sfxVal = Mathf.Clamp(sfxVal, 0, 9);
			AppController.volume_sfx = sfxVal;
			SoundController.SetSFXVol(sfxVal, true);

			int index = menu[2].sprite.GetSpriteIdByName("n_" + sfxVal);
			menu[2].sprite.spriteId = index;
		}

		MenuAction(currentSelection);
		sLeft.color               = Color.white;
		currentSelection 	= OptionsMenu.EMenuSelected.None;
		SetMenuView();
	}
	
	private void TouchZoneSFXRightBegin(TouchZone z)
	{
		currentSelection 	= OptionsMenu.EMenuSelected.SFX;
		SetMenuView();
		sRight.color   	= selectionColor;
		sLeft.color		= Color.white;
	}
	
	private void TouchZoneSFXRightEnd(TouchZone z)
	{
		if(sfxVal < 9)
		{
			sfxVal++;
			sfxVal = Mathf.Clamp(sfxVal, 0, 9);
			AppController.volume_sfx = sfxVal;
			SoundController.SetSFXVol(sfxVal, true);

			int index = menu[2].sprite.GetSpriteIdByName("n_" + sfxVal);
			menu[2].sprite.spriteId = index;
		}

		MenuAction(currentSelection);
		sRight.color               = Color.white;
		currentSelection 	= OptionsMenu.EMenuSelected.None;
		SetMenuView();
	}
	#endregion

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
	{
		// While the panel is open, highlights are reapplied every frame so they follow
		// currentSelection.
		if(bMenuInGameActive)
		{
			SetMenuView();
		}
	}

	public void TweenMenu()
	{
		// Opening moves the panel to destIn over 0.75 seconds and fades the overlay to alpha 0.75.
		// "ignoretimescale" keeps both running while the game's time scale is zero. When the move
		// finishes, iTween calls TweenIn on this object by name.
		if(bMenuInGameActive == false) 
		{
			iTween.MoveTo(panel.gameObject, iTween.Hash(
				"ignoretimescale", true, 
				"position", destIn.position, 
				"time", 0.75f,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "TweenIn", 
				"oncompletetarget", gameObject) );
			graybox.renderer.enabled = true;
			iTween.FadeTo(graybox.gameObject, iTween.Hash("ignoretimescale", true, "alpha", 0.75f, "time", 0.55f, "easetype", iTween.EaseType.linear) );
			back.color   = Color.white;
			currentSelection 	= OptionsMenu.EMenuSelected.None;
			SetMenuView();
		}
		else if(bMenuInGameActive == true)
		{
			iTween.MoveTo(panel.gameObject, iTween.Hash(
				"ignoretimescale", true, 
				"position", destOut.position, 
				"time", 0.75f,
				"easetype", iTween.EaseType.linear,
				"oncomplete", "TweenOut", 
				"oncompletetarget", gameObject) );
			iTween.FadeTo(graybox.gameObject, iTween.Hash("ignoretimescale", true, "alpha", 0.0f, "time", 0.55f, "easetype", iTween.EaseType.linear));
			bMenuInGameActive = false;
		}
	}

	/// <summary>
	/// Runs when the slide-out finishes: it hides the faded overlay and tells any listener that the
	/// panel is gone.
	/// </summary>
	private void TweenOut()
	{
		graybox.renderer.enabled = false;

		if(onTweenOut != null)
		{
			onTweenOut();
		}
	}

	private void TweenIn()
	{
		bMenuInGameActive = true;
	}

	private void SetMenuView()
	{
		foreach(CMenuItem menuItem in menu)
		{
			if(menuItem.sprite != null)
			{
				// Items whose sprite is null are skipped, so entries without a sprite stay in the
				// list harmlessly.
				if(menuItem.itemType == currentSelection)
				{
					menuItem.sprite.color = selectionColor;
				}
				else
				{
					menuItem.sprite.color = Color.white;
				}
			}
		}
	}

	private void GetInput()
	{
		if(Input.GetButtonDown("Attack A") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			MenuAction(currentSelection);
		}

		// Up moves to the previous item and down to the next, wrapping around: from Back (0), up
		// gives -1, which becomes 2 (SFX); from SFX, down gives 3, which becomes 0.
		if(Input.GetAxisRaw("Vertical") > 0.3f && bReleasedY == true)
		{
			i = (int)currentSelection - 1;
			if(i < 0)
			{
				i = 2;
			}
			bReleasedY = false;
		}

		if(Input.GetAxisRaw("Vertical") < -0.3f && bReleasedY == true)
		{
			i = (int)currentSelection + 1;
			if(i > 2)
			{
				i = 0;
			}
			bReleasedY = false;
		}

		if(Input.GetAxisRaw("Vertical") > -0.3f && Input.GetAxisRaw("Vertical") < 0.3f)
		{
			bReleasedY = true;
		}

		// currentSelection is overwritten from i on every call, even without vertical input.
		currentSelection 	= (EMenuSelected)i;

		// A neutral horizontal axis re-arms stepping and clears the arrow highlights.
		if(Input.GetAxisRaw("Horizontal") > -0.3f && Input.GetAxisRaw("Horizontal") < 0.3f)
		{
			bReleasedX = true;
			mRight.color   = Color.white;
			mLeft.color    = Color.white;
			sLeft.color    = Color.white;
			sRight.color   = Color.white;
		}

		if(currentSelection == EMenuSelected.Music)
		{
			// Right raises and left lowers the volume by one step per push, within 0 to 9,
			// updating AppController, SoundController and the digit sprite.
			if(Input.GetAxisRaw("Horizontal") > 0.3f && bReleasedX == true && musicVal < 9)
			{
				musicVal++;
				bReleasedX = false;
				mRight.color   = selectionColor;
				mLeft.color    = Color.white;
				musicVal = Mathf.Clamp(musicVal, 0, 9);
				AppController.volume_music = musicVal;
				SoundController.SetMusicVol(musicVal, false);
				
				int index = menu[1].sprite.GetSpriteIdByName("n_" + musicVal);
				menu[1].sprite.spriteId = index;
			}
			if(Input.GetAxisRaw("Horizontal") < -0.3f && bReleasedX == true && musicVal > 0)
			{
				musicVal--;
				bReleasedX = false;
				mRight.color   = Color.white;
				mLeft.color    = selectionColor;
				musicVal = Mathf.Clamp(musicVal, 0, 9);
				AppController.volume_music = musicVal;
				SoundController.SetMusicVol(musicVal, false);
				
				int index = menu[1].sprite.GetSpriteIdByName("n_" + musicVal);
				menu[1].sprite.spriteId = index;
			}
			
		}
		if(currentSelection == EMenuSelected.SFX)
		{
			if(Input.GetAxisRaw("Horizontal") > 0.3f && bReleasedX == true && sfxVal < 9)
			{
				sfxVal++;
				bReleasedX = false;
				sRight.color   = selectionColor;
				sLeft.color    = Color.white;
				sfxVal = Mathf.Clamp(sfxVal, 0, 9);
				AppController.volume_sfx = sfxVal;
				SoundController.SetSFXVol(sfxVal, true);
				
				int index = menu[2].sprite.GetSpriteIdByName("n_" + sfxVal);
				menu[2].sprite.spriteId = index;
			}
			if(Input.GetAxisRaw("Horizontal") < -0.3f && bReleasedX == true && sfxVal > 0)
			{
				sfxVal--;
				bReleasedX = false;
				sLeft.color   = selectionColor;
				sRight.color    = Color.white;
				sfxVal = Mathf.Clamp(sfxVal, 0, 9);
				AppController.volume_sfx = sfxVal;
				SoundController.SetSFXVol(sfxVal, true);

				int index = menu[2].sprite.GetSpriteIdByName("n_" + sfxVal);
				menu[2].sprite.spriteId = index;
			}
			
		}
	}
	
	/// <summary>
	/// Only Back has an action: it saves the settings and starts closing the panel.
	/// </summary>
	private void MenuAction(EMenuSelected type)
	{
		switch(type)
		{
		case EMenuSelected.Back:
			AppController.Save();
			TweenMenu();
			break;
		}
	}
}
