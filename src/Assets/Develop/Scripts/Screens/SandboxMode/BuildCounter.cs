/*
 * Keeps how many objects of one build type may still be placed and enables its Button while that
 * count is nonzero. Start takes the count from GameManager. Build, destroy and restore events from
 * EventManager then move it, and OnDestroy ends the subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildCounter : MonoBehaviour
{
    public enum BuildObjectType { rectangle, circle, bolt, motor, pen }

    public static string eOnRestoreCounter = "eOnRestoreCounter";

    public BuildObjectType type;
    public int curCount;

    public int startCount;

    private void UpdateView()
    {
        // Only zero disables the button; negative counts stay enabled.
        GetComponent<Button>().interactable = curCount != 0;
    }

    private void OnNewBuild(object arg)
    {
        if ((BuildObjectType)arg == type && curCount > 0)
        {
            curCount--;
            UpdateView();
        }
    }

    private void OnDestroyBuild(object arg)
    {
        // Increments stop at startCount, and a negative count never rises, so -1 stays fixed.
        if ((BuildObjectType)arg == type && curCount >= 0 && curCount < startCount)
        {
            curCount++;
            UpdateView();
        }
    }

    private void OnRestore(object arg)
    {
        // Ignores arg, so every counter returns to its own start value.
        curCount = startCount;
        UpdateView();
    }

    void Start()
    {
        startCount = GameManager.instance.GetBuldObjectCount(type);
        curCount = startCount;
        UpdateView();

        EventManager.Subscribe(BuildPanel.eOnNewBuildClick, OnNewBuild);
        EventManager.Subscribe(ObjectBuilder.eOnDestroyBuldObject, OnDestroyBuild);
        EventManager.Subscribe(eOnRestoreCounter, OnRestore);
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(BuildPanel.eOnNewBuildClick, OnNewBuild);
        EventManager.Unsubscribe(ObjectBuilder.eOnDestroyBuldObject, OnDestroyBuild);
        EventManager.Unsubscribe(eOnRestoreCounter, OnRestore);
    }
}
