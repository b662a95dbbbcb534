/*
 * Switches between group and single block modes, stored in isGroup. Each switch clears figure
 * selections and shows a localized balloon, and connectionIcon is visible only in group mode.
 */
using UnityEngine;

public class GroupButton : Singleton<GroupButton>
{
	public GameObject connectionIcon;
    public bool isGroup = true;

	void UpdateView()
	{
		connectionIcon.SetActive(isGroup);
	}

	void Start ()  
	{
		UpdateView ();
	}

	public void OnButtonClick()
	{
		isGroup = !isGroup;

		EventManager.SetEvent (FigureCommon.eResetSelection, null);

		if (isGroup) 
		{
			BaloonMessage.Show(LocalizationText.GetText("Group Block Mode"));
		}
		else
		{
			BaloonMessage.Show(LocalizationText.GetText("Single Block Mode"));
		}
		UpdateView ();
    }
}
