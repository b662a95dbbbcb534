/*
 * Drives the cloud save dialog. It shows or hides the dialog, toggles sign-in through GPS and
 * forwards load and save to GPSGameCloud. It keeps the sign-in label and the interactable state of
 * the buttons in step with the signIn flag, which changes only when the eAuthenticated event
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPSDialog : Singleton<GPSDialog> 
{
	public GameObject singInButton;
	public Button loadButton;
	public Button saveButton;
	public GameObject waitPanel;

	public bool signIn = false;
	public bool canLoad = true;
	public bool canSave = true;

	public void OnGPSDialog()
	{
		GetComponent<Dialog>().Show(true);
	}

	public void OnCloseDialog()
	{
		GetComponent<Dialog>().Show(false);
	}

	public void OnSignInButton()
	{
		if(signIn)
		{
			GPS.instance.SignOut();
		}
		else
		{
			GPS.instance.SignIn();		
		}

		// signIn is changed only in OnAthenticated, so this refresh shows whatever the event has
		// set by now.
		UpdateView();
	}

	public void OnLoadButton()
	{
		GPSGameCloud.instance.LoadGame();
	}

	public void OnSaveButton()
	{
		GPSGameCloud.instance.SaveGame();
	}

	private void UpdateView()
	{
		Text butt = singInButton.GetComponentInChildren<Text>();

		if(signIn)
		{
			butt.text = LocalizationText.GetText("Sign out with Google");
		}
		else
		{
			butt.text = LocalizationText.GetText("Sign in with Google");
		}

		// Load and save need a signed-in user and their own can flag.
		loadButton.interactable = canLoad && signIn;
		saveButton.interactable = canSave && signIn;
	}

	private void OnAthenticated(object arg)
	{
		signIn = (bool)arg;
		UpdateView();
	}

	void Start () 
	{
		UpdateView();

		// The subscription is dropped in OnDestroy, so a destroyed dialog gets no further events.
		EventManager.Subscribe(GPS.eAuthenticated, OnAthenticated);
	}

	void OnDestroy()
	{
		EventManager.Unsubscribe(GPS.eAuthenticated, OnAthenticated);
	}
}
