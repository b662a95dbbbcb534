/*
 * Opens a levels pack scene by number; packs below 4 must already be open, packs 4 and 5 set their
 * pack object from player data, and other numbers clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PackButton : MonoBehaviour
{
	public int pack;

	void OnClick()
	{
		if (pack < 4 && !LevelsPack.IsPackOpened(pack))
			return;

		SoundManager.Button();
		GameManager.curPack = pack;
		if (pack == 4)
			GameManager.curLevelsPack = PlayerData.OneChainPack;
		else if (pack == 5)
			GameManager.curLevelsPack = PlayerData.chapter5Pack;
		else
			GameManager.curLevelsPack = null;
		SceneManager.LoadScene("LevelsPack" + pack);
	}

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
	}
}
