/*
 * Static access point to the scene's in-game menu and end-game panel; EndGamePanel marks the level
 * finished on the menu before showing the time, score and record flag.
 */
using UnityEngine;

public class PanelHelper : MonoBehaviour 
{
	private static PanelHelper instance;

	public InGameMenu inGameMenu;
	public EndGamePanel endGamePanel;

	/// <summary>
	/// Searches the scene when no instance is cached yet, for example if it is called before Start.
	/// </summary>
	public static PanelHelper Instance() 
	{
		if (instance == null) 
		{
			instance = FindObjectOfType(typeof(PanelHelper)) as PanelHelper;
		}
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	void Update()
	{
	}

	public static void EndGamePanel(float time, int score, bool bRecord)
	{
		PanelHelper.Instance ().inGameMenu.bLevelFinished = true;
		PanelHelper.Instance ().endGamePanel.ShowMenu (time, score, bRecord);
	}
}
