/*
 * Slides a horizontal strip of stage panels so that the chosen stage is in view, after asking that
 * stage's CustomLevelsStage to display its level data. Selecting the stage already shown does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class CLPanelController : Singleton<CLPanelController>
{
    private RectTransform rectTransform;
    public GameObject[] panels;

    public float startPosition;

    public float stageLength = 300f;

    private int curStage = -1;
    
    public void ShowStage( int stageNumber, List<CustomLevelData> stageData )
    {
        if (curStage != stageNumber)
        {
            curStage = stageNumber;
            panels[stageNumber].GetComponent<CustomLevelsStage>().UpdateView(stageData);
            // The offset grows with the stage index. With startPosition 0 and stageLength 300,
            // stage 2 moves to -600.
            rectTransform.DOAnchorPosX(startPosition - curStage * stageLength, 0.3f);
        }
    }
     
    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        int children = transform.childCount;
        // Rebuilds panels from the child objects, replacing whatever was assigned in the
        // inspector.
        panels = new GameObject[children];
        for (int i = 0; i < children; i++)
            panels[i] = transform.GetChild(i).gameObject;

        // -1 matches no stage, so the first ShowStage call always runs.
        curStage = -1;
    }
}
