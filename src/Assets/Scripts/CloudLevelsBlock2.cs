/// <summary>
/// The same block, over the second entry of GameManager.levelsPacks.
/// </summary>
public class CloudLevelsBlock2 : CloudLevelsBlock1
{
	public CloudLevelsBlock2() : base(GameManager.levelsPacks[1].firstLevel, GameManager.levelsPacks[1].countLevels)
	{
	}
}
