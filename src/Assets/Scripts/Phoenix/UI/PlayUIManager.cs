/*
 * On Start, puts the build panel at the hide x for the current sidebar side, then calls Show so it
 * slides in from its hidden position.
 */
using UnityEngine;
using DG.Tweening;

public class PlayUIManager : MonoBehaviour 
{
	public GameObject buildPanel;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		RectTransform rectTransform = buildPanel.GetComponent<RectTransform>();
		Vector3 pos = rectTransform.localPosition;

		PanelMove panelMove = buildPanel.GetComponent<PanelMove>();

		if (PlayerData.leftSideBar.val)
			pos.x = panelMove.hidePositionLeft;
		else
			pos.x = panelMove.hidePositionRight;

		rectTransform.localPosition = pos;

		panelMove.Show ();
	}
}
