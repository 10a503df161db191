/*
 * Keeps one persistent AppController that holds the level list, the last reached level and the
 * static volume and blur settings, and mirrors them into a CProfile written as XML under the
 * persistent data path. Awake sets the instance and ConfigPath before calling Profile, and that
 * order matters because Load and Save both read ConfigPath. Profile loads the file once and
 * reconciles it with the scene's level list. OnLevelComplete merges a finish result into the
 * matching level entry, unlocks the next entry and saves.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AppController : MonoBehaviour
{
	/// <summary>
	/// Returns the cached instance, or searches the scene for one; logs an error and returns null
	/// when none exists.
	/// </summary>
	public static AppController Instance()
	{
		if(instance!=null)
		{
			return instance;
		}
		instance=FindObjectOfType(typeof(AppController)) as AppController;
		if(instance==null)
		{
			Debug.LogError("DAAAAAAAM.... NO appppcon");
		}
		
		return instance;
	}
	private static AppController instance;
	
	//last LEVEL ID player reached
	public int lastLevel=0;

	public static bool bBlurEnabled=true;
	
	public static int volume_sfx=7;
	
	public static int volume_music=7;
	
	public static int GetLastPoint()
	{
		return Instance().lastLevel;
	}
	/// <summary>
	/// Writes both the component field and the profile copy; calling Profile here loads or creates
	/// the profile file if that has not happened yet.
	/// </summary>
	public static void SetLastLevel(int i)
	{
		Instance().lastLevel=i;
		Profile().currentLevel=i;
	}
	
	
	public static string rootPathToSaveFile="Wrrr.data";
	public static string ConfigPath;
	
	#region profiles
	
	#region serializable
	[XmlRootAttribute("Profile")]
	public class CProfile
	{
		[XmlElementAttribute("Total Score")]
		public int totalScore;
		
		[XmlElementAttribute("currentLvl")]
		public int currentLevel;
		
		[XmlElementAttribute("soundSFXVol")]
		public int vol_sfx;
		
		[XmlElementAttribute("soundMusicVol")]
		public int vol_music;
		
		[XmlArrayAttribute("Levels")]
		public List<CLevelFinish> levels;


		[XmlElementAttribute("blurSetting")]
		public bool bBlur;

	}
		
	#endregion
	
	/// <summary>
	/// Stays null until Profile runs; Save reads its fields, so Save needs Profile to have loaded
	/// or created it first.
	/// </summary>
	static CProfile profile=null;
	
	
	public List<CLevelFinish> levels;
	
	
	
	
	public static CProfile Profile()
	{
		if(profile==null)
		{
			profile=Load(ConfigPath);
			if(profile==null)
			{
				// No file exists, so a profile is built from the current statics and written out.
				profile=new CProfile();
				profile.vol_sfx=volume_sfx;
				profile.vol_music=volume_music;
				profile.bBlur=bBlurEnabled;
				AppController.Save();
			}
			else if(Instance().levels.Count!=profile.levels.Count)
			{
				// The file's level count differs from the scene's list, so Save below replaces the
				// saved levels with the scene's levels and rewrites the file.
				profile.vol_sfx=volume_sfx;
				profile.vol_music=volume_music;
				profile.bBlur=bBlurEnabled;
				AppController.Save();
			}
			else
			{
				// The counts match, so the saved levels, last level and settings replace the
				// in-memory values.
				Instance().levels=profile.levels;
				Instance().lastLevel=profile.currentLevel;
				
				volume_sfx=profile.vol_sfx;
				volume_music=profile.vol_music;
				bBlurEnabled=profile.bBlur;
			}
		}
		return profile;
	}
	
	
	public static void Save()
	{
		// Every in-memory value is copied into the profile before serializing, so the file always
		// reflects current state; XmlTextWriter overwrites any existing file at ConfigPath.
		profile.levels=Instance().levels;
		profile.vol_sfx=volume_sfx;
		profile.vol_music=volume_music;
		profile.currentLevel=GetLastPoint();
		profile.bBlur=bBlurEnabled;
	
		
		XmlSerializer ser=new XmlSerializer(typeof(CProfile));
		
		
		using(XmlTextWriter writer=new XmlTextWriter(ConfigPath, System.Text.Encoding.UTF8 ))
		{
			ser.Serialize(writer, profile);
		}
				
	}
	static CProfile Load(string path)
	{
		// Returns null when the file is absent; XmlSerializer throws InvalidOperationException on
		// malformed XML.
		if(System.IO.File.Exists(path))
		{
			
			
			XmlSerializer ser=new XmlSerializer(typeof(CProfile));
			using(XmlTextReader reader=new XmlTextReader(path))
			{
				// Turns off resolution of external DTDs and entities while reading.
				reader.XmlResolver=null;
				return (ser.Deserialize(reader)) as CProfile;
			}
		}
		return null;
	}
	#endregion profiles

	#region finished levels 
	
	/// <summary>
	/// Matches on levelID, not on list position; returns null if no entry has that ID.
	/// </summary>
	public CLevelFinish GetLevelData(int levelIndex)
	{
		foreach(CLevelFinish l in levels)
		{
			if(l.levelID==levelIndex)
			{
				return l;
			}
		}
		return null;
	}
	
	#endregion 
	
	// Use this for initialization
	void Awake () 
	{
		DontDestroyOnLoad(this);
		
		instance=this;
		
		// The save file sits directly inside the platform's persistent data folder.
		ConfigPath=Application.persistentDataPath+"/"+rootPathToSaveFile;
		
		profile=Profile();
		
		
		Application.targetFrameRate=30;
	}
	
	
	#region callBacks
	
	public bool OnLevelComplete(CLevelFinish finishData)
	{
		bool bNewHighScore=false;
		
		
		//get level DATA by ID
		CLevelFinish thisLevelData=GetLevelData(finishData.levelID);
		
		if(thisLevelData!=null)
		{
			//save new level entry
			if(thisLevelData.finishTime>0.1f)
			{
				// A stored time above 0.1 is replaced only by a shorter one; a stored time of 0.1
				// or less counts as unset, so the else branch takes the new time outright.
				if(finishData.finishTime<thisLevelData.finishTime)
				{
					thisLevelData.finishTime=finishData.finishTime;
				}
			}
			else
			{
				thisLevelData.finishTime=finishData.finishTime;
			}
			//check for new highScore
			if(finishData.finishScore>thisLevelData.finishScore)
			{
				// Only a strictly greater score counts, so an equal score returns false.
				bNewHighScore=true;
				thisLevelData.finishScore=finishData.finishScore;
			}
			//check for Jeze highscore
			if(finishData.collectedJeze>thisLevelData.collectedJeze)
			{
				thisLevelData.collectedJeze=finishData.collectedJeze;
			}
			
			
			//store LevelFinish
			thisLevelData.bLevelFinished=true;
			int iDataIndex=levels.IndexOf(thisLevelData);
			
			//unlock levels
			if(iDataIndex<levels.Count-1)
			{
				// Unlocks the next entry in list order; finishing the last entry unlocks nothing.
				// With five entries, finishing index 4 changes no other entry.
				levels[iDataIndex+1].bLevelUnlocked=true;
			}
			
			//save session
			Save();
		}
		else
		{
			// Unknown ID: nothing is stored or saved, and the method returns false.
			print("zle ID levela :"+finishData.levelID);
		}
		
		
		
		return bNewHighScore;
	}
	
	#endregion
	
	/// <summary>
	/// Truncates, for example time 12.345 gives 1234.5, then 1234, and with score 500 the result is
	/// 1734.
	/// </summary>
	public static int CalcScore(float time,int score)
	{
		float fScore=(time*100.0f);
		int iScore=(int)fScore;
		return score+iScore;
	}
	
}
