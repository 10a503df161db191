/*
 * Shows a list of splash objects in turn, ending by loading level2Load. The coroutine fades each
 * splash in, waits for bChangeSplash, then fades it out and moves on. Update raises that flag when
 * the current splash's timer elapses or Space or Return is pressed, and a touch release on the
 * skip zone raises it too. splashID and timer follow the timer schedule separately from the
 * coroutine's own walk through the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Comics : MonoBehaviour 
{
	[Serializable]
	public class Splash
	{
		public GameObject o;
		public float timer=3.0f;
	}

	private float time;
	private float timer;
	
	private bool bChangeSplash;
	
	public List<Splash> splashObjects;
	
	private int splashID=0;
	
	public int level2Load=6;

	public TouchZone touch_zone_skip;
	
	// Use this for initialization
	void Start () 
	{
		// Needs at least one splash; the first timer counts from zero, while the coroutine waits
		// one second before the first fade-in.
		timer=time+splashObjects[splashID].timer;
		StartCoroutine(SplashScreens());
		
		touch_zone_skip.onTouchBegin+=TouchZoneSkipBegin;
		touch_zone_skip.onTouchEnd+=TouchZoneSkipEnd;
	}
	
	void TouchZoneSkipBegin(TouchZone z)
	{
		
	}
	
	void TouchZoneSkipEnd(TouchZone z)
	{
		
		bChangeSplash=true;
		splashID++;
		if(splashObjects.Count>splashID)
		{
			timer=time+splashObjects[splashID].timer;
		}
		
	}

	// Update is called once per frame
	void Update () 
	{
		time+=Time.deltaTime;
		
		// With timers 3 and 4, the first switch comes once time passes 3, and the next deadline
		// becomes about 3 + 4 = 7.
		if(time>timer)
		{
			splashID++;
			if(splashObjects.Count>splashID)
			{
				timer=time+splashObjects[splashID].timer;
			}
			bChangeSplash=true;
		}
		
		
		// Keys count only when no change is pending, so one frame cannot queue two skips from the
		// keyboard.
		if(!bChangeSplash)
		{
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				bChangeSplash=true;
				splashID++;
				if(splashObjects.Count>splashID)
				{
					timer=time+splashObjects[splashID].timer;
				}
			}
		}
	}
	
	IEnumerator SplashScreens()
	{
		
		yield return new WaitForSeconds(1);
		
		foreach (Splash o in splashObjects)
		{
			iTween.FadeTo(o.o,1.0f,0.5f);
			while(!bChangeSplash)
			{
				yield return null;
			}
			iTween.FadeTo(o.o,0.0f,0.5f);
			yield return new WaitForSeconds(0.75f);
			// Cleared after the 0.75 s fade-out wait, so any change request raised during that gap
			// is dropped by this reset.
			bChangeSplash=false;
		}
		
		
		Application.LoadLevel(level2Load);
	}
}
