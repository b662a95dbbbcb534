/// <summary>
/// Pack n is open unless its first level is closed.
/// </summary>
public static class LevelsPack
{
	public static bool IsPackOpened(int pack)
	{
		return PlayerData.levelsData[GameManager.levelsPacks[pack - 1].firstLevel].access != LevelAccessType.close;
	}
}
