/*
 * Shows or hides a build panel through its PanelMove and records the result in isShowState. It
 * first broadcasts PanelShow with the flag to this object and its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class SBBuildPanel : MonoBehaviour
{
	public int panelIndx;

	PanelMove panelMover;

	bool _isShowState = true;
	public bool isShowState
	{
		get
		{
			return _isShowState;
		}
	}

	public void Show(bool isShow)
	{
		BroadcastMessage("PanelShow", isShow, SendMessageOptions.DontRequireReceiver);
		
		if (isShow)
		{
			panelMover.Show ();
			_isShowState = true;
		}
		else
		{
			panelMover.Hide ();
			_isShowState = false;
		}
	}

	void Awake()
	{
		panelMover = GetComponent<PanelMove> ();
	}
}
