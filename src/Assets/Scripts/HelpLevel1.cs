/*
 * Tutorial hint for the first level: after short delays it locks game input, moves itself next to
 * the start button and shows a finger until that button reports a click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HelpLevel1 : MonoBehaviour
{
	public Text helpMessage;
	public GameObject finger;

	IEnumerator coHelpProc()
	{
		// The flag is cleared first, so only a click made after the hint starts ends the wait.
		StartPlayButton.instance.onClick = false;

		yield return new WaitForSeconds(0.1f);

		GameManager.lockInput = true;

		yield return new WaitForSeconds(2.0f);
		
		transform.position = StartPlayButton.instance.transform.position + new Vector3(-3.5f, -1.5f, 0);
		
		finger.SetActive(true);
		
		while(!StartPlayButton.instance.onClick)
		{
			yield return 0;
		}
		
		finger.SetActive(false);
	}

	void Start () 
	{
		StartCoroutine(coHelpProc());
	}
}
