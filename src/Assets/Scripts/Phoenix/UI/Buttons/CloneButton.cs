/*
 * Toggles the global GameManager.cloneMode flag, which Start forces off. Each toggle shows a
 * localized ON/OFF balloon, and connectionIcon is visible only while clone mode is off.
 */
using UnityEngine;

public class CloneButton : MonoBehaviour
{
	public GameObject connectionIcon;


	void UpdateView()
	{
		connectionIcon.SetActive(!GameManager.cloneMode);
	}

	void Start ()  
	{
		GameManager.cloneMode = false;
		UpdateView ();
	}

	public void OnButtonClick()
	{
		GameManager.cloneMode = !GameManager.cloneMode;
		if (GameManager.cloneMode) 
		{
			BaloonMessage.Show(LocalizationText.GetText("Clone Mode - ON"));
		}
		else
		{
			BaloonMessage.Show(LocalizationText.GetText("Clone Mode - OFF"));
		}
		UpdateView ();
	}
}
