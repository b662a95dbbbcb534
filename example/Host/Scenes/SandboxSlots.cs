/*
 * Adds the sandbox's solution tools to a scene that is already built. These are a solution
 * storage, undo and redo managers with root-level buttons, and reset, exit and file buttons wired
 * to the PlayPanel. It also adds a read/write slot dialog, a save panel of ten slot views, delete
 * and premium dialogs, and screenshot components on the main camera. Each dialog is assembled
 * fully before it is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
  // Solutions in the sandbox: slots, undo and redo, reset, exit, file, screenshots.
  public static class SandboxSlots
  {
    public const int slots = 10;

    /// <summary>
    /// Looks up PlayPanel and Camera.main, so the sandbox scene must be built first; without a
    /// PlayPanel the first use of play throws.
    /// </summary>
    public static void Add()
    {
      new GameObject("SolutionStorage").AddComponent<SolutionStorage>();

      var undo = new GameObject("UndoneManager");
      // The object stays inactive while its buttons are assigned, so the manager's Awake and
      // OnEnable run only after both references are set.
      undo.SetActive(false);
      UndoneManager undone = undo.AddComponent<UndoneManager>();
      undone.undoneButton = Make("UndoButton", null, null, typeof(Button)).GetComponent<Button>();
      undone.redoneButton = Make("RedoButton", null, null, typeof(Button)).GetComponent<Button>();
      undo.SetActive(true);

      PlayPanel play = Object.FindObjectOfType<PlayPanel>();
      Make("ResetButton", play, play.OnReset);
      Make("ExitButton", play, play.OnExitButton);
      play.saveButton = Make("FileButton", play, play.OnFile);
      play.saveButton.SetActive(false);

      var rw = new GameObject("RWSlotDialog", typeof(Dialog)).AddComponent<RWSlotDialog>();
      Transform panel = Make("SlotPanel", rw, null).transform;
      rw.dialogName = Make("SlotDialogName", panel, null, typeof(Text)).GetComponent<Text>();
      rw.solutionImage = Make("SolutionImage", panel, null, typeof(Image)).GetComponent<Image>();
      rw.nextSolutionImage = Make("NextSolutionImage", panel, null, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
      rw.message = Make("WriteMessage", null, null, typeof(Text));
      rw.message.SetActive(false);
      Make("ReadSlotButton", panel, rw.OnDialogRead);
      Make("WriteSlotButton", panel, rw.OnDialogWrite);
      Make("CloseSlotButton", panel, rw.OnDialogClose);
      // Hidden only after its panel, texts and buttons exist.
      rw.GetComponent<Dialog>().Show(false);

      var save = new GameObject("BuildPanelSave").AddComponent<BuildPanelSave>();
      // The same Image serves as the dialog's next-solution picture and the save panel's
      // new-solution picture.
      save.newSolutionPicture = rw.nextSolutionImage;
      for (int i = 0; i < slots; i++)
      {
        // A copy per iteration; capturing i itself would make every slot's click pass its final
        // value, 10.
        int slot = i;
        SlotView view = Make("Slot" + i, save, () => save.OnSlot(slot)).AddComponent<SlotView>();
        view.slotNumber = i;
        view.frame = Make("Frame" + i, view, null);
        view.screen = Make("Screen" + i, view, null, typeof(Image));
        view.imageLock = Make("Lock" + i, view, null);
        view.textEmpty = Make("Empty" + i, view, null, typeof(Text));
        view.textEmpty.GetComponent<Text>().text = "Empty";
        // Slots start out showing only the Empty label.
        view.frame.SetActive(false);
        view.screen.SetActive(false);
        view.imageLock.SetActive(false);
      }

      var warning = new GameObject("WarningDelete", typeof(Dialog)).AddComponent<WarningDelete>();
      Make("DeleteYes", warning, warning.OnYes);
      Make("DeleteNo", warning, warning.OnNo);
      warning.GetComponent<Dialog>().Show(false);

      var buy = new GameObject("BuyPremiumDialog", typeof(Dialog)).AddComponent<BuyPremiumDialog>();
      Make("BuyPremiumBuy", buy, buy.OnBuy);
      Make("BuyPremiumExit", buy, buy.OnExit);
      buy.GetComponent<Dialog>().Show(false);

      GameObject cam = Camera.main.gameObject;
      cam.AddComponent<ScreenshotController>();
      cam.AddComponent<Screenshoot>();
    }

    // a child of parent (none: at the root); with an action it is a button
    static GameObject Make(string name, Component parent, UnityAction action, params Type[] types)
    {
      var go = new GameObject(name, types);
      if (parent != null)
        go.transform.SetParent(parent.transform);
      // Any Button listed in types gets no listener; a non-null action adds a Button here and
      // subscribes it.
      if (action != null)
        go.AddComponent<Button>().onClick.AddListener(action);
      return go;
    }
  }
}
