using UnityEngine;
using UnityEngine.UI;

namespace Host
{
  // The level sheets of pack 1: five sheets of twelve levels in a scroll view, page dots below.
  public static class LevelsPack1Scene
  {
    const int sheets = 5;

    public static void Build()
    {
      if (GameManager.curPack == 0)
        GameManager.curPack = 1;
      MainSceneScene.AddSoundManager();

      var scroll = new GameObject("ScrollMenu", typeof(RectTransform));
      ScrollMenu menu = scroll.AddComponent<ScrollMenu>();
      menu.menuContainer = new GameObject("Sheets", typeof(RectTransform));
      menu.menuContainer.transform.SetParent(scroll.transform, false);
      for (int i = 0; i < sheets; i++)
        new GameObject("Sheet" + (i + 1), typeof(RectTransform)).transform.SetParent(menu.menuContainer.transform, false);

      menu.buttonLeft = MainSceneScene.MakeButton("LeftButton", menu.OnButtonLeft).GetComponent<Button>();
      menu.buttonRight = MainSceneScene.MakeButton("RightButton", menu.OnButtonRight).GetComponent<Button>();

      menu.mpoints = new GameObject("MenuPoints").AddComponent<MenuPoints>();
      menu.mpoints.points = new Image[sheets];
      for (int i = 0; i < sheets; i++)
      {
        menu.mpoints.points[i] = new GameObject("Point" + (i + 1)).AddComponent<Image>();
        menu.mpoints.points[i].transform.SetParent(menu.mpoints.transform, false);
      }
    }
  }
}
