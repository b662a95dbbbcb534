/*
 * Builds the packs screen: the sound manager, then five pack buttons in a row and a community
 * button below them, all under one new Packs object.
 */
using UnityEngine;
using UnityEngine.UI;

using static Host.Prefabs;

namespace Host
{
  // The packs screen: a button a pack (Pack1..Pack5) and the community levels.
  public static class PacksSceneScene
  {
    public static void Build()
    {
      MainSceneScene.AddSoundManager();
      var packs = new GameObject("Packs", typeof(RectTransform));
      // Pack n sits at x = -8 + 4(n - 1), so pack 1 is at -8 and pack 5 at 8, each three units
      // wide and four apart.
      for (int pack = 1; pack <= 5; pack++)
        UI("Pack" + pack, packs.transform, -8 + 4 * (pack - 1), 1, 3, 3, typeof(Image), typeof(Button), typeof(PackButton)).GetComponent<PackButton>().pack = pack;
      UI("CommunityButton", packs.transform, 0, -3, 6, 1.5f, typeof(Image), typeof(Button), typeof(CommunityButton));
    }
  }
}
