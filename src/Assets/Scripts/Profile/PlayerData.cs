/*
 * Holds player settings and progress as static PlayerPrefs-backed values, and manages access to
 * the main level list. LoadData rebuilds levelsData from PlayerPrefs and raises eOnLoadData.
 * UpdateLevelAccess and LevelDone open further levels until countOpenedLevels are open. LevelDone
 * sends custom levels to CustomLevelPlayed, pack levels to the current LevelsPackManager, and main
 * levels to levelsData, so LoadData must run first.
 */
using UnityEngine;

public static class PlayerData
{
	public static IntPrefs totalPlayTime = new IntPrefs("totalPlayTime", 0);
	
	public static LevelData [] levelsData;

	public static string eOnLoadData = "eOnLoadData";

	public static bool isPinchZoom = true;


	/// <summary>
	/// Each manager loads its 256 LevelData entries when the class is first used. Shifts 5000 and
	/// 6000 keep their keys apart from each other and from the main levels 0 to 255.
	/// </summary>
	public static LevelsPackManager OneChainPack = new LevelsPackManager("OneChain", 256, 4, 5000, 24);
	public static LevelsPackManager chapter5Pack = new LevelsPackManager("Chapter 5", 256, 4, 6000, 24);

	public static int maxCountLevels = 256;
	public static int startMotorsCount = 5;

	public static string levelSolutionTag = "LevelSolutionTag";
	public static string sanboxAutosaveTag = "sanboxAutosaveTag";

	public static IntPrefs motorsCount = new IntPrefs("MotorsCount", startMotorsCount);
	public static IntPrefs lastOpenedLevel = new IntPrefs("lastOpenedLevel", 1);
	public static IntPrefs lastOpenedCustomLevel = new IntPrefs("lastOpenedCustomLevel", -1);
	public static BoolPrefs isMusik = new BoolPrefs("isMusik");
	public static BoolPrefs isSound = new BoolPrefs("isSound");

	public static BoolPrefs isNotRated = new BoolPrefs("isRated");
	public static int countOpenedLevels = 4;

	public static BoolPrefs isAds = new BoolPrefs("isAds");
	public static BoolPrefs isEditorLock = new BoolPrefs("isEditorLock");
	public static BoolPrefs isPremiumLock = new BoolPrefs("isPremiumLock");

	public static BoolPrefs lockLevels = new BoolPrefs("lockLevels");

	public static BoolPrefs collision = new BoolPrefs("collision");
	public static BoolPrefs leftSideBar = new BoolPrefs("leftSideBar");
	public static BoolPrefs disableGPS = new BoolPrefs("disableGPS");

	public static BoolPrefs autoupdate = new BoolPrefs("autoupdate");

	public static IntPrefs communitySort = new IntPrefs("communitySort", 0);


	public static bool unlockStages = true;

	public static bool lockCustomLevels = false;

	static int GetCountOpenedLevels ()
	{
		int total = 0;
		// Index 0 is skipped, so the count covers levels 1 onward.
		for ( int i = 1; i < levelsData.Length; i++)
		{
			if(levelsData[i].access == LevelAccessType.open)
				total++;
		}
		return total;
	}
	
	static int GetFirstClosedLevel ()
	{
		int level = 1;
		// Returns levelsData.Length when no level from 1 onward is closed, so the opening loops
		// that use it do nothing.
		for ( level = 1; level < levelsData.Length; level++)
		{
			if(levelsData[level].access == LevelAccessType.close)
				break;
		}
		return level;
	}

	public static bool isPremium()
	{
		// True unless all three lock flags are set.
		return ((!isEditorLock.val || !lockLevels.val) || !isPremiumLock.val);
	}

	public static string GetSanboxAutosave()
	{
		return PlayerPrefs.GetString(sanboxAutosaveTag);
	}

	public static void SetSanboxAutosave(string solution)
	{
		PlayerPrefs.SetString(sanboxAutosaveTag, solution);
	}

	public static string GetLevelSolution(int level)
	{
		return PlayerPrefs.GetString(levelSolutionTag+level.ToString());
	}

	public static void SetLevelSolution(int level, string solution)
	{
		PlayerPrefs.SetString(levelSolutionTag+level.ToString(), solution);
	}

	public static void UpdateLevelAccess()
	{
		LoadData();
		int counOpenedLevelsLocal = GetCountOpenedLevels();
		int levelsToOpen = countOpenedLevels - counOpenedLevelsLocal;
		int firstClosedLevel = GetFirstClosedLevel();
		
		// Levels are opened only when the first closed one is past 4. For example, with 4 wanted
		// and 3 open, the single level at firstClosedLevel opens; indexes past the array end are
		// skipped.
		if(levelsToOpen > 0 && firstClosedLevel > 4)
		{
			for (int i = firstClosedLevel; i < firstClosedLevel+levelsToOpen; i++)
			{
				if(i < levelsData.Length)
				{
					levelsData[i].access = LevelAccessType.open;
				}
			}
		}
	}

	public static void LevelDone()
	{
		if(GameController.instance.customLevel)
		{
			CustomLevelPlayed.Done(CustomLevelsManager.curLevel.levelID);
		}else
		if(GameManager.curLevelsPack == null)
		{
			levelsData[GameManager.curLevel].access = LevelAccessType.done;
			
			// A finished level from 1 to 4 opens only its successor. From level 5 on, closed
			// levels from the first closed one onward are opened, as many as are missing.
			if(GameManager.curLevel > 4)
			{
				int counOpenedLevelsLocal = GetCountOpenedLevels();
				int levelsToOpen = countOpenedLevels - counOpenedLevelsLocal;
				int firstClosedLevel = GetFirstClosedLevel();

				if(levelsToOpen > 0)
				{
					for (int i = firstClosedLevel; i < firstClosedLevel+levelsToOpen; i++)
					{
						if(i < levelsData.Length)
						{
							levelsData[i].access = LevelAccessType.open;
						}
					}
				}
			}
			else
			if(levelsData[GameManager.curLevel+1].access == LevelAccessType.close)
			{
				levelsData[GameManager.curLevel+1].access = LevelAccessType.open;
			}
		}else
		{
			GameManager.curLevelsPack.LevelDone();
		}
	}

	public static void LoadData()
	{
		levelsData = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i++)
		{
			levelsData[i] = new LevelData();
			levelsData[i].number = i;
			levelsData[i].Load();
		}
		unlockStages = true;
		lockCustomLevels = true;
		// Autoupdate is switched off when pack 3 is not opened.
		if(!LevelsPack.IsPackOpened (3) && autoupdate.val)
			autoupdate.val = false;
		// Listeners of eOnLoadData run only after levelsData is filled.
		EventManager.SetEvent (eOnLoadData, null);
	}
}
