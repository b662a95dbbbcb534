/*
 * Registers five pack scenes whose builders make a horizontal scroll of level sheets, left and
 * right buttons, and one page point per sheet. Each scene's sheet count is fixed when it is
 * registered.
 */
using UnityEngine;
using UnityEngine.UI;

using static Host.Prefabs;

namespace Host
{
  // The level sheets of a pack (LevelsPack1..LevelsPack5): sheets of twelve level buttons in a scroll
  // view, page dots below. A button is named by its level's number in the pack.
  public static class LevelsPackScene
  {
    const int perSheet = 12;

    public static void Register()
    {
      for (int pack = 1; pack <= 5; pack++)
      {
        // Packs 1 to 3 have 60 levels and packs 4 and 5 have 24, which gives 5 and 2 sheets of 12.
        int levels = pack < 4 ? 60 : 24;
        // levels is a new local on each pass, so each lambda keeps its own count.
        Engine.RegisterScene("LevelsPack" + pack, () => Build(levels / perSheet));
      }
    }

    static void Build(int sheets)
    {
      MainSceneScene.AddSoundManager();

      var scroll = new GameObject("ScrollMenu", typeof(RectTransform));
      ScrollMenu menu = scroll.AddComponent<ScrollMenu>();
      menu.menuContainer = new GameObject("Sheets", typeof(RectTransform));
      menu.menuContainer.transform.SetParent(scroll.transform, false);
      for (int i = 0; i < sheets; i++)
      {
        // Sheets lie 20 units apart along x inside the container.
        GameObject sheet = UI("Sheet" + (i + 1), menu.menuContainer.transform, 20 * i, 0, 16, 9);
        for (int j = 0; j < perSheet; j++)
        {
          // Numbers run on across sheets, in 4 columns by 3 rows: the second sheet's sixth button
          // (i 1, j 5) is level 1*12+5+1 = 18.
          int level = i * perSheet + j + 1;
          UI("LevelButton" + level, sheet.transform, -6 + 4 * (j % 4), 3 - 3 * (j / 4), 2, 2, typeof(Image), typeof(Button), typeof(LevelButton))
            .GetComponent<LevelButton>().level = level;
        }
      }

      menu.buttonLeft = MainSceneScene.MakeButton("LeftButton", menu.OnButtonLeft).GetComponent<Button>();
      menu.buttonRight = MainSceneScene.MakeButton("RightButton", menu.OnButtonRight).GetComponent<Button>();

      menu.mpoints = new GameObject("MenuPoints").AddComponent<MenuPoints>();
      menu.mpoints.points = new Image[sheets];
      for (int i = 0; i < sheets; i++)
      {
        // Point names start from 1, like the sheet names.
        menu.mpoints.points[i] = new GameObject("Point" + (i + 1)).AddComponent<Image>();
        menu.mpoints.points[i].transform.SetParent(menu.mpoints.transform, false);
      }
    }
  }
}
