/*
 * Builds levels from saved data and stores level progress. LevelLoader spawns a level's shapes
 * from a GameLevel resource, or destroys every object tagged LevelShape. StaticShape holds one
 * saved shape and instantiates its prefab. LevelsPackManager keeps one LevelData per level of a
 * pack, and each LevelData writes its access and stars to PlayerPrefs whenever they are set.
 * CustomLevelPlayed records finished custom levels as numbered PlayerPrefs strings.
 */
using UnityEngine;

/// <summary>
/// Часть ресурсов
/// </summary>
public class LevelLoader : Singleton<LevelLoader>
{
	public int Motorscount;

    /// <summary>
    /// Загрузить кастомный уровень из проектора в case . Для редиректора из стора совершенно другой код
    /// </summary>
    public static void LoadCustomLevel()
    {
		SolutionStorage.instance.LoadCustomLevel();
    }

	public static void LoadTempLevelBuilder()
    {
		// Existing tagged shapes are destroyed first, so the builder level is not added on top of
		// them.
		ClearLevel ();
		SolutionStorage.instance.LoadTempLevelBuilder();
	}

    /// <summary>
    /// Загрузить простой уровень
    /// </summary>
    public static void LoadLevel (int levelNumber)
    {
		// The resource name is "Level" plus the number, e.g. 3 loads "Level3". Shapes are added to
		// whatever is already in the scene, because nothing is cleared here.
		var level = Resources.Load ("Level"+levelNumber) as GameLevel;
		foreach (StaticShape shape in level.levelShapes)
	        shape.Clone();
    }

	public static void LoadLevel (string levelname)
	{
		var level = Resources.Load (levelname) as GameLevel;
		foreach (StaticShape shape in level.levelShapes)
			shape.Clone();
	}

    /// <summary>
    /// Очистить уровень
    /// </summary>
    public static void ClearLevel ()
    {
        var sharedShapes = GameObject.FindGameObjectsWithTag("LevelShape");
        foreach (var shape in sharedShapes)
        {
            // DestroyImmediate removes each object at once rather than at the end of the frame, so
            // a level loaded right after this sees none of the old shapes.
            DestroyImmediate(shape);
        }
    }
	
}
//класс статичной фигуры в редакторе

/// <summary>
/// Статическая фигура, которая вдятся из файла уровня или из ресурса. Записанна тут специально в типе КЬЮТИ ассета, для копирования в buildsettings.
/// Потом надо будет учесть, что некоторые префабы после ремонта надо будет кинёшать на новые.
/// </summary>
[System.Serializable]
public class StaticShape
{
	[SerializeField]
	public string prefabPath; 
	[SerializeField]
	public Vector3 position;
	[SerializeField]
	public Quaternion rotation;
	[SerializeField]
	public Vector3 scale;
	
	
	/// <summary>
	/// Клонировать себя на сцену. И инициализировать себя, если это мотор
	/// </summary>
	public void Clone ()
	{
		// Prefab paths are relative to a Prefabs folder inside Resources. If no prefab is found at
		// that path, nothing is spawned.
		UnityEngine.Object original  = Resources.Load ("Prefabs/" +prefabPath);
		if (original != null)
		{
	        var clone = (GameObject)Object.Instantiate(original);
	        // Only x and y come from the saved data. The clone keeps the prefab's own z, so a
	        // stored z is ignored.
	        clone.transform.position = new Vector3(position.x, position.y, clone.transform.position.z);
	        clone.transform.rotation = rotation;
	        clone.transform.localScale = scale;
		}
    }
}

public class LevelsPackManager
{
	public IntPrefs lastOpenedLevel;
	public int levelNumberShift = 0;
	public int curLocalLevel = 0;
	private int countOpenedLevels = 4;
	private LevelData [] levels;
	private int maxCountLevels;
	public string packsName = string.Empty;
	public int lastLevel = 0;

	/// <summary>
	/// Slots are 0-based in the array, while the methods take 1-based local numbers. curGlobalLevel
	/// adds levelNumberShift, e.g. shift 5000 and local 3 give 5003.
	/// </summary>
	public LevelsPackManager(string packsName, int maxCountLevels, int countOpenedLevels, int levelNumberShift, int lastLevel)
	{
		this.countOpenedLevels = countOpenedLevels;
		this.packsName = packsName;
		this.maxCountLevels = maxCountLevels;
		this.levelNumberShift = levelNumberShift;
		// lastLevel is stored as a global number, so the pack size used for completion is
		// lastLevel - levelNumberShift, e.g. 24.
		this.lastLevel = lastLevel + levelNumberShift;
		// The pack name is appended to the key, so each pack keeps its own counter; it defaults to
		// shift + 1.
		lastOpenedLevel = new IntPrefs("lastOpenedLevel" + packsName, levelNumberShift + 1);


		levels = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i++)
		{
			levels[i] = new LevelData();
			levels[i].number = i+levelNumberShift;
			// Each slot reads its saved state under a key whose suffix is i plus the shift.
			levels[i].Load();
		}
		UpdateOpenedLevels();
	}

	public int curGlobalLevel
	{
		get{ return curLocalLevel + levelNumberShift; }
	}


	/// <summary>
	/// Opens closed slots in ascending order until countOpenedLevels are open. Done levels don't
	/// count as open, so finishing one makes room for the next closed slot. For example, with 4
	/// wanted and 2 open, the first two closed slots open. Nothing is closed if more than the
	/// wanted number are already open.
	/// </summary>
	void UpdateOpenedLevels()
	{
		int openedLevelCount = 0;
		for (int i = 0; i < maxCountLevels; i++)
		{
			if(levels[i].access == LevelAccessType.open)
				openedLevelCount++;
		}
		
		if(openedLevelCount < countOpenedLevels)
		{
			int levelToOpenCount = countOpenedLevels - openedLevelCount;
			for (int i = 0; i < maxCountLevels; i++)
			{
				if(levelToOpenCount > 0)
				{
					if(levels[i].access == LevelAccessType.close)
					{
						levels[i].access = LevelAccessType.open;
						levelToOpenCount--;
					}
				}
				else
					break;
			}
		}
	}

	public bool isPackDone()
	{
		// True once the count of done levels reaches the pack size derived from lastLevel.
		return CompletedLevels() >= lastLevel - levelNumberShift;
	}

	public LevelAccessType GetLevelAccess(int shortNumber)
	{
		LevelAccessType accessType = LevelAccessType.close;
		// shortNumber is 1-based. For premium players, a closed level is opened and saved as open
		// when it is queried.
		accessType = levels[shortNumber-1].access;
		if(accessType == LevelAccessType.close && PlayerData.isPremium())
		{
			levels[shortNumber-1].access = LevelAccessType.open;
			accessType = LevelAccessType.open;
		}
		return accessType;
	}

	public void LevelDone()
	{
		// Marks the current local level done, then opens more levels to restore the wanted open
		// count.
		levels[curLocalLevel-1].access = LevelAccessType.done;
		UpdateOpenedLevels();
	}

	public void SetLevelAccess(int shortNumber, LevelAccessType access)
	{
		levels[shortNumber-1].access = access;
	}



	public bool HaveNextLevel()
	{
		return curGlobalLevel < lastLevel;
	}

	public void NextLevel()
	{
		curLocalLevel++;
		// The local index is clamped to the pack size, and GameManager.curLevel receives the
		// global number.
		if (curLocalLevel > maxCountLevels)
			curLocalLevel = maxCountLevels;
		GameManager.curLevel =  curGlobalLevel;
	}

	public int CompletedLevels()
	{
		int total = 0;
		for (int i = 0; i < maxCountLevels; i++)
		{
			if(levels[i].access == LevelAccessType.done)
				total++;
		}
		return  total;
	}

	public string ConpletedText()
	{
		return LocalizationText.GetText("Completed") +" " + CompletedLevels().ToString() + "/" + (lastLevel - levelNumberShift).ToString();
	}

	public int GetLastLevel()
	{
		return lastOpenedLevel.val - levelNumberShift;
	}
}

public class CustomLevelPlayed
{
	public static string levelDoneTag = "levelDoneTag";
	public static string CustomSolutionTag = "CustomSolutionTag:";
	                                      
    public static void SaveSolution(string levelID)
    {
		SolutionStorage.instance.SaveSolution(CustomSolutionTag+levelID);
    }

    public static void LoadSolution(string levelID)
    {
		SolutionStorage.instance.LoadSolution(CustomSolutionTag+levelID);
    }

    public static void Done(string levelID)
	{
		int index = 0;
		// The keys levelDoneTag0, levelDoneTag1 and so on form a list. The scan stops at the first
		// missing index, and a new ID is written there; an ID already in the list is not added
		// twice.
		while (PlayerPrefs.HasKey(levelDoneTag+index.ToString()))
		{
			if(PlayerPrefs.GetString(levelDoneTag+index.ToString()) == levelID)
				return;
			index++;
		}
		PlayerPrefs.SetString(levelDoneTag+index.ToString(), levelID);
	}

    public static bool isDone(string levelID)
    {
		int index = 0;
		// Uses the same scan as Done, stopping at the first missing index.
		while (PlayerPrefs.HasKey(levelDoneTag+index.ToString()))
		{
			if(PlayerPrefs.GetString(levelDoneTag+index.ToString()) == levelID)
				return true;
			index++;
		}
		return false;
	}
}

public class LevelData
{
	private string LevelAccessTag = "LevelAccess";
	private string LevelStarsTag = "LevelStars";
	public int number;

	private LevelAccessType _access;
	public LevelAccessType access
	{
		get{ return _access;}
		set
		{
			_access = value;
			// Each set writes through to PlayerPrefs and saves at once, using "LevelAccess" plus
			// the level number as the key.
			PlayerPrefs.SetInt(LevelAccessTag+number.ToString(), (int)value);
			PlayerPrefs.Save();
		}
	}

	private int _stars;
	public int stars
	{
		get{ return _stars;}
		set
		{
			_stars = value;
			PlayerPrefs.SetInt(LevelStarsTag+number.ToString(), _stars);
			PlayerPrefs.Save();
		}
	}

	public void Load()
	{
		// A missing key reads as 0. Level number 1 is forced open, and because this goes through
		// the property, the change is saved.
		_access = (LevelAccessType)PlayerPrefs.GetInt(LevelAccessTag+number.ToString(), 0);
		if(number == 1 && access == LevelAccessType.close)
			access = LevelAccessType.open;
		_stars = PlayerPrefs.GetInt(LevelStarsTag+number.ToString(), 0);
	}
}
