/*
 * Shows a list of splash objects one after another, fading each in and out with iTween, then loads
 * "Menu". Update advances to the next splash when the elapsed time passes the current splash's
 * timer, or on Space, Return or the skip zone; each of these sets bChangeSplash. The coroutine
 * waits for that flag, fades out, waits 0.75 seconds and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreenController : MonoBehaviour 
{
	float time;
	float timer;
	bool bChangeSplash;

	[System.Serializable]
	public class Splash
	{
		public GameObject o;
		public float timer = 3;
	}

	public List<Splash> splashObjects;
	int splashID = 0;

	public TouchZone touch_zone_skip;



	void Start () 
	{
		// The deadline is absolute: with the default timer of 3, the first splash ends once the
		// elapsed time passes 3 seconds.
		timer = time + splashObjects[splashID].timer;

		StartCoroutine(SplashScreens());

		touch_zone_skip.onTouchBegin += new TouchZone.OnTouchEventDelegate(TouchZoneSkipBegin);
		touch_zone_skip.onTouchEnd   += new TouchZone.OnTouchEventDelegate(TouchZoneSkipEnd);
	}
	
	private void TouchZoneSkipBegin(TouchZone z)
	{
	}

	private void TouchZoneSkipEnd(TouchZone z)
	{
		bChangeSplash = true;
		splashID++;
		if(splashObjects.Count > splashID)
		{
			timer = time + splashObjects[splashID].timer;
		}
	}

	void Update () 
	{
		time += Time.deltaTime;
		if(time > timer)
		{
			splashID++;
			if(splashObjects.Count > splashID)
			{
				timer = time + splashObjects[splashID].timer;
			}
			bChangeSplash = true;
		}

		if(!bChangeSplash)
		{
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				bChangeSplash = true;
				splashID++;
				if(splashObjects.Count > splashID)
				{
					timer = time + splashObjects[splashID].timer;
				}
			}
		}
	}

	IEnumerator SplashScreens()
	{
		// A one-second pause comes before the first fade-in.
		yield return new WaitForSeconds(1);


		foreach(Splash o in splashObjects)
		{
			iTween.FadeTo(o.o, 1, 0.5f);

			while(!bChangeSplash)
			{
				yield return null;
			}
			iTween.FadeTo(o.o, 0, 0.5f);
			yield return new WaitForSeconds(0.75f);
			bChangeSplash = false;
		}

		Application.LoadLevel("Menu");
	}
}
