/*
 * Turns the access state of each level in PlayerData.OneChainPack into a '<'-joined list of
 * integer codes, and writes such a list back into the pack, as one block of the cloud save.
 */
using UnityEngine;

public class CloudLevelsPart4State : ICloudGameBlock
{
	public CloudLevelsPart4State()
	{
	}
		
	#region ICloudGameBlock implementation
		
	public string Load()
	{
		// The pack's levels are addressed 1..count, where count is lastLevel minus
		// levelNumberShift; e.g. lastLevel 40 with a shift of 20 gives 20 entries, read as levels
		// 1 to 20.
		int levelCount = PlayerData.OneChainPack.lastLevel - PlayerData.OneChainPack.levelNumberShift;
		string[] data = new string[levelCount];
		
		for(int i=0; i<levelCount; i++)
		{
			data[i] = ((int)PlayerData.OneChainPack.GetLevelAccess(i + 1)).ToString();
		}
		
		return CloudLevelsParser.Assemble(data);
	}
	
	public void Save(string blockData)
	{
		string[] data = CloudLevelsParser.Disassemble(blockData);
		int levelCount = PlayerData.OneChainPack.lastLevel - PlayerData.OneChainPack.levelNumberShift;
		
		// Bounded by both the pack's level count and the field count, so a block with fewer
		// entries updates only those levels and extra entries are ignored.
		for(int i=0; i<levelCount && i<data.Length; i++)
		{
			PlayerData.OneChainPack.SetLevelAccess(i + 1, (LevelAccessType)System.Convert.ToInt32(data[i]));
		}
	}
	
	#endregion
}
