/*
 * Figure state for a pen that is attached to a body. On entry it clears the highlight and the
 * error flag, hides the selection outline, sets the pen's local Z to -0.001 and shrinks the icon
 * collider to radius 0.5. Motion and release are ignored in this state.
 */
using UnityEngine;

public class PenConnectedState : FigureState {

	private PenController controller;

	private Vector2 lastInputPosition;

	void SetPositionZ(GameObject go, float position) {
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, position);
	}

	void SetConnectedView()
	{
		controller.GetComponent<Highlight>().DoHighlight(false);
		controller.GetComponent<Highlight>().errorState = false;
		controller.select.SetActive(false);
		SetPositionZ(controller.gameObject, -0.001f);
	}

	void Disconnection()
	{
		controller.Disconnect();
	}

	void OnMotorSwitch(object arg) {
	}
		

	void OnChangePlayMode(object arg) {

	}
		
	public override void Start(FigureSM fsm) {
		base.Start(fsm);
		controller = fsm.GetComponent<PenController>();
		SetConnectedView();
		controller.cCollider.radius = 0.5f;
		
		lastInputPosition = InputSystem.instance.curPosition;
	}

	public override void Stop() {
		
	}

	public override void Update() {
		
	}
	
	public override void OnInputDown(GameObject go) {
		// Only a press that hits an object while in build mode detaches the pen. The state machine
		// then moves to dragging; outside build mode the pen stays attached.
		if (go != null && GameManager.isBuildMode) {
			Disconnection();
			controller.sm.NewState (new PenMoveState());
		}
	}

	public override void OnInputUp() {
	}

	public override void OnInputMove(Vector2 position) {
	}
}
