/*
 * Figure state for dragging a pen. Start highlights and raises the pen, widens the collider,
 * raises the icon's sorting order and records the pointer position relative to the camera; Stop
 * restores the sorting order. Each move shifts the pen by the delta since the last relative
 * position and highlights any hinge-bearing object under the icon. On release the pen is either
 * destroyed over the trash button or connected, which ends in the connected or selected state.
 * Both outcomes record an undo step.
 */
using UnityEngine;

public class PenMoveState : FigureState {

	public PenController controller;
	private Vector2 lastInputPosition = Vector2.zero;
	int orderInLayer;

	void Move(Vector2 position) {
		controller.gameObject.transform.position += new Vector3(position.x, position.y, 0);
		// lastInputPosition is camera-relative, so the camera position is added back before asking
		// the trash button about the pointer. The returned flag is not used here.
		TrashButton.instance.OnTrashPosition (lastInputPosition + (Vector2)CameraScale.instance.transform.position);
	}

	void SetMoveView() {
		
		controller.GetComponent<Highlight>().DoHighlight(true);
		controller.GetComponent<Highlight>().errorState = false;
		controller.select.SetActive (true);

		ZOrder.instance.UpInZOrder (controller.gameObject);
	}

	void LiftOrderInLayer() {
		// Saves the current order so that Stop can write it back through RestoreOrderInLayer.
		orderInLayer = controller.icon.GetComponent<SpriteRenderer>().sortingOrder;
		controller.icon.GetComponent<SpriteRenderer>().sortingOrder = 5;
	}

	void RestoreOrderInLayer() {
		controller.icon.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
	}

	void ScanForConnections(Vector2 position) {
		EventManager.SetEvent (Highlight.eResetHighlight, null);
		GameObject goTo;
		if (controller.CanConnect (position, out goTo)) {
			Highlight high = goTo.GetComponent<Highlight> ();
			if (high != null) {
				high.DoHighlight(true);
			}
		}
	}

	public override void Start(FigureSM fsm) {
		base.Start(fsm);
		controller = fsm.GetComponent<PenController>();
		SetMoveView();
		controller.cCollider.radius = 3f;
		// Stored camera-relative so the first OnInputMove delta is measured in the same space.
		lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;
		LiftOrderInLayer ();
	}

	public override void Stop() {
		RestoreOrderInLayer ();
	}

	public override void Update() {
		
	}

	public override void OnInputDown(GameObject go) {
	}

	public override void OnInputUp() {
		if(!TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position))
		{
			EventManager.SetEvent(Highlight.eResetHighlight, null);
			
			if (controller.Connect((Vector2)controller.icon.transform.position))
			{
				controller.sm.NewState(new PenConnectedState());
			}
			else
			{
				controller.sm.NewState(new PenSelectedState());
			}
		}
		else
		{
			GameObject.DestroyImmediate(controller.gameObject);
			EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject , BuildCounter.BuildObjectType.pen);
			TrashButton.instance.RestoreSize();
		}
		// Runs after both branches, so every release records an undo step, including the trash
		// case.
		UndoneManager.Step();
	}

	public override void OnInputMove(Vector2 position) {
		// Working relative to the camera keeps the delta independent of camera motion. For
		// example, camera (10,0) and pointer (12,3) give (2,3); if the last value was (1,3), the
		// pen moves by (1,0).
		position = position - (Vector2)CameraScale.instance.transform.position;
		Vector2 shift = position - lastInputPosition;
		lastInputPosition = position;
		Move (shift);
		ScanForConnections ((Vector2)controller.icon.transform.position);
	}
}
