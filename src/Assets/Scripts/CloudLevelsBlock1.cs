/// <summary>
/// Joins the stored solutions of countLevels consecutive levels from firstLevel, by default the
/// first levels pack, into one cloud block. Save writes back at most countLevels entries and drops
/// any extras; subclasses choose other ranges through the protected constructor.
/// </summary>
public class CloudLevelsBlock1 : ICloudGameBlock
{
	private int firstLevel;
	private int countLevels;

	public CloudLevelsBlock1() : this(GameManager.levelsPacks[0].firstLevel, GameManager.levelsPacks[0].countLevels)
	{
	}

	protected CloudLevelsBlock1(int firstLevel, int countLevels)
	{
		this.firstLevel = firstLevel;
		this.countLevels = countLevels;
	}

	#region ICloudGameBlock implementation

	public string Load()
	{
		string[] data = new string[countLevels];

		for(int i=0; i<data.Length; i++)
		{
			data[i] = PlayerData.GetLevelSolution(firstLevel + i);
		}

		return CloudLevelsParser.Assemble(data);
	}

	public void Save(string blockData)
	{
		string[] data = CloudLevelsParser.Disassemble(blockData);

		for(int i=0; i<data.Length && i<countLevels; i++)
		{
			PlayerData.SetLevelSolution(firstLevel + i, data[i]);
		}
	}

	#endregion
}
