/*
 * Runs one FigureState at a time, stopping the old before starting the new, and updates it each
 * frame.
 */
using UnityEngine;

public class FigureSM : MonoBehaviour
{
	public FigureState curState { get; private set; }

	public void NewState(FigureState state)
	{
		if (curState != null)
			curState.Stop();

		curState = state;
		curState.Start(this);
	}

	void Update()
	{
		if (curState != null)
			curState.Update();
	}
}
