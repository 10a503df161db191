/*
 * Runs the pause menu shown during a level. Escape or a Resume touch slides the panel in or out
 * through TweenMenu, and touch zones drive Resume, Back to map, Main menu, the music and SFX
 * volume steppers and the blur toggle. TweenMenu's completion callbacks, TweenIn and TweenOut,
 * update the shared flags bMenuInGameActive and bMenuInGameTween. Update turns those flags into
 * Time.timeScale and cursor state each frame. Volumes and the blur choice are read from
 * AppController in Start and written back on every change, and the volume digit sprites are kept
 * in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameMenu : MonoBehaviour {
	
	[System.Serializable]
	public class CMenuItem{
		
		public string name;
		public tk2dSprite sprite;
		public EMenuSelected itemType;
	
	}
	
	/// <summary>
	/// True while a slide in or out is running; Update ignores Escape until TweenIn or TweenOut
	/// clears it.
	/// </summary>
	private bool bMenuInGameTween = false;
	/// <summary>
	/// Set only by TweenIn once the panel has fully arrived, and cleared by TweenMenu as soon as
	/// closing begins.
	/// </summary>
	private bool bMenuInGameActive = false;
	/// <summary>
	/// Update turns this into Time.timeScale each frame: 0 while paused, 1 otherwise.
	/// </summary>
	private bool bPaused = false;
	
	public Transform destIn;
	public Transform destOut;
	
	public Transform panel;
	public Transform graybox;
	
	/// <summary>
	/// Start and the volume handlers treat menu[3] and menu[4] as the music and SFX digit sprites,
	/// so the list order matters.
	/// </summary>
	public List<CMenuItem> menu;
	
	public tk2dSprite mLeft;
	public tk2dSprite mRight;
	
	public tk2dSprite sLeft;
	public tk2dSprite sRight;
	
	public tk2dSprite resume;
	public tk2dSprite back_to_map;
	public tk2dSprite main_menu;
	
	public tk2dSprite blur_on;
	public tk2dSprite blur_off;
	
	/// <summary>
	/// Resume through SFX take 0 to 4, the range GetInput steps through with wraparound; Blur and
	/// None sit outside that range.
	/// </summary>
	public enum EMenuSelected{
		Resume,
		Back2Map,
		MainMenu,
		Music,
		SFX,
		Blur = 9,
		None = 10
	}
	
	private int i;
	
	/// <summary>
	/// Volume levels are kept between 0 and 9, and each one picks the digit sprite named "n_" plus
	/// the value, e.g. 7 shows "n_7".
	/// </summary>
	private int musicVal;
	private int sfxVal;
	private bool bBlurEnabled; 
	
	public Color selectionColor = Color.white;
	public Color defaultColor = Color.white;
	
	public bool bLevelFinished = false;
	
	EMenuSelected currentSelection = EMenuSelected.None;
	
	public TouchZone touch_zone_resume;
	public TouchZone touch_zone_back_to_map;
	public TouchZone touch_zone_main_menu;
	public TouchZone touch_zone_music_left;
	public TouchZone touch_zone_music_right;
	public TouchZone touch_zone_sfx_left;
	public TouchZone touch_zone_sfx_right;
	
	public TouchZone touch_zone_blur_on;
	public TouchZone touch_zone_blur_off;
	
	/// <summary>
	/// Edge flags for stick input, so a direction acts once per push; they are set again when the
	/// axis returns between -0.3 and 0.3.
	/// </summary>
	bool bReleasedY = true;
	bool bReleasedX = true;
	
	// Use this for initialization
	void Start () {
		
		graybox.renderer.enabled = false;
		
		// Paints the starting highlight state before any touch.
		SetMenuView();
		
		musicVal = AppController.volume_music;
		sfxVal = AppController.volume_sfx;
		bBlurEnabled = AppController.bBlurEnabled;
		
		// The active blur choice is tinted and the other button is left white.
		if(bBlurEnabled)
		{
			blur_on.color = selectionColor;
			blur_off.color = Color.white;				
		}else{
			blur_on.color = Color.white;
			blur_off.color = selectionColor;						
		}
		
		int a = menu[3].sprite.GetSpriteIdByName("n_"+musicVal);
		menu[3].sprite.spriteId = a;
		
		int b = menu[4].sprite.GetSpriteIdByName("n_"+sfxVal);
		menu[4].sprite.spriteId = b;
		
		// Applies the stored volumes right away so the sound matches the digits just shown.
		SoundController.SetMusicVol(musicVal,false);
		SoundController.SetSFXVol(sfxVal,false);
		
		// Each zone gets a Begin handler that highlights on touch and an End handler that acts on
		// release.
		touch_zone_resume.onTouchBegin += TouchZoneResumeBegin;
		touch_zone_resume.onTouchEnd += TouchZoneResumeEnd;
		
		touch_zone_back_to_map.onTouchBegin += TouchZoneBackToMapBegin;
		touch_zone_back_to_map.onTouchEnd += TouchZoneBackToMapEnd;
		
		touch_zone_main_menu.onTouchBegin += TouchZoneMainMenuBegin;
		touch_zone_main_menu.onTouchEnd += TouchZoneMainMenuEnd;
		
		touch_zone_music_left.onTouchBegin += TouchZoneMusicLeftBegin;
		touch_zone_music_left.onTouchEnd += TouchZoneMusicLeftEnd;
		
		touch_zone_music_right.onTouchBegin += TouchZoneMusicRightBegin;
		touch_zone_music_right.onTouchEnd += TouchZoneMusicRightEnd;
		
		touch_zone_sfx_left.onTouchBegin += TouchZoneSFXLeftBegin;
		touch_zone_sfx_left.onTouchEnd += TouchZoneSFXLeftEnd;
		
		touch_zone_sfx_right.onTouchBegin += TouchZoneSFXRightBegin;
		touch_zone_sfx_right.onTouchEnd += TouchZoneSFXRightEnd;
		
		touch_zone_blur_on.onTouchBegin += TouchZoneBlurOnBegin;
		touch_zone_blur_on.onTouchEnd += TouchZoneBlurOnEnd;
		
		touch_zone_blur_off.onTouchBegin += TouchZoneBlurOffBegin;
		touch_zone_blur_off.onTouchEnd += TouchZoneBlurOffEnd;
		
	}
	
	/// <summary>
	/// Touch start only changes the tints; the setting itself is committed in TouchZoneBlurOnEnd.
	/// </summary>
	void TouchZoneBlurOnBegin(TouchZone z)
	{
		blur_on.color = selectionColor;
		blur_off.color = Color.white;		
	}
	
	void TouchZoneBlurOnEnd(TouchZone z)
	{
		// Writes the choice to AppController and to BlurController, raising
		// BlurController.bChanged along with bEnable.
		bBlurEnabled = true;
		AppController.bBlurEnabled = bBlurEnabled;
		BlurController.bEnable = true;
		BlurController.bChanged = true;
		
		print("blur is now enabled by in game menu!");
	}
	
	void TouchZoneBlurOffBegin(TouchZone z)
	{
		blur_on.color = Color.white;
		blur_off.color = selectionColor;			
	}
	
	void TouchZoneBlurOffEnd(TouchZone z)
	{
		bBlurEnabled = false;
		AppController.bBlurEnabled = bBlurEnabled;
		BlurController.bEnable = false;	
		BlurController.bChanged = true;

		print("blur is now disabled by in game menu!");
	}	
	
	void TouchZoneResumeBegin(TouchZone z){
		currentSelection = EMenuSelected.Resume;
		SetMenuView();
	}
	
	/// <summary>
	/// Closes the menu and resumes the level directly rather than through MenuAction, so no
	/// AppController.Save happens on this path; it does nothing once the level is finished.
	/// </summary>
	void TouchZoneResumeEnd(TouchZone z){
		
		if(!bLevelFinished){
			TweenMenu();
			bPaused = false;
			currentSelection = EMenuSelected.None;
			SetMenuView();
			LevelController.Resume();
		}

	}
	
	void TouchZoneBackToMapBegin(TouchZone z){
		
		currentSelection = EMenuSelected.Back2Map;
		SetMenuView();
		back_to_map.color = selectionColor;
	}
	
	/// <summary>
	/// currentSelection is still Back2Map from the Begin handler, so MenuAction saves and loads the
	/// world map scene.
	/// </summary>
	void TouchZoneBackToMapEnd(TouchZone z){
				
		MenuAction(currentSelection);
		
		back_to_map.color = Color.white;
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	void TouchZoneMainMenuBegin(TouchZone z){
		currentSelection = EMenuSelected.MainMenu;
		SetMenuView();
		main_menu.color = selectionColor;
	}
	
	void TouchZoneMainMenuEnd(TouchZone z){
			
		MenuAction(currentSelection);
		
		main_menu.color = Color.white;
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	void TouchZoneMusicLeftBegin(TouchZone z){
		currentSelection = EMenuSelected.Music;
		SetMenuView();
		mLeft.color = selectionColor;
		mRight.color = Color.white;
	}
	
	/// <summary>
	/// Lowers music by one and stops at 0, e.g. 3 becomes 2 and shows "n_2"; at 0 only the
	/// highlight is reset.
	/// </summary>
	void TouchZoneMusicLeftEnd(TouchZone z){
		
		if(musicVal > 0)
		{
			musicVal -= 1;	
			musicVal = Mathf.Clamp(musicVal,0,9);
			AppController.volume_music = musicVal;
			SoundController.SetMusicVol(musicVal,false);
			
			int a = menu[3].sprite.GetSpriteIdByName("n_"+musicVal);
			menu[3].sprite.spriteId = a;
		}
		
		// MenuAction's switch has no Music or SFX case, so the volume change above is the whole
		// effect.
		MenuAction(currentSelection);
		
		mLeft.color = Color.white;
		
		currentSelection = EMenuSelected.None;
		
		SetMenuView();
	}
		
	void TouchZoneMusicRightBegin(TouchZone z){
		currentSelection = EMenuSelected.Music;
		SetMenuView();
		mRight.color = selectionColor;
		mLeft.color = Color.white;
	}
	
	/// <summary>
	/// Mirror of TouchZoneMusicLeftEnd, raising the level by one up to 9.
	/// </summary>
	void TouchZoneMusicRightEnd(TouchZone z){
		if(musicVal < 9)
		{
			musicVal += 1;
			musicVal = Mathf.Clamp(musicVal,0,9);
			AppController.volume_music = musicVal;
			SoundController.SetMusicVol(musicVal,false);
			
			int a = menu[3].sprite.GetSpriteIdByName("n_"+musicVal);
			menu[3].sprite.spriteId = a;
		}
		
		MenuAction(currentSelection);
		
		mRight.color = Color.white;
		
		currentSelection = EMenuSelected.None;
		
		SetMenuView();
	}
	
	void TouchZoneSFXLeftBegin(TouchZone z){
		currentSelection = EMenuSelected.SFX;
		SetMenuView();
		sLeft.color = selectionColor;
		sRight.color = Color.white;
	}
	
	/// <summary>
	/// Same stepping as the music handlers, applied to SFX and passing true as SetSFXVol's second
	/// argument.
	/// </summary>
	void TouchZoneSFXLeftEnd(TouchZone z){
		
		if(sfxVal > 0)
		{
			sfxVal -= 1;	
			sfxVal = Mathf.Clamp(sfxVal,0,9);
			AppController.volume_sfx = sfxVal;
			SoundController.SetSFXVol(sfxVal,true);
			
			int a = menu[4].sprite.GetSpriteIdByName("n_"+sfxVal);
			menu[4].sprite.spriteId = a;
		}
		
		MenuAction(currentSelection);
		
		sLeft.color = Color.white;
		
		currentSelection = EMenuSelected.None;
		
		SetMenuView();
	}
		
	void TouchZoneSFXRightBegin(TouchZone z){
		currentSelection = EMenuSelected.SFX;
		SetMenuView();
		sRight.color = selectionColor;
		sLeft.color = Color.white;
	}
	
	/// <summary>
	/// Mirror of TouchZoneSFXLeftEnd, raising SFX by one up to 9.
	/// </summary>
	void TouchZoneSFXRightEnd(TouchZone z){
		if(sfxVal < 9)
		{
			sfxVal += 1;
			sfxVal = Mathf.Clamp(sfxVal,0,9);
			AppController.volume_sfx = sfxVal;
			SoundController.SetSFXVol(sfxVal,true);
			
			int a = menu[4].sprite.GetSpriteIdByName("n_"+sfxVal);
			menu[4].sprite.spriteId = a;
		}
		MenuAction(currentSelection);
		
		sRight.color = Color.white;
		
		currentSelection = EMenuSelected.None;
		
		SetMenuView();
	}
	
	// Update is called once per frame
	void Update () {
		
		// While the level runs, Escape toggles the menu unless a slide is in progress; after the
		// level ends, an open menu is closed.
		if(!bLevelFinished)
		{
			if(!bMenuInGameTween)
			{
				if (Input.GetKeyDown(KeyCode.Escape)){
						// TweenMenu never returns with bMenuInGameActive true, because opening
						// sets it later in TweenIn and closing clears it. The block below
						// therefore undoes this pause each time, so the game keeps running during
						// the slide in and freezes only once TweenIn fires.
						TweenMenu();
						Screen.showCursor = true;
						Time.timeScale = 0.0f;
						bPaused = true;
						if(!bMenuInGameActive)
						{
							Screen.showCursor = false;
							Time.timeScale = 1.0f;
							bPaused = false;
						
							currentSelection = EMenuSelected.None;
							SetMenuView();
						}
				}
			}
		
			// Re-applies the pause, the cursor and the highlights every frame while the menu is
			// open.
			if(bMenuInGameActive)
			{
				Screen.showCursor = true;
				Time.timeScale = 0.0f;
				bPaused = true;
				
				SetMenuView();
			}
			
			// Sets the time scale for this frame from bPaused.
			if(bPaused)
			{
				Time.timeScale = 0.0f;
			}else{
				Time.timeScale = 1.0f;
			}
		}else{
			// A finished level closes the menu, and TweenMenu then skips LevelController.Resume.
			if(bMenuInGameActive)
			{
				TweenMenu();
			}
		}
	}
	
	/// <summary>
	/// Slides the panel in when closed and out when open. Every tween sets ignoretimescale, so it
	/// keeps running while Time.timeScale is 0.
	/// </summary>
	void TweenMenu()
	{
		
		if(bMenuInGameActive == false)
		{	
			// On completion iTween calls TweenIn on this object, which marks the menu open and
			// pauses the level.
			iTween.MoveTo(panel.gameObject,
				iTween.Hash("ignoretimescale",true,
				"position",destIn.position,
				"time",0.65f,
				"easetype",iTween.EaseType.easeOutBounce,
				"oncomplete","TweenIn","oncompletetarget",gameObject
				));
			// TweenOut leaves the panel at -90 on z, and this straightens it to zero with an
			// elastic ease as it drops in.
			iTween.RotateTo(panel.gameObject,
				iTween.Hash("ignoretimescale",true,
				"rotation",Vector3.zero,
				"time",0.65f,
				"easetype",iTween.EaseType.easeOutElastic
				));
			
			// The overlay renderer must be on before it fades to 0.75 alpha; TweenOut turns it off
			// again.
			graybox.renderer.enabled = true;
			
			iTween.FadeTo(graybox.gameObject,
				iTween.Hash("ignoretimescale",true,
				"alpha",0.75f,
				"time",0.55f,
				"easetype",iTween.EaseType.linear
				));
			
			bMenuInGameTween = true;
			
		}else if (bMenuInGameActive == true)
		{
			// Slides out in 0.35s with linear easing, then calls TweenOut.
			iTween.MoveTo(panel.gameObject,
				iTween.Hash("ignoretimescale",true,
				"position",destOut.position,
				"time",0.35f,
				"easetype",iTween.EaseType.linear,
				"oncomplete","TweenOut","oncompletetarget",gameObject
				));
				
			iTween.FadeTo(graybox.gameObject,
				iTween.Hash("ignoretimescale",true,
				"alpha",0.0f,
				"time",0.55f,
				"easetype",iTween.EaseType.linear
				));
			
			bMenuInGameTween = true;
			
			if(!bLevelFinished)
			{
				LevelController.Resume();
			}				
			
			// Cleared now rather than on completion, so Update stops re-applying the pause during
			// the slide out.
			bMenuInGameActive = false;
		}
	}
	
	/// <summary>
	/// Runs when the slide out ends: it re-allows Escape, hides the overlay and turns the panel to
	/// -90 on z within 0.05s, ready for the next rotate-in.
	/// </summary>
	void TweenOut()
	{
		bMenuInGameTween = false;
		graybox.renderer.enabled = false;
		iTween.RotateTo(panel.gameObject,new Vector3 (0.0f,0.0f,-90.0f),0.05f);
	}
	
	/// <summary>
	/// Runs when the slide in ends: it marks the menu open, so Update starts holding timeScale at
	/// 0, and pauses the level.
	/// </summary>
	void TweenIn()
	{
		bMenuInGameActive = true;
		bMenuInGameTween = false;
		LevelController.Pause();
	}
	
	/// <summary>
	/// Items whose sprite is null are skipped.
	/// </summary>
	void SetMenuView(){
		foreach(CMenuItem item in menu)
		{
			if(item.sprite!=null){
				if(item.itemType == currentSelection)
				{
					item.sprite.color = selectionColor;
				}else{
					item.sprite.color = Color.white;
				}
			}
		}			
	}
	
	/// <summary>
	/// Keyboard or gamepad navigation: confirm runs the current selection, and vertical input moves
	/// through 0 to 4 with wraparound (up from Resume gives SFX, down from SFX gives Resume).
	/// Horizontal input adjusts the volume when Music or SFX is selected.
	/// </summary>
	void GetInput(){
		
		if (Input.GetButtonDown("Attack A")  || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
	    {
			MenuAction(currentSelection);
	    }
		
		if(Input.GetAxisRaw("Vertical") > 0.3F && bReleasedY)
	    {
			//Go up
			i = (int)currentSelection - 1;
			if(i < 0)
			{
				i = 4;
			}
			bReleasedY = false;
	    }
	
	    if(Input.GetAxisRaw("Vertical") < -0.3F && bReleasedY)
	    {
			//Go down
			i = (int)currentSelection + 1;
			if(i > 4)
			{
				i = 0;
			}
			bReleasedY = false;
	    }
	
	    if(Input.GetAxisRaw("Vertical") > -0.3F && Input.GetAxisRaw("Vertical") < 0.3F)
	    {
	        bReleasedY = true;
	    }
	
		// i keeps its value between calls, so the selection is set from it even when there was no
		// vertical step.
		currentSelection = (EMenuSelected)i;
		
	
		// When the horizontal axis returns to the dead zone, a new step is allowed and the arrow
		// tints are cleared.
		if(Input.GetAxisRaw("Horizontal") > -0.3F && Input.GetAxisRaw("Horizontal") < 0.3F)
	    {
	        bReleasedX = true;
			mRight.color = Color.white;
			mLeft.color = Color.white;
			
			sLeft.color = Color.white;
			sRight.color = Color.white;
	    }
		
		if(currentSelection == EMenuSelected.Music)
		{
			// Same 0 to 9 stepping as the touch handlers, taken once per push.
			if(Input.GetAxisRaw("Horizontal") > 0.3F && bReleasedX && musicVal < 9)
		    {
				//Go Right
				musicVal += 1;
				
				bReleasedX = false;
				mRight.color = selectionColor;
				mLeft.color = Color.white;
				
				musicVal = Mathf.Clamp(musicVal,0,9);
				AppController.volume_music = musicVal;
				SoundController.SetMusicVol(musicVal,false);
				
				int a = menu[3].sprite.GetSpriteIdByName("n_"+musicVal);
				menu[3].sprite.spriteId = a;
		    }
		
		    if(Input.GetAxisRaw("Horizontal") < -0.3F && bReleasedX && musicVal > 0)
		    {
				//Go Left
				musicVal -= 1;	
				
				bReleasedX = false;
				mLeft.color = selectionColor;
				mRight.color = Color.white;
				
				musicVal = Mathf.Clamp(musicVal,0,9);
				AppController.volume_music = musicVal;
				SoundController.SetMusicVol(musicVal,false);
				
				int a = menu[3].sprite.GetSpriteIdByName("n_"+musicVal);
				menu[3].sprite.spriteId = a;	        	
		    }
			
		}
		
		if(currentSelection == EMenuSelected.SFX)
		{
			if(Input.GetAxisRaw("Horizontal") > 0.3F && bReleasedX && sfxVal < 9)
		    {
				//Go Right
				sfxVal += 1;
				
				bReleasedX = false;
				sRight.color = selectionColor;
				sLeft.color = Color.white;
				
				sfxVal = Mathf.Clamp(sfxVal,0,9);
				AppController.volume_sfx = sfxVal;
				SoundController.SetSFXVol(sfxVal,true);
				
				int a = menu[4].sprite.GetSpriteIdByName("n_"+sfxVal);
				menu[4].sprite.spriteId = a;
		    }
		
		    if(Input.GetAxisRaw("Horizontal") < -0.3F && bReleasedX && sfxVal > 0)
		    {
				//Go Left
				sfxVal -= 1;	
				
				bReleasedX = false;
				sLeft.color = selectionColor;
				sRight.color = Color.white;
				
				sfxVal = Mathf.Clamp(sfxVal,0,9);
				AppController.volume_sfx = sfxVal;
				SoundController.SetSFXVol(sfxVal,true);
				
				int a = menu[4].sprite.GetSpriteIdByName("n_"+sfxVal);
				menu[4].sprite.spriteId = a;	        	
		    }
			
		}
	}
	
	/// <summary>
	/// Resume saves and toggles the panel. Map and main menu set timeScale to 1 and fixedDeltaTime
	/// to 0.02 (0.02 × 1), save, then load their scene. Unity keeps Time.timeScale across scene
	/// loads, so without the reset the new scene would start frozen if the menu had set it to 0.
	/// Other values do nothing.
	/// </summary>
	void MenuAction(EMenuSelected type){
		
		switch(type)
		{
			case EMenuSelected.Resume:
				AppController.Save();
				TweenMenu();
				break;
			
			case EMenuSelected.Back2Map:
				timeScale = 1.0f;
				Time.timeScale = timeScale;
				Time.fixedDeltaTime = 0.02F * Time.timeScale;
				AppController.Save();
				Application.LoadLevel("WorldMap");
				break;
			
			case EMenuSelected.MainMenu:
				timeScale = 1.0f;
				Time.timeScale = timeScale;
				Time.fixedDeltaTime = 0.02F * Time.timeScale;
				AppController.Save();
				Application.LoadLevel("Menu");
				break;
		
		}
		
	}
	
	/// <summary>
	/// Only MenuAction uses this, copying it into Time.timeScale.
	/// </summary>
	float timeScale = 1.0f;
}
