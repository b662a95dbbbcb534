/*
 * Joins the PlayerPrefs strings for slots 10 to 19, empty when missing, into one cloud block. Save
 * writes a block's entries back to those keys in order, however many it holds.
 */
using UnityEngine;

public class CloudLevelEditorSlotsImagees : ICloudGameBlock
{
	#region ICloudGameBlock implementation

	public string Load()
	{
		string[] data = new string[10];

		for(int i=0; i<data.Length; i++)
		{
			data[i] = PlayerPrefs.GetString(SlotsCommon.Slot2FileName(10 + i), string.Empty);
		}

		return CloudLevelsParser.Assemble(data);
	}

	public void Save(string blockData)
	{
		string[] data = CloudLevelsParser.Disassemble(blockData);

		for(int i=0; i<data.Length; i++)
		{
			PlayerPrefs.SetString(SlotsCommon.Slot2FileName(10 + i), data[i]);
		}
	}

	#endregion
}
