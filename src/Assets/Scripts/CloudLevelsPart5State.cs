/*
 * Turns the access state of each level in PlayerData.chapter5Pack into a '<'-joined list of
 * integer codes, and writes such a list back into that pack, as one block of the cloud save.
 */
using UnityEngine;

public class CloudLevelsPart5State : ICloudGameBlock
{
    public CloudLevelsPart5State()
    {
    }

    #region ICloudGameBlock implementation

    public string Load()
    {
        // Entry i holds level i+1, with count lastLevel minus levelNumberShift; e.g. lastLevel 60
        // and shift 45 give 15 entries for levels 1 to 15.
        int levelCount = PlayerData.chapter5Pack.lastLevel - PlayerData.chapter5Pack.levelNumberShift;
        string[] data = new string[levelCount];

        for (int i = 0; i < levelCount; i++)
        {
            data[i] = ((int)PlayerData.chapter5Pack.GetLevelAccess(i + 1)).ToString();
        }

        return CloudLevelsParser.Assemble(data);
    }

    public void Save(string blockData)
    {
        int levelCount = PlayerData.chapter5Pack.lastLevel - PlayerData.chapter5Pack.levelNumberShift;
        string[] data = CloudLevelsParser.Disassemble(blockData);

        // Stops at whichever is shorter, the pack's level count or the stored list, so a block
        // saved when the pack had a different size still loads its overlapping levels.
        for (int i = 0; i < levelCount && i < data.Length; i++)
        {
            PlayerData.chapter5Pack.SetLevelAccess(i + 1, (LevelAccessType)System.Convert.ToInt32(data[i]));
        }
    }

    #endregion
}
