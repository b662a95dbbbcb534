/*
 * Runs a looping hint for a motor level. Each time build mode ends, it waits one second and moves
 * the hint relative to the motor control pin. It then plays the animation while the switch is on,
 * fading the finger out when the switch turns off or the motor is touched, and waits for the next
 * play session.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HelpLevel19_4 : MonoBehaviour 
{
    public GameObject target;
	public Animator anim;
	public Vector3 normalPosition;
	public Vector3 shiftPosition;
	public SpriteRenderer finger;

	IEnumerator coHelpProc()
	{
		while (true) {
			while (GameManager.isBuildMode)
				yield return 0;			

			yield return new WaitForSeconds(1f);

			if (MotorSwitch1.instance != null) {
                target = MotorControlPin.instance.gameObject;
                // The previous offset is undone before a new one is computed, so repeated play
                // sessions don't accumulate shifts.
                transform.position += shiftPosition;
                shiftPosition = normalPosition - target.transform.position;
                transform.position -= shiftPosition;

				MotorSwitch ms = MotorSwitch1.instance.GetComponent<MotorSwitch>();

				while (!GameManager.isBuildMode) {
					if (ms.state && !anim.enabled) {
						anim.enabled = true;
					} else if (!ms.state && anim.enabled) {
						anim.enabled = false;
						finger.DOFade(0, 0.1f);
					}

					yield return 0;

					if (MotorRotate.instance.inTouch) {
						anim.enabled = false;

						yield return 0;
						finger.DOFade(0, 0.1f);

						while (!GameManager.isBuildMode)
							yield return 0;
					}
				}
			}

			anim.enabled = false;
		}
	}

	// Use this for initialization
	void Start()
    {
		StartCoroutine(coHelpProc());
	}

	void OnDisable()
	{
		
	}

	
}
