/*
 * On click, plays a click sound, clears the current levels pack and opens the community levels
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CommunityButton : MonoBehaviour
{
	void OnClick()
	{
		SoundManager.Button();
		GameManager.curLevelsPack = null;
		SceneManager.LoadScene("CommunityLevelsPackScene");
	}

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
	}
}
