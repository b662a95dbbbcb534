/*
 * Loops for the life of the object. Each pass waits for build mode to end, plus one second, and
 * then, if the motor switch exists, moves the hint to an offset relative to that switch. Until
 * build mode returns, the animator runs while the switch is off; once it is on, the animator stops
 * and the finger fades out. The animation is then turned off and the cycle starts again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HelpLevel19_3 : MonoBehaviour
{
	public GameObject target = null;
	public Animator anim;
	public Vector3 normalPosition;
	public Vector3 shiftPosition;
	public SpriteRenderer finger;
	
	IEnumerator coHelpProc()
	{
		while(true)
		{
			while(GameManager.isBuildMode){yield return 0;}
			yield return new WaitForSeconds(1.0f);

			if(MotorSwitch1.instance != null)
			{
				target = MotorSwitch1.instance.gameObject;

				// The previous offset is undone before the new one is applied, so offsets do not
				// add up over cycles.
				transform.position += shiftPosition;
				shiftPosition = normalPosition - target.transform.position;
				transform.position -= shiftPosition;

				MotorSwitch ms = MotorSwitch1.instance.GetComponent<MotorSwitch>();

				while(!GameManager.isBuildMode)
				{
					// Checking anim.enabled makes each change happen once per switch transition,
					// not on every frame.
					if(ms.state == false && anim.enabled == false)
					{
						anim.enabled = true;	
					}
					else if(ms.state == true && anim.enabled == true)
					{
						anim.enabled = false;	
						finger.DOFade(0.0f, 0.1f);
					}

					yield return 0;
				}
			}

			anim.enabled = false;
		}
	}

	void Start ()
	{
		StartCoroutine(coHelpProc());
	}

	void OnDisable()
	{
	}
}
