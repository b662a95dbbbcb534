/*
 * Controls access to the build panel's save slots and opens the slot dialog. IsLock decides
 * whether a slot needs premium, and OnSlot either shows the buy dialog or runs coOnShow, which
 * clears selections, takes a screenshot into newSolutionPicture and then opens RWSlotDialog for
 * that slot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuildPanelSave: Singleton<BuildPanelSave>
{
	public Image newSolutionPicture;

	bool HavePreviousData()
	{
		for(int slot = 1; slot < 5; slot ++)
		{
			if (PlayerData.GetLevelSolution(SlotsCommon.SlotToLevel(slot)) != string.Empty)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Premium unlocks every slot. Without premium, slots below 5 open once any of slots 1–4 holds
	/// a solution; before that, only slot 0 or lower is open. For example, slot 3 with no saved
	/// data is locked.
	/// </summary>
	public bool IsLock(int slot)
	{
		if (PlayerData.isPremium())
			return false;

		if (HavePreviousData())
		{
			if (slot < 5)
				return false;

			return true;
		}

		if (slot > 0)
			return true;

		return false;
	}

    IEnumerator coOnShow(int slotNumber)
    {
		EventManager.SetEvent (PlayObject.eResetSelections, null);
		EventManager.SetEvent (FigureCommon.eResetSelection, null);

        // Waiting one frame lets the reset-selection events take effect before the screenshot is
        // taken.
        yield return 0;

        ScreenshotController.TakePicture(480, newSolutionPicture, null);

		yield return new WaitForSeconds (0.3f);

        RWSlotDialog.instance.Show(true, slotNumber);
    }

    public void OnSlot(int slotNumber)
    {
		if (IsLock(slotNumber))
		{
			BuyPremiumDialog.instance.OnShow();
			return;
		}

        StartCoroutine(coOnShow(slotNumber));
    }
}
