/*
 * Shows one sandbox save slot: a lock image when the slot is locked, and otherwise the saved
 * screenshot or an empty label. The view is rebuilt on start and on every billing data update.
 */
using UnityEngine;
using UnityEngine.UI;
public class SlotView : MonoBehaviour {
	public int slotNumber;
    public GameObject frame;
    public GameObject screen;
    public GameObject imageLock;
    private Image image;
    public GameObject textEmpty;

    /// <summary>
    /// Asked from BuildPanelSave on every read, so it reflects that object's current state.
    /// </summary>
    private bool isLock {
        get { return BuildPanelSave.instance.IsLock(slotNumber); }
    }

    private void OnBillingUpdate(object arg) {
        UpdateView();
    }

	// Use this for initialization
	void Start () {
        image = screen.GetComponent<Image>();
        EventManager.Subscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
        UpdateView();
	}

    void OnDestroy() {
        EventManager.Unsubscribe(InAppBilling.eBillingDataUpdate, OnBillingUpdate);
    }

    public void UpdateView() {
        // A slot without a lock image is never treated as locked. It only tries to load the
        // screenshot, and if none exists it leaves the other objects as they are.
        if (imageLock == null) {
            if (Screenshoot.instance.LoadScreenshot(image, SlotsCommon.Slot2FileName(slotNumber))){
                textEmpty.SetActive(false);
                frame.SetActive(true);
                screen.SetActive(true);
            }
            return;
        }

        if (isLock) {
            textEmpty.SetActive(false);
            imageLock.SetActive(true);
        } else {
            imageLock.SetActive(false);
            textEmpty.SetActive(true);
            if (Screenshoot.instance.LoadScreenshot(image, SlotsCommon.Slot2FileName(slotNumber))){
                textEmpty.SetActive(false);
                frame.SetActive(true);
                screen.SetActive(true);
            }
        }
    }
}
