/*
 * Tints a sprite to show selection or error, with the error color winning over the highlight color
 * and the highlight color over the unselected one, and keeps the sprite's alpha. It subscribes to
 * a reset event on Start and unsubscribes on destroy.
 */
using UnityEngine;

public class Highlight : MonoBehaviour
{
	public static string eResetHighlight = "eResetHighlight";

	public SpriteRenderer view;
	public Color unselectedColor = Color.white;
	public Color highlightColor = new Color(0.6f, 1f, 0.6f);
	public Color errorColor = new Color(1f, 0.4f, 0.4f);
	public string errorMessage = "Objects overlap!";

	private bool isHighlight;
	private bool _errorState;

	public bool errorState
	{
		get { return _errorState; }
		set
		{
			// The view is redrawn only on a real change.
			if (_errorState != value)
			{
				_errorState = value;
				UpdateView();
			}
		}
	}

	public void DoHighlight(bool isOn)
	{
		isHighlight = isOn;
		UpdateView();
	}

	void UpdateView()
	{
		// Uses a SpriteRenderer on this object when no view is assigned; with neither present
		// nothing changes.
		SpriteRenderer sr = view != null ? view : GetComponent<SpriteRenderer>();
		if (sr == null)
			return;

		Color cl = errorState ? errorColor : (isHighlight ? highlightColor : unselectedColor);
		cl.a = sr.color.a;
		sr.color = cl;
	}

	void OnResetHighlight(object arg)
	{
		DoHighlight(false);
	}

	void Start()
	{
		EventManager.Subscribe(eResetHighlight, OnResetHighlight);
	}

	void OnDestroy()
	{
		EventManager.Unsubscribe(eResetHighlight, OnResetHighlight);
	}
}
