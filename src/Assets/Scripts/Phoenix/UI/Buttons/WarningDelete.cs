/*
 * Confirmation dialog that stores an action on show and runs it after hiding when the player
 * confirms.
 */
using System;
using UnityEngine;

public class WarningDelete : Singleton<WarningDelete>
{
	private Action onYes;

	public void OnShow(Action onYes)
	{
		this.onYes = onYes;
		GetComponent<Dialog>().Show(true);
	}

	public void OnYes()
	{
		GetComponent<Dialog>().Show(false);
		onYes();
	}

	public void OnNo()
	{
		GetComponent<Dialog>().Show(false);
	}
}
