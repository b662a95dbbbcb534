/// <summary>
/// Covers levels levelNumberShift + 1 through lastLevel of OneChainPack.
/// </summary>
public class CloudLevelsBlock4 : CloudLevelsBlock1
{
	public CloudLevelsBlock4() : base(PlayerData.OneChainPack.levelNumberShift + 1, PlayerData.OneChainPack.lastLevel - PlayerData.OneChainPack.levelNumberShift)
	{
	}
}
