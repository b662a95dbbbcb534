/*
 * Sets a progress bar image's fill amount, from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitPanel : MonoBehaviour
{
	public Image progressBar;

	public void FillAmount(float amount)
	{
		progressBar.fillAmount = amount;
	}
}
