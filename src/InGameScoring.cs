/*
 * Static helpers that write the score and a "j/max" count into two tk2d text meshes on the
 * InGameScoring found in the scene.
 */
using UnityEngine;

public class InGameScoring : MonoBehaviour {
	
	private static InGameScoring _instance;
	
	public tk2dTextMesh tm_score;
	public tk2dTextMesh tm_jeze;
	
	/// <summary>
	/// Finds the component on first call and caches it.
	/// </summary>
	public static InGameScoring Instance()
	{
		if(_instance == null)
		{
			_instance = FindObjectOfType(typeof(InGameScoring)) as InGameScoring;
		}
		return _instance;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public static void SetScore(int s)
	{
		// Pads to six digits, e.g. 1234 shows as "001234".
		Instance().tm_score.text = s.ToString("000000");
		Instance().tm_score.Commit();
	}
	
	public static void SetJeze(int j, int max)
	{
		Instance().tm_jeze.text = j + "/" + max;
		Instance().tm_jeze.Commit();
	}
}
