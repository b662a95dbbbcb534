/// <summary>
/// The same block, over the third entry of GameManager.levelsPacks.
/// </summary>
public class CloudLevelsBlock3 : CloudLevelsBlock1
{
	public CloudLevelsBlock3() : base(GameManager.levelsPacks[2].firstLevel, GameManager.levelsPacks[2].countLevels)
	{
	}
}
