/// <summary>
/// Joins the saved solutions of the levels mapped from slots 10 to 19 into one cloud block. Save
/// writes each disassembled entry back from slot 10 on, with no count limit.
/// </summary>
public class CloudLevelsEditorSlots : ICloudGameBlock
{
	#region ICloudGameBlock implementation

	public string Load()
	{
		string[] data = new string[10];

		for(int i=0; i<data.Length; i++)
		{
			data[i] = PlayerData.GetLevelSolution(SlotsCommon.SlotToLevel(10 + i));
		}

		return CloudLevelsParser.Assemble(data);
	}

	public void Save(string blockData)
	{
		string[] data = CloudLevelsParser.Disassemble(blockData);

		for(int i=0; i<data.Length; i++)
		{
			PlayerData.SetLevelSolution(SlotsCommon.SlotToLevel(10 + i), data[i]);
		}
	}

	#endregion
}
