/*
 * Drives the play-mode panel. It owns a fixed array of MotorSwitch objects whose active and on/off
 * states decide which motors receive control values. On play and stop events it toggles the rotate
 * control and slides the group button and motors panel. Every eMotorRotate value is relayed to
 * each switch as a motor action. It also resets the construction, saves the solution text to a
 * .slh file through the file browser, and autosaves sandbox work before exiting to the sandbox
 * scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleFileBrowser;
using System.IO;

public class PlayPanel : Singleton<PlayPanel>
{
	private Animator animator;

	public MotorSwitch[] motorsSwitch;

	public GameObject motorRotate;
	public GameObject saveButton;

	public ImageMove groupButton;
	public ImageMove motorsPanel;

	public RectTransform rectTransform;

	// Use this for initialization
	void Start ()  
	{
		animator = GetComponent<Animator> ();

		if (CustomLevelsManager.fromEditor && saveButton != null)
		{
			saveButton.SetActive(true);
		}
	}

	/// <summary>
	/// Uses world corners 0 (bottom-left) and 2 (top-right) of rectTransform; a point exactly on an
	/// edge counts as inside.
	/// </summary>
	public static bool IsMyPlace(Vector2 position)
	{
		Vector3[] v = new Vector3[4];
		PlayPanel.instance.rectTransform.GetWorldCorners(v);

		return (position.x >= v[0].x && position.x <= v[2].x && position.y >= v[0].y && position.y <= v[2].y);
	}

	/// <summary>
	/// A switch whose GameObject is inactive counts as free. Returns the first free one in array
	/// order, or null when all are in use.
	/// </summary>
	public MotorSwitch GetEmptyMotorSwitch()
	{
		foreach(MotorSwitch ms in PlayPanel.instance.motorsSwitch)
		{
			if (!ms.gameObject.activeInHierarchy)
			{
				return ms;
			}
		}
		return null;
	}

	public void OnFile()
	{
		FileBrowser.SetFilters(false, ".slh");
		FileBrowser.SetDefaultFilter( ".slh" );

		FileBrowser.ShowSaveDialog(
			OnSuccess,  // Function to be called when user selects a file
			OnCancel,   // Function to be called when user presses the cancel button
			false, // is this a directory selection dialog?
			Application.persistentDataPath, // Initial path to show in the dialog
			"Save", // Text of the OK button
			"Save" // Title of the dialog
			);
	}

	/// <summary>
	/// FileMode.Create overwrites any existing file, and the whole solution string is written as
	/// one line.
	/// </summary>
	void OnSuccess(string path)
	{
		Debug.Log("OnSuccess - " + path);

		FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);

		StreamWriter sw = new StreamWriter(fs);

		sw.WriteLine(SolutionStorage.instance.Solution2String());

		sw.Close();

		fs.Close();
	}

	void OnCancel()
	{

	}

	/// <summary>
	/// Clears scene objects and connections, then the stored solution, then writes the emptied
	/// state as the sandbox autosave.
	/// </summary>
	void ResetCurentConstruction()
	{
		RWSlotDialog.ClearSolution();
		SolutionStorage.instance.ClearSolution();
		SolutionStorage.instance.SaveSanboxAutosave();
	}

	public void OnReset()
	{
		// The reset runs only after the user confirms in the delete warning.
		WarningDelete.instance.OnShow(ResetCurentConstruction);
	}

	public void OnExitButton()
	{
		if (GameController.instance.sandBoxMode &&
			!GameController.instance.customLevelMode &&
			GameController.instance.buildMode)
		{
			// solution was not saved, must save before level action and exit
			SolutionStorage.instance.SaveSanboxAutosave();
		} 

		ADSManager.instance.ShowInterstitial();

		// Any running recording is stopped before the scene changes.
		if (RecordButton.instance != null) 
		{
			RecordButton.instance.Stop();
		}

		SceneManager.LoadScene("SanboxModeScene");
	}

	/// <summary>
	/// Activates every inactive switch with this id and sets it off; switches that are already
	/// active keep their state.
	/// </summary>
	public void EnableMotorSwitch(int id)
	{
		foreach(MotorSwitch ms in PlayPanel.instance.motorsSwitch)
		{
			if (!ms.gameObject.activeInHierarchy && ms.id == id)
			{
				ms.gameObject.SetActive(true);
				ms.state = false;
			}
		}
	}

	public void EnableMotorSwitch(MotorSwitch ms)
	{
		ms.gameObject.SetActive(true);
		ms.state = false;
	}

	public void DisableMotorSwitch(int id)
	{
		foreach(MotorSwitch ms in PlayPanel.instance.motorsSwitch)
		{
			if (ms.id == id)
			{
				ms.gameObject.SetActive(false);
			}
		}
	}

	public bool IsAnyMotorEnable()
	{
		foreach(MotorSwitch ms in PlayPanel.instance.motorsSwitch)
		{
			if (ms.gameObject.activeInHierarchy && ms.state)
			{
				return true;
			}
		}
		return false;
	}

	private bool IsNoMotors()
	{
		foreach(MotorSwitch ms in PlayPanel.instance.motorsSwitch)
		{
			if (ms.gameObject.activeInHierarchy)
			{
				return false;
			}
		}
		return true;
	}

	void OnPlay(object arg)
	{
		// The rotate control appears only if at least one switch is active.
		motorRotate.SetActive(!IsNoMotors());

		GameManager.isBuildMode = false;
		groupButton.Move(1);
		motorsPanel.Move(0);
	}

	void OnStop(object arg)
	{
		motorRotate.SetActive(false);

		GameManager.isBuildMode = true;
		groupButton.Move(0);
		motorsPanel.Move(1);
	}

	void OnRotate(object arg)
	{
		float val = (float)arg;

		// Active switches that are on get the control value; every other switch is sent 0.
		foreach(MotorSwitch ms in motorsSwitch)
		{
			if (ms.gameObject.activeInHierarchy && ms.state) 
			{
				EventManager.SetEvent (BoltController.eMotorAction, new MotorActionEvent (ms.id, val));
			}
			else
			{
				EventManager.SetEvent (BoltController.eMotorAction, new MotorActionEvent (ms.id, 0f));
			}
		}
	}

	void OnEnable()
	{
		EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnPlay);
		EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStop);
		EventManager.Subscribe(MotorRotate.eMotorRotate, OnRotate);
	}

	void OnDisable()
	{
		EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnPlay);
		EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStop);
		EventManager.Unsubscribe(MotorRotate.eMotorRotate, OnRotate);
	}
}
