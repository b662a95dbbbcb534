/*
 * Builds the community levels scene. It first makes sure the community levels are stored, then
 * adds a camera, the page controller with three pages of icons, the scroll bar and the title
 * panel, and last the sort panel with its views and buttons.
 */
using UnityEngine;
using UnityEngine.UI;

using static Host.Prefabs;

namespace Host
{
  // Community levels: the world is 10 units high; three pages of 15 icons slide along x
  // (Page0, Page1, Page2: the one at x 0 is shown), the scroll bar lies along the bottom.
  // An icon's texts are named by its path, so that `show` tells what `click` takes.
  public static class CommunityLevelsPackSceneScene
  {
    public static void Build()
    {
      // Download returns at once when levels are already stored, so building the scene again does
      // not rewrite them.
      CommunityServer.Download();
      var cam = new GameObject("Main Camera") { tag = "MainCamera" };
      cam.transform.position = new Vector3(0, 0, -10);
      cam.AddComponent<Camera>().orthographicSize = 5;
      MainSceneScene.AddSoundManager();

      var root = new GameObject("CommunityLevelsPageController", typeof(RectTransform));
      root.SetActive(false);
      var pages = root.AddComponent<CommunityLevelsPageController>();
      pages.prevPosition = -20;
      pages.curPosition = 0;
      pages.nextPosition = 20;
      pages.next = UI("NextButton", root.transform, 8, 0.5f, 1.5f, 1.5f, typeof(Button)).GetComponent<Button>();
      pages.prev = UI("PrevButton", root.transform, -8, 0.5f, 1.5f, 1.5f, typeof(Button)).GetComponent<Button>();

      pages.pages = new GameObject[3];
      // Page p starts in slot x[p]: Page0 at -20, Page1 at 0, Page2 at 20.
      float[] x = { pages.prevPosition, pages.curPosition, pages.nextPosition };
      for (int p = 0; p < 3; p++)
      {
        pages.pages[p] = UI("Page" + p, root.transform, x[p], 0.5f, 15, 6.6f);
        for (int i = 0; i < 15; i++)
        {
          // Icons form a 5 by 3 grid: the column i % 5 gives x -6, -3, 0, 3, 6, and the row i / 5
          // gives y 2.2, 0, -2.2, so Ico7 sits at (0, 0).
          GameObject go = UI("Ico" + i, pages.pages[p].transform, -6 + 3 * (i % 5), 2.2f - 2.2f * (i / 5), 2.8f, 2, typeof(Image), typeof(Button), typeof(CustomLevelIco));
          var ico = go.GetComponent<CustomLevelIco>();
          string path = "Page" + p + "/Ico" + i;
          // The title text takes the icon's path as its object name, and the other texts add " by"
          // or " done", so a name printed by show can be passed to click through GameObject.Find.
          ico.title = UI(path, go.transform, 0, 0.4f, 2.8f, 0.6f, typeof(Text)).GetComponent<Text>();
          ico.subtitle = UI(path + " by", go.transform, 0, -0.4f, 2.8f, 0.6f, typeof(Text)).GetComponent<Text>();
          ico.doneMark = UI(path + " done", go.transform, 1, 0.8f, 0.4f, 0.4f, typeof(Text));
          ico.doneMark.GetComponent<Text>().text = "yes";
          // The done mark already holds its text but starts hidden.
          ico.doneMark.SetActive(false);
        }
      }

      pages.scrollbar = UI("LevelsScrollBar", root.transform, 0, -4.2f, 12, 0.6f, typeof(Image), typeof(LevelsScrollBar));
      // The handle is a child of the bar, 1 unit wide against the bar's 12.
      pages.scrollbar.GetComponent<LevelsScrollBar>().handle = (RectTransform)UI("Handle", pages.scrollbar.transform, 0, 0, 1, 0.6f, typeof(Image)).transform;

      pages.titlePanel = UI("TitlePanel", root.transform, 0, 3.9f, 12, 0.6f, typeof(TitlePanel));
      var title = pages.titlePanel.GetComponent<TitlePanel>();
      title.authorNick = UI("AuthorNick", pages.titlePanel.transform, -3, 0, 6, 0.6f, typeof(Text)).GetComponent<Text>();
      title.levelsCount = UI("LevelsCount", pages.titlePanel.transform, 3, 0, 6, 0.6f, typeof(Text)).GetComponent<Text>();
      // The title panel starts hidden.
      pages.titlePanel.SetActive(false);
      root.SetActive(true);

      var sort = new GameObject("CustomLevelsSortTypePanel", typeof(RectTransform)).AddComponent<CustomLevelsSortTypePanel>();
      // There are four views but only three buttons, so the author view has no button of its own.
      sort.views = new CommunityLevelsView[]
      {
        new GameObject("CommunityLevelsLastFirst").AddComponent<CommunityLevelsLastFirst>(),
        new GameObject("CommunityLevelsByAuthor").AddComponent<CommunityLevelsByAuthor>(),
        new GameObject("CommunityLevelsMyLevels").AddComponent<CommunityLevelsMyLevels>(),
        new GameObject("CommunityLevelsAuthorLevels").AddComponent<CommunityLevelsAuthorLevels>(),
      };
      sort.buttons = new Button[3];
      string[] names = { "LastFirstButton", "ByAuthorButton", "MyLevelsButton" };
      for (int i = 0; i < 3; i++)
        sort.buttons[i] = UI(names[i], sort.transform, -4 + 4 * i, 4.6f, 3.6f, 0.7f, typeof(Image), typeof(Button)).GetComponent<Button>();
    }
  }
}
