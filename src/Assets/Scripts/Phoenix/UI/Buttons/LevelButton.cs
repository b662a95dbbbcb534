/*
 * Opens a level from a pack menu unless that level is closed. Without a current pack, the button's
 * number is converted to a global level and checked in player data; with a pack, the pack checks
 * access and supplies the global level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
	public int level;

	void OnClick()
	{
		LevelsPackManager pack = GameManager.curLevelsPack;
		if (pack == null)
		{
			if (PlayerData.levelsData[GameManager.PackLevelToLevel(level)].access == LevelAccessType.close)
				return;
			GameManager.curLevel = GameManager.PackLevelToLevel(level);
		}
		else
		{
			if (pack.GetLevelAccess(level) == LevelAccessType.close)
				return;
			pack.curLocalLevel = level;
			GameManager.curLevel = pack.curGlobalLevel;
		}

		SoundManager.Button();
		SceneManager.LoadScene("PlayScene");
	}

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
	}
}
