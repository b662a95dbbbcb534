/*
 * Runs the idle selected phase of a bolt that is not attached. It shows the selection frame with
 * the error look and enlarges the hit radius. While this state lasts it listens for the
 * trash-button click, which destroys the bolt and reports whether a motor or a bolt was removed. A
 * press on an object switches to the move state.
 */
using UnityEngine;
using System;
public class BoltSelectedState : FigureState
{
	private BoltController bc;
	private Vector2 lastInputPosition;
	
	public BoltSelectedState()
	{}

	private void SetSelectedView()
	{
		bc.GetComponent<Highlight>().DoHighlight(false);
		bc.select.SetActive(true);
		bc.GetComponent<Highlight>().errorState = true;
		ZOrder.instance.UpInZOrder(bc.gameObject);
	}

	private void OnTrashClick(System.Object arg)
	{
		GameObject.Destroy(bc.gameObject);
		if(bc.isMotor) EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.motor);
		else EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.bolt);
	}
	
	//====================================================
	// PUBLIC METHODS BOLT STATE
	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		
		bc = fsm.GetComponent<BoltController>();
		SetSelectedView();
		bc.cCollider.radius = 3;

		lastInputPosition = InputSystem.instance.curPosition;
		EventManager.Subscribe(BuildPanel.eOnTrashClick, OnTrashClick);
	}
	public override void Stop()
	{
		EventManager.Unsubscribe(BuildPanel.eOnTrashClick, OnTrashClick);
	}

	public override void Update()
	{}

	public override void OnInputDown(GameObject go)
	{
		if(go != null) {	
			bc.sm.NewState(new BoltMoveState());
		}
	}
	public override void OnInputUp()
	{}
	public override void OnInputMove(Vector2 position)
	{}	
}
