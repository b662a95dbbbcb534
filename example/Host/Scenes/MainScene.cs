/*
 * Builds the start menu: a sound manager, a transparent fader, StartScreenUI with its dialogs,
 * toggles and buttons, the shop dialog, and the menu's animated buttons. AddSoundManager,
 * MakeButton and MakeDialog are shared with the other scene builders.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
  public static class MainSceneScene
  {
    public static void Build()
    {
      AddSoundManager();
      // The fader starts fully transparent.
      new GameObject("Fader", typeof(Image), typeof(FadeScene)).GetComponent<Image>().color = new Color(0, 0, 0, 0);

      var ui = new GameObject("StartScreenUI").AddComponent<StartScreenUI>();
      ui.rateDialog = MakeDialog("RateDialog", MakeButton("RateOK", ui.OnRateButtonOK), MakeButton("RateExit", ui.OnRateButtonExit));
      ui.exitDialog = MakeDialog("ExitDialog", MakeButton("ExitOK", ui.OnExitDialogOK), MakeButton("ExitCancel", ui.OnExitDialogExit));
      ui.creditDialog = MakeDialog("CreditsDialog", MakeButton("CreditsExit", ui.OnCreditsButtonExit));
      // ShopDialog and Dialog share one object, so the close button hides the shop through
      // Dialog.Show.
      var shop = new GameObject("ShopDialog").AddComponent<ShopDialog>().gameObject.AddComponent<Dialog>();
      MakeButton("ShopClose", () => shop.Show(false)).transform.SetParent(shop.transform);
      shop.Show(false);

      ui.soundButton = new GameObject("SoundToggle").AddComponent<Toggle>();
      // The toggles' new value is ignored, and the handlers run on every change.
      ui.soundButton.onValueChanged.AddListener(on => ui.OnSound());
      ui.musicButton = new GameObject("MusicToggle").AddComponent<Toggle>();
      ui.musicButton.onValueChanged.AddListener(on => ui.OnMusic());
      ui.rateButton = MakeButton("RateButton", ui.OnRateButton);
      // The credits button is not kept in a field; its listener is all it needs.
      MakeButton("CreditsButton", ui.OnCreditsButton);
      ui.shopButton = MakeButton("ShopButton", ui.OnShopButton).GetComponent<Button>();
      ui.shopButton.gameObject.AddComponent<ShopButton>();

      new GameObject("PremiumIcon", typeof(PremiumIcon));
      var replay = new GameObject("ReplayButton", typeof(Button)).AddComponent<ReplayButton>();
      replay.GetComponent<Button>().onClick.AddListener(replay.OnButton);

      var play = new GameObject("PlayButton", typeof(Animator), typeof(PlayButton));
      play.GetComponent<Animator>().AddEvent("start", true, "StartGame");

      var sandbox = new GameObject("SandBoxButton", typeof(Animator)).AddComponent<SandBoxButton>();
      sandbox.anim = sandbox.GetComponent<Animator>();
      // The sandbox button's Animator starts off.
      sandbox.anim.enabled = false;

      var panel = new GameObject("PanelButtons", typeof(HingeJoint2D)).AddComponent<PanelButtons>();
      panel.joint = panel.GetComponent<HingeJoint2D>();
    }

    public static SoundManager AddSoundManager()
    {
      var sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
      // Reflection gives every public field of type AudioSource its own AudioSource on the
      // manager's object, so a new AudioSource field is filled without any change here.
      foreach (var field in typeof(SoundManager).GetFields())
        if (field.FieldType == typeof(AudioSource))
          field.SetValue(sounds, sounds.gameObject.AddComponent<AudioSource>());
      return sounds;
    }

    internal static GameObject MakeButton(string name, UnityAction action)
    {
      var go = new GameObject(name, typeof(Button));
      // Returns the GameObject rather than the Button, so callers can parent it or add components.
      go.GetComponent<Button>().onClick.AddListener(action);
      return go;
    }

    internal static Dialog MakeDialog(string name, params GameObject[] content)
    {
      var dialog = new GameObject(name).AddComponent<Dialog>();
      foreach (GameObject go in content)
        go.transform.SetParent(dialog.transform);
      dialog.Show(false);
      return dialog;
    }
  }
}
