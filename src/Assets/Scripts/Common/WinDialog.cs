/*
 * Sets the win dialog's next button and level caption according to whether a levels pack is active
 * and whether the level is custom.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : Singleton<WinDialog>
{
  public Dialog dialog;
  public Image screenshotImage;
  public Text levelText;
  public GameObject nextButton;

  public void UpdateView()
  {
    GameController gc = GameController.instance;
    bool custom = gc.customLevel || gc.customLevelMode;

    // Outside a pack, the global level number is shown as its pack-local number, and custom levels
    // get no caption and no next button. Inside a pack, the caption uses the pack's own local
    // number.
    if (GameManager.curLevelsPack == null)
    {
      nextButton.SetActive(!custom && GameManager.curLevel < GameManager.lastLevel);
      levelText.text = custom ? string.Empty : LocalizationText.GetText("Level") + " " + GameManager.LevelToPackLevel(GameManager.curLevel);
    }
    else
    {
      nextButton.SetActive(!custom && GameManager.curLevel < GameManager.curLevelsPack.lastLevel);
      levelText.text = LocalizationText.GetText("Level") + " " + GameManager.curLevelsPack.curLocalLevel;
    }
  }
}
