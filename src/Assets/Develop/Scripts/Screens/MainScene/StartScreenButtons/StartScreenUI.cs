/*
 * Drives the start screen. On Start it refreshes level access, copies the stored sound, music and
 * rating flags into the UI, and reads the billing state for the shop button a moment later. Button
 * handlers play a click sound, open or close dialogs and save the toggles. curDialog tracks the
 * single open dialog, so Escape closes it, or opens the exit dialog when none is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartScreenUI : Singleton<StartScreenUI>{
    public Dialog rateDialog;
    public Dialog exitDialog;
    public Dialog creditDialog;
    
    public Toggle soundButton;
    public Toggle musicButton;
    public GameObject rateButton;
    public Button shopButton;

    /// <summary>
    /// The dialog currently shown, or null. Every show and hide handler sets it, so Escape knows
    /// what to close.
    /// </summary>
    public Dialog curDialog;

    private void PostStart() {
        shopButton.interactable = InAppBilling.Instance.IsInitialized();
    }

    // Use this for initialization
    void Start() {
        PlayerData.UpdateLevelAccess();
        rateButton.SetActive(PlayerData.isNotRated.val);
        // The toggles are inverted: isOn means the sound is off, so a stored true becomes isOn
        // false, and OnSound and OnMusic store the negation back.
        soundButton.isOn = !PlayerData.isSound.val;
        musicButton.isOn = !PlayerData.isMusik.val;
        // The shop button's state is read only once, 0.1 s after Start, and is not refreshed later
        // by this class.
        Invoke("PostStart", 0.1f);
    }

    public void OnSandbox() {
        SceneManager.LoadScene("SandboxScene");
    }

    public void OnShopButton() {
        ShopDialog.instance.GetComponent<Dialog>().Show(true);
    }

    public void OnSound() {
        PlayerData.isSound.val = !soundButton.isOn;
        SoundManager.Button();
    }

    public void OnMusic() {
        PlayerData.isMusik.val = !musicButton.isOn;
        SoundManager.Button();
        SoundManager.instance.PlayMusik(PlayerData.isMusik.val);
    }

    public void OnShareButton() {
        SoundManager.Button();
    }

    public void OnRateButtonOK() {
        // Closes the rate dialog and clears curDialog before asking SocialShare for the review.
        OnRateButtonExit();
        SocialShare.instance.OnRevew();
    }

    public void OnRateButton() {
        SoundManager.Button();
        rateDialog.Show(true);
        curDialog = rateDialog;
    }

    public void OnCreditsButton() {
        SoundManager.Button();
        creditDialog.Show(true);
        curDialog = creditDialog;
    }

    public void OnRateButtonExit() {
        SoundManager.Button();
        rateDialog.Show(false);
        curDialog = null;
    }

    public void OnCreditsButtonExit() {
        SoundManager.Button();
        creditDialog.Show(false);
        curDialog = null;
    }

    public void OnExitDialog() {
        SoundManager.Button();
        if (curDialog != null) {
            curDialog.Show(false);
            curDialog = null;
        } else {
            exitDialog.Show(true);
            curDialog = exitDialog;
        }
    }

    public void OnExitDialogExit() {
        SoundManager.Button();
        exitDialog.Show(false);
        curDialog = null;
    }

    public void OnExitDialogOK() {
        SoundManager.Button();
        exitDialog.Show(false);
        curDialog = null;
        Application.Quit();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnExitDialog();
    }
}
