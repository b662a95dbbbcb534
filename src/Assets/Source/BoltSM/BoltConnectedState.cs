/*
 * Runs the connected phase of a bolt's figure state machine. Start caches the BoltController,
 * switches to the connected look and shrinks the hit collider. For motor bolts only, Start also
 * subscribes to motor-switch and play/stop events, and Stop releases them. While connected, a
 * press in build mode detaches the bolt and hands it to the move state, unless its source part
 * belongs to a complex figure. A press outside build mode toggles the motor switch shared through
 * PlayPanel, and release or drag input is ignored.
 */
using UnityEngine;
using System;
public class BoltConnectedState : FigureState
{
	private BoltController bc;
	private Vector2 lastInputPosition;

	public BoltConnectedState()
	{}

	private void SetPositionZ(GameObject go, float position)
	{
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, position);
	}
	private void SetConnectedView()
	{
		bc.GetComponent<Highlight>().DoHighlight(false);
		bc.GetComponent<Highlight>().errorState = false;
		bc.select.SetActive(false);
		ViewByModeAndSwitch();
		// Sets a small negative local z relative to the part the bolt is parented to while
		// connected.
		SetPositionZ(bc.gameObject, -0.001f);
	}
	/// <summary>
	/// Only motor bolts have an active indicator. In build mode it is hidden, and otherwise it
	/// mirrors the PlayPanel switch at index motorID.
	/// </summary>
	private void ViewByModeAndSwitch()
	{
		if(bc.isMotor)
		{
			if(GameManager.isBuildMode)
				bc.active.SetActive(false);
			else
				bc.active.SetActive(PlayPanel.instance.motorsSwitch[bc.motorID].state);
		}
	}
	private void Disconnection()
	{
		bc.Disconnect();
	}
	private void ChangeActivation()
	{
		// Flips the shared switch state itself, so other listeners read the new value from
		// PlayPanel.
		bool motorState = !PlayPanel.instance.motorsSwitch[bc.motorID].state;
		PlayPanel.instance.motorsSwitch[bc.motorID].state = motorState;
		ViewByModeAndSwitch();
	}
	private void OnMotorSwitch(System.Object arg)
	{
		ViewByModeAndSwitch();
	}
	private void OnChangePlayMode(System.Object arg)
	{
		ViewByModeAndSwitch();
	}

	/// <summary>
	/// Scans every ComplexController in the scene and returns the first whose HaveObject accepts
	/// the object, or null when none does.
	/// </summary>
	private ComplexController FindComplexFigure(GameObject go)
	{
		ComplexController[] allComplexControllers = GameObject.FindObjectsOfType<ComplexController>();
		if(allComplexControllers != null)
		{
			if(allComplexControllers.Length > 0)
			{
				foreach(ComplexController cc in allComplexControllers)
				{
					if(cc.HaveObject(go))
						return cc;
				}
			}
		}
		return null;
	}
	
	//public override methods
	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		
		bc = fsm.GetComponent<BoltController>();
		SetConnectedView();
		// Connected bolts use a 0.5 hit radius, while the move and selected states use 3.
		bc.cCollider.radius = 0.5f;
		
		lastInputPosition = InputSystem.instance.curPosition;
		
		if(bc.isMotor)
		{
			EventManager.Subscribe(MotorSwitch.eMotorSwitch, OnMotorSwitch);
			EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnChangePlayMode);
			EventManager.Subscribe(StartPlayButton.eOnStopButton, OnChangePlayMode);
		}
	}
	public override void Stop()
	{
		if(bc.isMotor)
		{
			EventManager.Unsubscribe(MotorSwitch.eMotorSwitch, OnMotorSwitch);
			EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnChangePlayMode);
			EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnChangePlayMode);
		}
	}
	public override void Update()
	{}
	public override void OnInputDown(GameObject go)
	{
		if(go != null)
		{
			if(GameManager.isBuildMode)
			{
				// A bolt whose source part belongs to a complex figure stays attached, so
				// build-mode presses on it do nothing.
				ComplexController cc = FindComplexFigure(bc.connectedFrom);
				if(cc == null)
				{
					Disconnection();
					bc.sm.NewState(new BoltMoveState());
				}
			}
			else if(bc.isMotor)
			{
				ChangeActivation();
			}
		}
	}
	public override void OnInputUp()
	{}
	public override void OnInputMove(Vector2 position)
	{}
}
