/*
 * Static helpers that format the level name, time, score and count into four tk2d text meshes on
 * the scene's MapLabelController, which is found and cached on first use.
 */
using UnityEngine;
using System;

public class MapLabelController : MonoBehaviour {
	
	private static MapLabelController _instance;
	
	public tk2dTextMesh tm_levelName;
	public tk2dTextMesh tm_time;
	public tk2dTextMesh tm_score;
	public tk2dTextMesh tm_jez;
	
	public static MapLabelController Instance()
	{
		if(_instance == null)
		{
			_instance = FindObjectOfType(typeof(MapLabelController)) as MapLabelController;
		}
		return _instance;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void SetName(string n)
	{
		Instance().tm_levelName.text = n.ToUpper();
		Instance().tm_levelName.Commit();
	}
	
	public static void SetTime(float t)
	{
		// Two decimals plus "s", e.g. 3.5 shows as "3.50s".
		Instance().tm_time.text = t.ToString("0.00")+"s";
		Instance().tm_time.Commit();
	}
	
	public static void SetScore(int s)
	{
		// Zero padded to six digits, e.g. 42 shows as "000042".
		Instance().tm_score.text = s.ToString("000000");
		Instance().tm_score.Commit();
	}
	
	public static void SetJeze(int j, int max)
	{
		// e.g. 3 of 10 shows as "3/10".
		Instance().tm_jez.text = (j.ToString() + "/" + max.ToString());
		Instance().tm_jez.Commit();
	}
}
