using UnityEngine;

/// <summary>
/// Shows or hides a dialog by toggling all its direct children.
/// </summary>
public class Dialog : MonoBehaviour 
{
	public void Show(bool isShow)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(isShow);
		}
	}
}
