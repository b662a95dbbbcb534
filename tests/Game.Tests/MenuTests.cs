/*
 * Tests the main menu and the sandbox mode menu: the music toggle and its PlayerPrefs key, Escape
 * handling of the exit and credits dialogs, the shop and rate dialogs, the scene buttons, the
 * premium lock and BoolPrefs. Dialogs are judged by IsOpen, which needs the dialog's root object
 * to stay active and looks at its first child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class MenuTests
{
  static void Escape()
  {
    // One frame after the key press lets the dialogs react.
    Engine.PressKey(KeyCode.Escape);
    Engine.Frame();
  }

  static bool IsOpen(string dialog) => GameObject.Find(dialog).transform.GetChild(0).gameObject.activeSelf;

  [Fact]
  public void MenuSettingsAndDialogs()
  {
    Load("MainScene");
    bool musik = PlayerData.isMusik.val;
    Click("MusicToggle");
    Assert.Equal(!musik, PlayerData.isMusik.val);
    // The initial value is read first, so the test holds either way. The flipped value is stored
    // as 1 when music turns on and 0 when it turns off.
    Assert.Equal(musik ? 0 : 1, PlayerPrefs.GetInt("isMusik"));
    Assert.Equal(!musik, SoundManager.instance.musik.isPlaying);
    Click("MusicToggle");
    Assert.Equal(musik, SoundManager.instance.musik.isPlaying);

    // Escape with nothing open shows the exit dialog, and a second Escape hides it. With credits
    // open, Escape closes credits without opening exit.
    Escape();
    Assert.True(IsOpen("ExitDialog"));
    Escape();
    Assert.False(IsOpen("ExitDialog"));

    Click("CreditsButton");
    Assert.True(IsOpen("CreditsDialog"));
    Escape();
    Assert.False(IsOpen("CreditsDialog"));
    Assert.False(IsOpen("ExitDialog"));

    Click("ShopButton");
    Assert.True(IsOpen("ShopDialog"));
    Click("ShopClose");
    Assert.False(IsOpen("ShopDialog"));

    Click("RateButton");
    Click("RateOK");
    Assert.False(IsOpen("RateDialog"));
    // Confirming the rating closes the dialog and opens the store's details URL, checked by its
    // prefix.
    Assert.StartsWith("market://details?id=", Application.lastOpenedURL);

    Escape();
    Click("ExitOK");
    Assert.True(Application.quitRequested);
  }

  [Fact]
  public void PlayAndSandboxButtonsLoadTheirScenes()
  {
    Load("MainScene");
    Assert.Null(GameObject.Find("PremiumIcon"));
    Click("PlayButton");
    Engine.Frame();
    Assert.Equal("PacksScene", SceneManager.GetActiveScene().name);

    Load("MainScene");
    // While the fade runs, the first SandBox click leaves MainScene active. A second click reaches
    // the sandbox mode UI.
    FadeScene.instance.Fade(true);
    Click("SandBoxButton");
    Engine.Run(1.2f);
    Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    Click("SandBoxButton");
    Engine.Run(1.2f);
    Assert.NotNull(GameObject.Find("EditorModeUI"));
  }

  [Fact]
  public void LevelEditorStaysLockedForUnpaidPlayer()
  {
    Load("SanboxModeScene");
    Assert.NotNull(GameObject.Find("LevelEditorFaider"));
    Click("LevelEditorButton");
    // An unpaid player gets the buy dialog. The buy click closes it but leaves isPremium false and
    // the editor still covered.
    Assert.True(IsOpen("BuyDialog"));
    Click("BuyButton");
    Assert.False(IsOpen("BuyDialog"));
    Assert.False(PlayerData.isPremium());
    Assert.NotNull(GameObject.Find("LevelEditorFaider"));
    Click("SandboxButton");
    Assert.Equal("SandboxScene", SceneManager.GetActiveScene().name);
  }

  [Fact]
  public void BoolPrefsStartTrueAndPersist()
  {
    Engine.Reset();
    EventManager.Clear();
    // With the key deleted, a new BoolPrefs starts true. Setting it raises the key's event with
    // false, and a fresh instance reads false back.
    PlayerPrefs.DeleteKey("MenuTestFlag");
    object raised = null;
    EventManager.Subscribe("eMenuTestFlag", arg => raised = arg);
    var flag = new BoolPrefs("MenuTestFlag");
    Assert.True(flag.val);
    flag.val = false;
    Assert.Equal(false, raised);
    Assert.False(new BoolPrefs("MenuTestFlag").val);
  }

  [Fact]
  public void PremiumNeedsOneLockOpen()
  {
    Load("SanboxModeScene");
    Assert.False(PlayerData.isPremium());
    try
    {
      PlayerData.isPremiumLock.val = false;
      Assert.True(PlayerData.isPremium());
      Click("LevelEditorButton");
      Assert.Equal("LevelEditorScene", SceneManager.GetActiveScene().name);
    }
    finally
    {
      // The lock is restored even when an assertion fails.
      PlayerData.isPremiumLock.val = true;
    }
  }
}
