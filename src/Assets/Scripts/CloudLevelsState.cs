/*
 * Stores the access state of the main levels 1..GameManager.lastLevel as a '<'-joined list of
 * integer codes and restores it from such a list.
 */
using UnityEngine;

public class CloudLevelsState : ICloudGameBlock
{
	public CloudLevelsState()
	{
	}

	#region ICloudGameBlock implementation

	public string Load()
	{
		// Index 0 is never filled, so the assembled text begins with an empty field before level
		// 1; Save keeps the same indexing by starting at 1.
		string[] data = new string[GameManager.lastLevel + 1];

		for(int i=1; i <=GameManager.lastLevel; i++)
		{
			data[i] = ((int)PlayerData.levelsData[i].access).ToString();
		}

		return CloudLevelsParser.Assemble(data);
	}

	public void Save(string blockData)
	{
		string[] data = CloudLevelsParser.Disassemble(blockData);

		for(int i=1; i <=GameManager.lastLevel && i < data.Length; i++)
		{
			 PlayerData.levelsData[i].access = (LevelAccessType)System.Convert.ToInt32(data[i]);
		}
	}

	#endregion
}
