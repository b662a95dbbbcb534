/*
 * Holds the global level state: three 60-level packs numbered 1 to 180, the current pack and level
 * as statics, per-level build limits, and conversions between global and pack-local numbers.
 * GetBuldObjectCount reads the limit for the current level. NextLevel advances curLevel and moves
 * to the next pack only once the current one is fully done, or hands over to curLevelsPack when
 * one is active.
 */
using UnityEngine;
[System.Serializable]
public class BuildObjectsCounters {
	public int rectangle;
	public int circle;
	public int bolt;
	public int motor;
}

public class LevelPack
{
  public int firstLevel;
  public int countLevels;
  public int packNumber;

  /// <summary>
  /// Half-open range: pack 2 (first 61, count 60) holds levels 61 to 120.
  /// </summary>
  public bool isLevelInPack(int level)
  {
    return (level >= firstLevel) && (level < (firstLevel + countLevels));
  }

  public bool IsPackDone()
  {
    for (int i = firstLevel; i < (firstLevel + countLevels); i++)
    {
      // levelsData is indexed by global level number.
      if (PlayerData.levelsData[i].access != LevelAccessType.done)
      {
        return false;
      }
    }
    return true;
  }

  public int FirstOpenLevel()
  {
    for (int i =firstLevel; i < (firstLevel+countLevels); i++)
    {
      if (PlayerData.levelsData[i].access == LevelAccessType.open)
      {
        return i;
      }
    }
    // With no open level the pack's last level is returned, for instance 180 for pack 3.
    return firstLevel + (countLevels - 1);
  }

}

public class GameManager : Singleton<GameManager>
{
	public BuildObjectsCounters[] boCounters;
	public BuildObjectsCounters[] chainLevelsCounters;

    public int tcurLevel=0;

    public static LevelsPackManager curLevelsPack = null;

    public static LevelPack[] levelsPacks = new LevelPack[] { new LevelPack { firstLevel = 1, countLevels = 60, packNumber =1 }, new LevelPack { firstLevel = 61, countLevels = 60, packNumber = 2 }, new LevelPack { firstLevel = 121, countLevels = 60, packNumber = 3 } };

    /// <summary>
    /// Adds the sizes of the packs before curPack: curPack 3 with packLevel 5 gives 120 + 5 = 125,
    /// and curPack 4 or more gives 0.
    /// </summary>
    public static int PackLevelToLevel(int packLevel)
    {
      int res = 0;
      if (curPack < 4)
      {
        for (int i = 0; i < (curPack - 1); i++)
        {
          res += levelsPacks[i].countLevels;
        }

        return res + packLevel;
      }
      return 0;

    }

    public static int PackLevelToLevel(int packLevel,int packNumber)
    {
      int res = 0;
      for (int i = 0; i < (packNumber-1); i++)
      {
        res += levelsPacks[i].countLevels;
      }

      return res + packLevel;

    }

    /// <summary>
    /// Subtracts pack sizes while the level exceeds them, so 125 goes to 65, then 5. Level 180 ends
    /// as 60 in the last pack, and anything beyond 180 gives 0.
    /// </summary>
    public static int LevelToPackLevel(int level)
    {
      for (int i = 0; i < levelsPacks.Length; i++)
      {
        if (level > levelsPacks[i].countLevels)
        {
          level -= levelsPacks[i].countLevels;
        }
        else
        {
          return level;
        }
      }
      return 0;
    }

	public static int curPack=0;
	public static int curLevel=0;
	public static int lastLevel = 180;
	public static bool isBuildMode = true;
	public static bool lockInput = false;

	public static bool startByHint = false;
	public static bool showSolution = false;

	public static bool cloneMode = false;

	/// <summary>
	/// Without a pack, the limits come from boCounters by curLevel, or 0 when out of range. The
	/// chain pack uses chainLevelsCounters by its local level, and any other pack returns -1 for
	/// shapes and 5 for motors.
	/// </summary>
	public int GetBuldObjectCount(BuildCounter.BuildObjectType type)
	{
    if (curLevelsPack == null)
    { 
        if (boCounters == null || boCounters.Length <= curLevel)
          return 0;
  	    switch (type)
  	    {
  	      case BuildCounter.BuildObjectType.rectangle:
  			    return boCounters [curLevel].rectangle;
  		    case BuildCounter.BuildObjectType.circle:
  			    return boCounters [curLevel].circle;
  		    case BuildCounter.BuildObjectType.bolt:
  			    return boCounters [curLevel].bolt;
  		    case BuildCounter.BuildObjectType.motor:
  			    return boCounters [curLevel].motor;
  	    }
    }
    else
    {
      if (curLevelsPack == PlayerData.OneChainPack)
      {
        switch (type)
        {
          case BuildCounter.BuildObjectType.rectangle:
            return chainLevelsCounters[curLevelsPack.curLocalLevel].rectangle;
          case BuildCounter.BuildObjectType.circle:
            return chainLevelsCounters[curLevelsPack.curLocalLevel].circle;
          case BuildCounter.BuildObjectType.bolt:
            return chainLevelsCounters[curLevelsPack.curLocalLevel].bolt;
          case BuildCounter.BuildObjectType.motor:
            return chainLevelsCounters[curLevelsPack.curLocalLevel].motor;
        }
      }else
      {
        switch (type)
        {
          case BuildCounter.BuildObjectType.rectangle:
            return -1;
          case BuildCounter.BuildObjectType.circle:
            return -1;
          case BuildCounter.BuildObjectType.bolt:
            return -1;
          case BuildCounter.BuildObjectType.motor:
            return 5;
        }

      }
    }
		return -1;
	}

  /// <summary>
  /// Level 60 in pack 1 steps to 61, which lies outside pack 1. If pack 1 is done, curPack becomes
  /// 2; otherwise curLevel jumps back to pack 1's first open level. This path needs curPack to be
  /// at least 1.
  /// </summary>
  public static void NextLevel()
  {

    if (curLevelsPack == null)
    {
      if (curLevel < lastLevel)
      {
        curLevel++;
      }

      if (!levelsPacks[curPack - 1].isLevelInPack(curLevel))
      {
        if (levelsPacks[curPack - 1].IsPackDone())
        {
          curPack++;
          if (curPack > levelsPacks.Length)
          {
            curPack = levelsPacks.Length;
            curLevel--;
          }
        }else
        {
          curLevel = levelsPacks[curPack - 1].FirstOpenLevel();
        }
      }
    }else
    {
      curLevelsPack.NextLevel();
    }
    AnalyticsController.TrackPlayerLevel(true);
  }



  void Start()
    {

	}
}
