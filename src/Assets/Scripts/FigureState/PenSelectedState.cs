/*
 * Figure state for a pen that is selected but not attached. It shows the selection outline with
 * the error flag set, raises the pen in Z order and widens the collider. While this state is
 * active, a trash click destroys the pen and raises the destroy event; Stop removes that
 * subscription. Any press on an object starts a drag.
 */
using UnityEngine;

public class PenSelectedState : FigureState {

	private PenController controller;

	private Vector2 lastInputPosition;

	void SetSelectedView() {

		
		controller.GetComponent<Highlight>().DoHighlight(false);
		controller.select.SetActive (true);

		{
			controller.GetComponent<Highlight>().errorState = true;
		}
	
		ZOrder.instance.UpInZOrder (controller.gameObject);
	}

	void OnTrashClick(object arg) {

		GameObject.Destroy (controller.gameObject);
		EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject , BuildCounter.BuildObjectType.pen);
	}

	public override void Start(FigureSM fsm) {
		base.Start(fsm);
		controller = fsm.GetComponent<PenController>();
		SetSelectedView();
		controller.cCollider.radius = 3f;
		lastInputPosition = InputSystem.instance.curPosition;
		EventManager.Subscribe (BuildPanel.eOnTrashClick, OnTrashClick);
	}

	public override void Stop() {
		EventManager.Unsubscribe (BuildPanel.eOnTrashClick, OnTrashClick);
	}

	public override void Update() {
	}

	public override void OnInputDown(GameObject go) {
		if (go != null) {
			controller.sm.NewState (new PenMoveState());
		}
	}

	public override void OnInputUp() {
	}

	public override void OnInputMove(Vector2 position) {

	}
}
