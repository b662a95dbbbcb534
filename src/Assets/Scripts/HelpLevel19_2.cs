/*
 * Hint that animates a drag from the motor button, started only while the motor build counter is
 * above zero. After a second it stores the offset from normalPosition to the button and enables
 * the animator. OnStartAnim applies that offset, and OnStartDrag tweens the hint back to its start
 * over 0.7 s. The first click, touch or key press destroys it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HelpLevel19_2 : MonoBehaviour
{
	public GameObject target = null;
	public Animator anim;
	public Vector3 normalPosition;
	public Vector3 shiftPosition;
	public Vector3 startPosition;

	IEnumerator coHelpProc()
	{
		if(target != null)
		{
			yield return new WaitForSeconds(1.0f);
			
			// The hint follows the button's displacement from normalPosition; a button at
			// normalPosition gives no shift.
			shiftPosition = normalPosition - target.transform.position;
			
			anim.enabled = true;
		}
	}

	public void OnStartAnim()
	{
		transform.position -= shiftPosition;
	}

	public void OnStartDrag()
	{
		transform.DOMove(startPosition, 0.7f);
	}

	void Start ()
	{
		target = MotorButton.instance.gameObject;

		startPosition = transform.position;

		if(MotorDisable.instance.GetComponent<BuildCounter>().curCount > 0)
		{
			StartCoroutine(coHelpProc());
		}
	}
	
	void Update ()
	{		
		// Checked every frame, so the hint disappears on the first input of any kind.
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 || Input.anyKey)
		{
			StopAllCoroutines();
			Destroy(gameObject);
		}
	}
}
