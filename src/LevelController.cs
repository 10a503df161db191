/*
 * Runs one level. Awake registers the instance and sorts the scene's checkpoints into the start
 * position and the rest. Start spawns the hero, hooks the end trigger, starts the timer and
 * initializes scoring. Checkpoints report activation through BroadCastNewCheckPoint, hero death
 * respawns the hero at the active checkpoint and resets its objects, and the end trigger builds a
 * scored CLevelFinish for AppController before showing the end panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour 
{

    public int levelIndex=1;
	
	
	private float timer;
	
	private bool bTimerOn;
	
	// Singleton access
	private static LevelController instance;
	/// <summary>
	/// Returns the cached instance or the first one found in the scene; returns null if there is
	/// none.
	/// </summary>
	public static LevelController Instance()
	{
		if(instance!=null)
		{
			return instance;
		}
		instance=FindObjectOfType(typeof(LevelController)) as LevelController;
		return instance;
	}
	
	//points to active checkPoint - spawn Hero on that position
	public CheckPointController activeCheckPoint;
	
	private List<CheckPointController> checkPointList;
	
	public DinoController hero;
	public Transform characterHeroPrefab;
	// Use this for initialization
	void Awake () 
	{
		instance=this;
		
		checkPointList=new List<CheckPointController>();
		// If several start checkpoints exist, the last one found becomes active; start checkpoints
		// stay out of checkPointList, so the broadcast never dims them.
		foreach(CheckPointController c in (CheckPointController[])FindObjectsOfType(typeof(CheckPointController)))
		{
			if(c.bStartPos==false)
			{
				checkPointList.Add(c);
			}
			else
			{
				activeCheckPoint=c;
			}
		}
	}

	/// <summary>
	/// Reads the static instance directly, so Awake must have run. Every other listed checkpoint is
	/// dimmed and re-enabled so it can fire again; the new one stays disabled by its own trigger.
	/// </summary>
	public static void BroadCastNewCheckPoint(CheckPointController newCPoint)
	{
		foreach(CheckPointController c in instance.checkPointList)
		{
			if(c!=newCPoint)
			{
				c.SetInactive();
				c.bEnabled=true;
			}
		}
		instance.activeCheckPoint=newCPoint;
	}

	public BTrigger levelEnd;
	
	// Use this for initialization
	void Start () 
	{
       SpawnHero(activeCheckPoint.transform);
       levelEnd.onEventEnter = OnTriggerLevelEnd;
	   StartTimer();
	   // Requires AppController's level list to hold an entry whose levelID equals levelIndex.
	   ScoreController.Instance().Init(AppController.Instance().GetLevelData(levelIndex).totalJeze);  //score Controler init
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bTimerOn)
		{
			timer+=Time.deltaTime;
		}
	}
	
	public void StartTimer()
	{
		bTimerOn=true;
	}
	
	public void StopTimer()
	{
		bTimerOn=false;
	}
	
	void SpawnHero(Transform pos)
	{
        Instantiate(characterHeroPrefab, pos.position, Quaternion.identity);
            
    }
	
	
	#region on_ghostHit
	
	public static void OnHeroDeath()
	{
		Instance().HeroDeath();
	}
	
	public void HeroDeath()
	{
		// The hero respawns first, then the active checkpoint's listed objects receive
		// ResetObject.
		SpawnHero(activeCheckPoint.transform);
		activeCheckPoint.ResetObjects();
	}
	
	#endregion
	
	#region triggers
	/// <summary>
	/// Set as levelEnd.onEventEnter in Start; only colliders tagged Player end the level.
	/// </summary>
	public void OnTriggerLevelEnd(Collider c)
	{
		//GHOST PLAYER is the only one that can trigger level end evvent
		if(c.tag=="Player")
		{
			//STOP PLAYER ANIMATION
			hero.GetComponentInChildren<tk2dAnimatedSprite>().Play("Idle");
			
			//WE EXIT AND CALL PANEL
			LevelFinished();
		}
	}
	#endregion
	
	
	#region onLevelFinish
	public static void LevelFinished()
	{
		CLevelFinish levelFinish=new CLevelFinish();
		// Seconds elapsed while bTimerOn was true.
		levelFinish.finishTime=Instance().timer;
		levelFinish.levelID=Instance().levelIndex;
		levelFinish.finishScore=ScoreController.GetPoints();
		levelFinish.collectedJeze=ScoreController.GetCollectedJezCount();
		
		//calc time
		float fComplTime=ScoreController.GetLevelComplTime();
		// Bonus comes from time left under the par time. With par 300 s and a finish at 120 s, the
		// difference of 180 adds 18000 points; finishing after 300 s adds nothing.
		float fDifference=fComplTime-levelFinish.finishTime;
		if(fDifference<0)
		{
			fDifference=0.0f;
		}
		
		int iRealScore=AppController.CalcScore(fDifference,levelFinish.finishScore);
		levelFinish.finishScore=iRealScore;
		
		
		// The score passed here already includes the time bonus, so the high score check compares
		// bonus-included scores.
		bool bNewHighScore=AppController.Instance().OnLevelComplete(levelFinish);
		
		
		//show panel and levelData
		PanelHelper.EndGamePanel(levelFinish.finishTime,levelFinish.finishScore,bNewHighScore);
	}
	
	#endregion
	
	#region pause&resume
	public static void Pause()
	{
		// Only the hero's flag changes; the level timer is driven separately by StartTimer and
		// StopTimer.
		Instance().hero.bPaused=true;
	}
	
	public static void Resume()
	{
		Instance().hero.bPaused=false;
	}
	#endregion
}
