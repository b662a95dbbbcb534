/*
 * Enables the motor button only while the hint figures call for more motors than are built. The
 * counter's start is the number of hint motors, and its current value is how many are left.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BuildCounter))]
public class MotorDisable : Singleton<MotorDisable>
{
	private int helpMotors;

	public void UpdateMotorsByHelp()
	{
		helpMotors = 0;
		foreach (HelpFigure hf in FindObjectsOfType<HelpFigure>())
		{
			if (hf.isMotor)
				helpMotors++;
		}
		ResetHelpMotors();
	}

	public void ResetHelpMotors()
	{
		int built = 0;
		foreach (BoltController bc in FindObjectsOfType<BoltController>())
		{
			if (bc.isMotor)
				built++;
		}

		BuildCounter counter = GetComponent<BuildCounter>();
		counter.startCount = helpMotors;
		// The result is clamped at zero: 2 hint motors with 3 built give 0, which disables the
		// button.
		counter.curCount = Mathf.Max(helpMotors - built, 0);
		GetComponent<Button>().interactable = counter.curCount != 0;
	}
}
