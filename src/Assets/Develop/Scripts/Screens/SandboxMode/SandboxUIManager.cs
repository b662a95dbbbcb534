/*
 * On start, places the main panel and every slave panel at the hidden x position for the side
 * chosen by the player's leftSideBar setting. Then it shows only the main panel through its
 * PanelMove.
 */
using UnityEngine;
public class SandboxUIManager : MonoBehaviour {
    public GameObject mainPanel;
    public GameObject[] slavePanels;

    void InitPanelPosition(GameObject panel, bool isShow) {
        RectTransform tRect = panel.GetComponent<RectTransform>();
        Vector3 pos = tRect.localPosition;
        PanelMove panelMove = panel.GetComponent<PanelMove>();
        if (PlayerData.leftSideBar.val) {
            pos.x = panelMove.hidePositionLeft;
        } else {
            pos.x = panelMove.hidePositionRight;
        }
        tRect.localPosition = pos;
        if (isShow)
            panelMove.Show();
    }

	// Use this for initialization
	void Start () {
        InitPanelPosition(mainPanel, true);
        foreach (GameObject panel in slavePanels)
            InitPanelPosition(panel, false);
	}
}
