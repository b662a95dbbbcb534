/*
 * Toggle button for a numbered motor: each click flips its state, shows or hides the on view and
 * broadcasts itself with the switch event.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MotorSwitch : MonoBehaviour
{
	public static string eMotorSwitch = "eMotorSwitch";

	public int id;
	public GameObject onView;

	private bool _state;

	public bool state
	{
		get { return _state; }
		set
		{
			_state = value;
			onView.SetActive(value);
		}
	}

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
	}

	public void OnClick()
	{
		state = !state;
		EventManager.SetEvent(eMotorSwitch, this);
	}
}
