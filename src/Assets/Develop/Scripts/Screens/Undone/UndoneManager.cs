/*
 * Connects the undo and redo buttons to a static Undone history of solution strings. Step takes a
 * snapshot of the current solution after each change. Undo and redo clear the board, rebuild it
 * from the stored string, then refresh the button states.
 */
using UnityEngine;
using UnityEngine.UI;
public class UndoneManager : Singleton<UndoneManager>{
    public Button undoneButton;
    public Button redoneButton;

    /// <summary>
    /// Static, so the history outlives this instance; Awake creates it only once, using that
    /// instance's maxLength.
    /// </summary>
    public static Undone<string> undone;

    public int maxLength = 16;
    public static void Step() {
        // Records nothing unless both SolutionStorage and this manager exist.
        if(SolutionStorage.instance != null)
            if (UndoneManager.instance != null){
                undone.Save(SolutionStorage.instance.Solution2String());
                UndoneManager.instance.UpdateView();
            }
    }

    public static void Reset() {
        if (UndoneManager.instance != null) {
            undone.Reset();
            UndoneManager.instance.UpdateView();
        }
    }

    void UpdateSolution(string data) {
        SolutionStorage.instance.ClearSolution();
        EventManager.SetEvent(BuildCounter.eOnRestoreCounter, null);
        // A null snapshot leaves the board empty after ClearSolution.
        if (data != null)SolutionStorage.instance.String2Solution(data, false, Layers.SandboxLayer);
    }


    void Awake () {
        if (undone == null) undone = new Undone<string>(maxLength);
        undoneButton.onClick.AddListener(OnUndone);
        redoneButton.onClick.AddListener(OnRedone);
        UpdateView();
    }

	void OnUndone () {
        if (undone.haveBack){
            BaloonMessage.Show(LocalizationText.GetText("Undone"));
            EventManager.SetEvent(FigureCommon.eResetSelection, null);
            UpdateSolution(undone.BackStep());
            UpdateView();
        }
	}

    void OnRedone() {
        if (undone.haveForvard) {
            BaloonMessage.Show(LocalizationText.GetText("Redone"));
            EventManager.SetEvent(FigureCommon.eResetSelection, null);
            UpdateSolution(undone.ForvardStep());
            UpdateView();
        }
    }

    void UpdateView() {
        undoneButton.interactable = undone.haveBack;
        redoneButton.interactable = undone.haveForvard;
    }
}
