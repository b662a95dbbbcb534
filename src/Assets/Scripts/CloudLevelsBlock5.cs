/// <summary>
/// Covers levels levelNumberShift + 1 through lastLevel of chapter5Pack.
/// </summary>
public class CloudLevelsBlock5 : CloudLevelsBlock1
{
	public CloudLevelsBlock5() : base(PlayerData.chapter5Pack.levelNumberShift + 1, PlayerData.chapter5Pack.lastLevel - PlayerData.chapter5Pack.levelNumberShift)
	{
	}
}
