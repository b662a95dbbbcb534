using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayButton : MonoBehaviour
{
	private Animator animator;

	// Use this for initialization
	void Start () {
		// The Animator must be on the same object.
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void StartGame()
	{
		GameManager.curLevelsPack = null;
		SceneManager.LoadScene ("PacksScene");
	}

	/// <summary>
	/// Plays the move.
	/// </summary>
	private void PlayMove()
	{
		SoundManager.MoveStartButton();
	}

	void OnMouseDown()
	{
		// Ignored while a scene fade is running. Otherwise it plays the sound and sets the
		// animator's start flag.
		if (FadeScene.instance.isFade) return;

		SoundManager.MoveStartButton();
		animator.SetBool("start", true);
	}
}
