/*
 * Joins saved level results to the map points placed under this object and shows the chosen
 * level's name, time, score and collectible count on the map label. Start fills two dictionaries
 * keyed by level ID, one from the app's level list and one from child MapPoint components, then
 * shows each point as unlocked or finished. SetCurrentMapPoint records the level as the last one
 * played before updating the label; both lookups run Start first if it has not run yet.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// Cached by a scene search on the first Instance() call; stays null while no MapController
    /// exists.
    /// </summary>
    static MapController instance;
    Dictionary<int, CLevelFinish> levelDict;
    Dictionary<int, MapPoint> mapDict;

    static public MapController Instance()
    {
        if (instance == null)
            instance = FindObjectOfType(typeof(MapController)) as MapController;
        // Another script's Start may come before this one's: fill the dictionaries first.
        if (instance != null && instance.mapDict == null)
            instance.Start();

        return instance;
    }

    static public MapPoint GetMapPointFromID(int id)
    {
        return Instance().mapDict[id];
    }

    public void SetCurrentPoint(MapPoint p)
    {
        if (p != null)
        {
            CLevelFinish lev = levelDict[p.levelID];
            MapLabelController.SetName(lev.name);
            MapLabelController.SetTime(lev.finishTime);
            MapLabelController.SetScore(lev.finishScore);
            MapLabelController.SetJeze(lev.collectedJeze, lev.totalJeze);
        }
    }

    static public void SetCurrentMapPoint(MapPoint p)
    {
        if (p != null)
            AppController.SetLastLevel(p.levelID);
        Instance().SetCurrentPoint(p);
    }

    void Start()
    {
        levelDict = new Dictionary<int, CLevelFinish>();
        mapDict = new Dictionary<int, MapPoint>();
        foreach (CLevelFinish lev in AppController.Instance().levels)
        {
            // Dictionary.Add throws if two levels share a levelID, as does the MapPoint loop below
            // for two children with the same ID.
            levelDict.Add(lev.levelID, lev);
        }
        foreach (MapPoint point in this.GetComponentsInChildren<MapPoint>())
        {
            mapDict.Add(point.levelID, point);
        }

        foreach (CLevelFinish lev in levelDict.Values)
        {
            MapPoint mp = mapDict[lev.levelID];
            mp.SetView(lev.bLevelUnlocked, lev.bLevelFinished);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


}
