/*
 * Fills the child icons with stage levels in order and hides the children beyond the data; levels
 * beyond the child count are not shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomLevelsStage : MonoBehaviour
{
    public void UpdateView(List<CustomLevelData> stageData)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject ico = transform.GetChild(i).gameObject;
            ico.SetActive(i < stageData.Count);
            if (i < stageData.Count)
                ico.GetComponent<CustomLevelIco>().UpdateView(stageData[i]);
        }
    }
}
