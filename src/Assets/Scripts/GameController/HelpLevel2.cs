/*
 * One second after start, shows a hint placed by its offset from the rectangle button, and
 * destroys itself on the first click, touch or key press. OnStartAnim applies that offset, and
 * OnStartDrag tweens the hint to the origin over 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;


public class HelpLevel2 : MonoBehaviour 
{
	public Animator anim;
	public Vector3 normalPosition;
	public Vector3 shiftPosition;

	IEnumerator coHelpProc()
	{
		if (RectButton.instance  != null) {

			yield return new WaitForSeconds(1f);

			shiftPosition = normalPosition - RectButton.instance.transform.position;
			anim.enabled = true;
		}
	}

	public void OnStartAnim()
	{
		transform.position -= shiftPosition;
	}

	public void OnStartDrag()
	{
		transform.DOMove(new Vector3(0, 0, 0), 0.3f, false);
	}
		

	// Use this for initialization
	void Start()
	{
		StartCoroutine(coHelpProc());
	}

	void Update()
	{
		if (Input.GetMouseButtonDown (0) || Input.touchCount > 0 || Input.anyKey) {
			StopAllCoroutines ();
			Destroy (gameObject);
		}
	}

}
