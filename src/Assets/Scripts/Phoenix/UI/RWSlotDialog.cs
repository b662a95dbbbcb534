/*
 * Read/write dialog for one save slot. Show records the slot, titles it, loads the slot's
 * screenshot and registers itself as the active dialog. Read clears the scene and loads the slot's
 * solution. Write saves the solution and the current screenshot texture, slides nextSolutionImage
 * in and closes after a second. Send hands over to the send dialog. Slots below 10 show an
 * interstitial after a read or write.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RWSlotDialog: Singleton<RWSlotDialog>
{
	public Text dialogName;
	public Image solutionImage;
	public Image nextSolutionImage;

	public Sprite emptySprite;
	public GameObject message;

	int curSlot;
	Dialog dialog;

	public float hidePosition = 615f;
	public float showPosition;

	// Use this for initialization
	void Start () 
	{
		dialog = GetComponent<Dialog>();

		emptySprite = solutionImage.sprite;
	}

	public void Show(bool isShow, int slotNumber)
	{
		EventManager.SetEvent (FigureCommon.eResetSelection, null);

		// Parks nextSolutionImage at hidePosition almost instantly so coWrite can later slide it
		// in.
		nextSolutionImage.gameObject.GetComponent<RectTransform>().DOAnchorPosX(hidePosition, 0.01f);
		// For example, slot 3 is titled "Slot 3" and slot 12 is titled "Level Slot 2", each with
		// the prefix localized.
		if (slotNumber < 10)
		{
			dialogName.text = LocalizationText.GetText("Slot") + " " + slotNumber;
		}
		else
		{
			dialogName.text = LocalizationText.GetText("Level Slot") + " " + (slotNumber - 10);
		}

		curSlot = slotNumber;

		// The image is activated before loading and stays visible only if a screenshot was found.
		solutionImage.gameObject.SetActive(true);
		bool hasScreenshot = Screenshoot.instance.LoadScreenshot (solutionImage, SlotsCommon.Slot2FileName(curSlot));
		solutionImage.gameObject.SetActive(hasScreenshot);

		if (isShow)
		{
			GameController.instance.activeDialog = dialog;
		}
		else
		{
			GameController.instance.activeDialog = null;
		}

		dialog.Show(isShow);
	}

	/// <summary>
	/// Static so it can be called without a dialog instance, as PlayPanel's reset does. Removes
	/// every SerializableObject, clears the hinge manager's external connections and fires the
	/// counter-restore event.
	/// </summary>
	public static void ClearSolution()
    {
        SerializableObject[] objects = FindObjectsOfType<SerializableObject>();
        foreach (SerializableObject obj in objects)
        {
            Destroy(obj.gameObject);
        }

		BackgroundPanel.instance.GetComponent<HingeManager>().ExtConnections.Clear();
		EventManager.SetEvent (BuildCounter.eOnRestoreCounter, null);
    }

    IEnumerator coReadSolution()
    {
        ClearSolution();

        // Destroy is deferred to the end of the frame, so waiting one frame ensures the old
        // objects are gone before the slot loads.
        yield return 0;

        SolutionStorage.instance.LoadSlot(SlotsCommon.SlotToLevel(curSlot));

        GetComponent<Dialog>().Show(false);

        if (curSlot < 10)
        {
            ADSManager.instance.ShowInterstitial();
        }
    }

	public void OnDialogRead()
	{
		StartCoroutine(coReadSolution());
	}

	IEnumerator coWrite()
	{
		message.SetActive(true);

		// The yield lets message render before the save work starts.
		yield return 0;

		SolutionStorage.instance.SaveLevel(SlotsCommon.SlotToLevel(curSlot));

		TextureStore.WriteTextureToPlayerPrefsPNG(SlotsCommon.Slot2FileName(curSlot), ScreenshotController.GetTexture());

		// With DontRequireReceiver, this calls UpdateView on any component of BuildPanelSave's
		// object or its children and does nothing where none has it.
		BuildPanelSave.instance.BroadcastMessage("UpdateView", SendMessageOptions.DontRequireReceiver);

		message.SetActive(false);

		yield return 0;

		nextSolutionImage.gameObject.GetComponent<RectTransform>().DOAnchorPosX(showPosition, 0.3f);

		yield return new WaitForSeconds (1.0f);

		GetComponent<Dialog>().Show(false);

		if (curSlot < 10) {
			ADSManager.instance.ShowInterstitial ();
		}
	}

	public void OnDialogWrite()
	{
		StartCoroutine(coWrite());
	}

	IEnumerator coSend()
	{
		GetComponent<Dialog>().Show(false);

		yield return new WaitForSeconds(0.5f);

		SendDialog.instance.GetComponent<Dialog>().Show(true);

		yield return 0;
	}

	public void OnDialogSend()
	{
		StartCoroutine(coSend());
	}

	public void OnDialogClose()
	{
		GetComponent<Dialog>().Show(false);
	}


}
