/*
 * Reads community levels saved in PlayerPrefs under the level tag plus a number starting at 1, and
 * builds a per-author list and the current user's list of those numbers. Each builder loads every
 * stored level in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CommunityLevels
{
    public static string levelTag = "CommunityLevel";

    public static List<CLShortData> autorList = new List<CLShortData>();
    public static List<int> myLevelsList = new List<int>();

    public static int lastLevelNumber
    {
        get
        {
            // This counts up from 1 until a key is missing, so a gap stops the count: keys 1, 2
            // and 4 give 2.
            int number = 0;
            while (PlayerPrefs.HasKey(levelTag + (number + 1)))
                number++;
            return number;
        }
    }

    public static CustomLevelData Load(int number)
    {
        CustomLevelData data = new CustomLevelData();
        data.Deserialize(PlayerPrefs.GetString(levelTag + number));
        return data;
    }

    public static void CreateAuthorList()
    {
        autorList = new List<CLShortData>();
        int last = lastLevelNumber;
        for (int i = 1; i <= last; i++)
        {
            CustomLevelData level = Load(i);
            // Authors are grouped by id, and the nick is taken from that author's first level
            // found.
            CLShortData author = autorList.Find(a => a.authorID == level.authorID);
            if (author == null)
            {
                author = new CLShortData { authorID = level.authorID, authorNick = level.authorNick };
                autorList.Add(author);
            }
            author.levels.Add(i);
        }
    }

    public static void CreateMyLevelsList()
    {
        myLevelsList = new List<int>();
        int last = lastLevelNumber;
        for (int i = 1; i <= last; i++)
        {
            if (Load(i).authorID == Social.localUser.id)
                myLevelsList.Add(i);
        }
    }
}
