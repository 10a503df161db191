/*
 * Stores one level's saved result: score, finish time, unlocked and finished flags, and how many
 * of its collectibles were taken out of a total that defaults to three.
 */
using System;
using UnityEngine;

[Serializable]
public class CLevelFinish
{
    public int levelID;
    public int finishScore;
    public float finishTime;

    public bool bLevelUnlocked;
    public bool bLevelFinished;
    public int collectedJeze;

    public string name = string.Empty;

    public int totalJeze = 3;

	public CLevelFinish(int id, int score, float time)
    {
        levelID = id;
        finishScore = score;
        finishTime = time;
	}

    public CLevelFinish()
    {
    }


    public override string ToString()
    {
        return "Level :" + levelID + "  finished in " + finishTime + "  with score :" + finishScore;
    }
}
