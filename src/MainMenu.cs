/*
 * Title menu: touch zones highlight an entry on touch start and run it on release through
 * MenuAction, which loads the world map or credits scene, quits, or opens OptionsMenu. While
 * options are open bActive is false, and OptionsMenu's onTweenOut event calls OnTweenOut to
 * restart the per-frame highlight refresh. ExecuteInEditMode makes Update run in the editor as
 * well.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MainMenu : MonoBehaviour {

	[System.Serializable]
	public class CMenuItem{
		
		public string name;
		public tk2dSprite sprite;
		public EMenuSelected itemType;
	
	}
	
	public List<CMenuItem> menu;
	public OptionsMenu options;
	
	public TouchZone touch_zone_start;
	public TouchZone touch_zone_options;
	public TouchZone touch_zone_credits;
	public TouchZone touch_zone_exit;
	
	/// <summary>
	/// Start to Exit are 0 to 3, the range GetInput wraps within; None is 10.
	/// </summary>
	public enum EMenuSelected{
		Start,
		Options,
		Credits,
		Exit,
		None = 10
	}
	
	public Color selectionColor = Color.white;
		
	EMenuSelected currentSelection = EMenuSelected.None;
	
	/// <summary>
	/// False while the options panel is shown, so Update stops repainting highlights.
	/// </summary>
	public bool bActive = true;
	
	private int i;
	
	bool bReleased = true;
	
	// Use this for initialization
	void Start () {
	
		SetMenuView();
		
		options.onTweenOut += OnTweenOut;
		
		touch_zone_start.onTouchBegin += TouchZoneStartBegin;
		touch_zone_start.onTouchEnd += TouchZoneStartEnd;
		
		touch_zone_options.onTouchBegin += TouchZoneOptionsBegin;
		touch_zone_options.onTouchEnd += TouchZoneOptionsEnd;
		
		touch_zone_credits.onTouchBegin += TouchZoneCreditsBegin;
		touch_zone_credits.onTouchEnd += TouchZoneCreditsEnd;
		
		touch_zone_exit.onTouchBegin += TouchZoneExitBegin;
		touch_zone_exit.onTouchEnd += TouchZoneExitEnd;
		
	}
	
	void TouchZoneStartBegin(TouchZone z){
		currentSelection = EMenuSelected.Start;
		SetMenuView();
	}
	
	void TouchZoneStartEnd(TouchZone z){
		MenuAction(currentSelection);
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	void TouchZoneOptionsBegin(TouchZone z){
		currentSelection = EMenuSelected.Options;
		SetMenuView();
	}
	
	void TouchZoneOptionsEnd(TouchZone z){
		MenuAction(currentSelection);
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	void TouchZoneCreditsBegin(TouchZone z){
		currentSelection = EMenuSelected.Credits;
		SetMenuView();
	}
	
	void TouchZoneCreditsEnd(TouchZone z){
		MenuAction(currentSelection);
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	void TouchZoneExitBegin(TouchZone z){
		currentSelection = EMenuSelected.Exit;
		SetMenuView();
	}
	
	void TouchZoneExitEnd(TouchZone z){
		MenuAction(currentSelection);
		currentSelection = EMenuSelected.None;
		SetMenuView();
	}
	
	// Update is called once per frame
	void Update () {
		if(bActive)
		{
			SetMenuView();
		}
	}
	
	void SetMenuView(){
		foreach(CMenuItem item in menu)
		{
			if(item.itemType == currentSelection)
			{
				item.sprite.color = selectionColor;
			}else{
				item.sprite.color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// Confirm runs the selection, and vertical input from Input.GetAxis moves one entry per push,
	/// wrapping within 0 to 3 (up from Start gives Exit). bReleased is set again once the axis is
	/// back between -0.3 and 0.3.
	/// </summary>
	void GetInput(){
		
		if (Input.GetButtonDown("Attack A")  || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
	    {
			MenuAction(currentSelection);
	    }
		
		if(Input.GetAxis("Vertical") > 0.3F && bReleased)
	    {
			//Go up
			i = (int)currentSelection - 1;
			if(i < 0)
			{
				i = 3;
			}
			bReleased = false;
	    }
	
	    if(Input.GetAxis("Vertical") < -0.3F && bReleased)
	    {
			//Go down
			i = (int)currentSelection + 1;
			if(i > 3)
			{
				i = 0;
			}
			bReleased = false;
	    }
	
	    if(Input.GetAxis("Vertical") > -0.3F && Input.GetAxis("Vertical") < 0.3F)
	    {
	        bReleased = true;
	    }
	
		// i keeps its value between calls, so the selection holds when there is no step.
		currentSelection = (EMenuSelected)i;
	}
	
	void MenuAction(EMenuSelected type){
		
		switch(type)
		{
			case EMenuSelected.Start:
				Application.LoadLevel("WorldMap");
				break;
			
			case EMenuSelected.Options:
				// Hands control to the options panel; OnTweenOut sets bActive back when that panel
				// leaves.
				bActive = false;
				options.TweenMenu();
				break;
			
			case EMenuSelected.Credits:
				Application.LoadLevel("Credits");
				break;
			
			case EMenuSelected.Exit:
				Application.Quit();
				break;
		
		}
		
	}
	
	public void OnTweenOut()
	{
		bActive = true;
	}
}
