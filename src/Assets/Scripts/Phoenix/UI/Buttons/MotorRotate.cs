/*
 * A horizontal drag control. While touched, it follows the pointer's x movement each frame within
 * maxShift of its start position. It maps that offset to -1..1, cubes it and broadcasts the result
 * as eMotorRotate. Releasing slides it back and sends 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MotorRotate : Singleton<MotorRotate>
{
	public static string eMotorRotate = "eMotorRotate"; 

	public Image touchView;
	private float startPosX;
	public float maxShift = 1f;
	public float posX;
	public bool inTouch = false;

	private RectTransform rectTransform;
	public float oldValue = -2;

	private void SendValue(float value)
	{
		// The event and motor sound fire only when the value changes. oldValue starts at -2,
		// outside the -1..1 output range, so the first value always goes out.
		if (oldValue != value)
		{
			EventManager.SetEvent (eMotorRotate, value);

			if (PlayPanel.instance.IsAnyMotorEnable ())
			{
				SoundManager.MotorRun (Mathf.Abs (value));
			}
		}

		oldValue = value;
	}

	void Start ()  
	{
		rectTransform = GetComponent<RectTransform>();
		startPosX = rectTransform.localPosition.x;
	}

	/// <summary>
	/// Cubing keeps the sign and damps small offsets: half of maxShift gives 0.5³ = 0.125.
	/// </summary>
	private float ExpDependens(float input)
	{
		return Mathf.Pow(input, 3);
	}

	void Update () 
	{
		if (inTouch) 
		{
			var d = Input.mousePosition.x - posX;
			posX = Input.mousePosition.x;

			var newPos = Mathf.Clamp(rectTransform.localPosition.x + d, startPosX - maxShift, startPosX + maxShift);
			SendValue (ExpDependens((newPos - startPosX) / maxShift));

			rectTransform.localPosition = new Vector3(newPos, rectTransform.localPosition.y, rectTransform.localPosition.z);
		}
	}

	public void OnDown()
	{
		touchView.DOFade(1f, 1f);
		posX = Input.mousePosition.x;
		inTouch = true;
	}

	public void OnUp()
	{
		touchView.DOFade(0f, 1f);
		inTouch = false;
		rectTransform.DOLocalMoveX(startPosX, 0.3f);
		SendValue (0);
	}
}
