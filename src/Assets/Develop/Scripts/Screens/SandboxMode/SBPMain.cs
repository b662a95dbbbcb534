/*
 * Controls the sandbox build panels. The main panel on this object swaps places with one of the
 * sub-panels in sbBuildPanels, and supPanelIndx tracks which one is open. Play hides whichever
 * panel is open, and stop shows the main panel again. IsPanelPlace tests whether a point lies on
 * any of these panels.
 */
using UnityEngine;
public class SBPMain : Singleton<SBPMain> {
	public SBBuildPanel[] sbBuildPanels;
    private SBBuildPanel sbBuildPanel;

    /// <summary>
    /// -1 means the main panel is shown; any other value is the index of the open sub-panel.
    /// </summary>
    private int supPanelIndx = -1;

    public bool IsPanelPlace(Vector2 position) {
        if(!CheckPanelPosition(this.gameObject, position)){
            foreach (SBBuildPanel panel in sbBuildPanels)
                if (CheckPanelPosition(panel.gameObject, position))
                    return true;

            return false;
        } else
            return true;
    }

    private bool CheckPanelPosition(GameObject panel, Vector2 position) {
        Vector3[] v = new Vector3[4];
        panel.GetComponent<RectTransform>().GetWorldCorners(v);

        // v[0] is the bottom-left world corner and v[2] the top-right one, and points on the edges
        // count as inside.
        return ((position.x >= v[0].x) && (position.x <= v[2].x) && (position.y >= v[0].y) && (position.y <= v[2].y));
    }

	// Use this for initialization
	void OnEnable () {
		sbBuildPanel = GetComponent<SBBuildPanel>();
        EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
        EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStopPlay);
	}

    void OnDisable() {
        EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
        EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStopPlay);
    }

    public void OnClickSubMenu(int indx) {
        sbBuildPanels[indx].Show(true);
        sbBuildPanel.Show(false);
        supPanelIndx = indx;
    }

    public void OnClickBack(int indx) {
        sbBuildPanels[indx].Show(false);
        sbBuildPanel.Show(true);
        supPanelIndx = -1;
    }

    public void OnStartPlay(object arg) {
        if(supPanelIndx != -1){
            sbBuildPanels[supPanelIndx].Show(false);
            supPanelIndx = -1;
        }else
            sbBuildPanel.Show(false);
    }

    /// <summary>
    /// Always returns to the main panel, even if a sub-panel was open before play.
    /// </summary>
    public void OnStopPlay(object arg) {
        sbBuildPanel.Show(true);
    }
}
