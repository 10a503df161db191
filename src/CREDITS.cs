using UnityEngine;

public class CREDITS : MonoBehaviour 
{

	public TouchZone touch_zone_skip;

	// Use this for initialization
	void Start () 
	{
		touch_zone_skip.onTouchBegin+=TouchZoneSkipBegin;
		touch_zone_skip.onTouchEnd+=TouchZoneSkipEnd;
	}
	
	void TouchZoneSkipBegin(TouchZone z)
	{
		
	}
	
	void TouchZoneSkipEnd(TouchZone z)
	{
		Menu();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	public void Menu()
	{
		Application.LoadLevel("Menu");
	}
}
