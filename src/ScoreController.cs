/*
 * Holds the level's running score and collectible counts on a scene instance and pushes each
 * change to InGameScoring for display. The static helpers go through Instance, and LevelController
 * reads the points, the count and the par time when the level ends.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour 
{
	//instance
	private static ScoreController instance;
	public static ScoreController Instance()
	{
		if(instance==null)
		{
			instance=FindObjectOfType(typeof(ScoreController)) as ScoreController;
		}
		return instance;
		
	}
	
	public int score=0;
	public int score_1_star=5000;
	public int score_2_star=10000;
	public int score_3_star=15000;
	
	/// <summary>
	/// Par time in seconds, 300 by default; LevelController turns time left below it into bonus
	/// points.
	/// </summary>
	public float time_Min=5*60;
	
	public int collectedJeze=0;
	
	public int totalJeze=0;
	// Use this for initialization
	void Awake () 
	{
		instance=this;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	/// <summary>
	/// Called from LevelController.Start with the level's total; sends the starting score and count
	/// to the display.
	/// </summary>
	public void Init(int totalJ)
	{
		totalJeze=totalJ;
		
		InGameScoring.SetScore(score);
		InGameScoring.SetJeze(collectedJeze, totalJeze);
	}
	
    public static void AddPoints(int points)
    {
        Instance().score += points;
        InGameScoring.SetScore(Instance().score);

    }
	
	public static int GetPoints()
	{
		return Instance().score;
	}
	
	
	static public void AddJez()
	{
		Instance().collectedJeze++;
		
		InGameScoring.SetJeze(Instance().collectedJeze,Instance().totalJeze);
	}
	
	static public int GetCollectedJezCount()
	{
		return Instance().collectedJeze;
	}
	
	/// <summary>
	/// Each threshold must be strictly exceeded, and checks run in rising order so the highest
	/// passed one wins. With the defaults, 10000 gives 1 star, 10001 gives 2 and 15001 gives 3.
	/// </summary>
	public static int CheckStarsValue(int score)
	{
		int iStarsGained=0;
		if(score>Instance().score_1_star)
		{
			iStarsGained=1;
		}
		if(score>Instance().score_2_star)
		{
			iStarsGained=2;
		}
		if(score>Instance().score_3_star)
		{
			iStarsGained=3;
		}
		return iStarsGained;
	}
	
	public static float GetLevelComplTime()
	{
		return Instance().time_Min;
	}

}
