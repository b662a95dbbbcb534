/*
 * Drag state for the whole figure. Start hides the scale and rotate handles, highlights the body,
 * raises it in the ZOrder and sets the sprite's sorting order to 5. Each move shifts the figure by
 * the pointer's change, with positions kept relative to the camera. On release the figure and its
 * bolts are deleted if the pointer is over the trash button; otherwise the figure goes to the
 * selected state. Both paths record an undo step. Stop removes the highlight and restores the
 * sorting order.
 */
using UnityEngine;

public class RectMoveState : FigureState 
{
	RectController rc;
	
	Vector2 lastInputPosition;
	int orderInLayer;

	/// <summary>
	/// Saves the current order so RestoreOrderInLayer in Stop can put it back.
	/// </summary>
	void LiftOrderInLayer()
	{
		orderInLayer = rc.rect.GetComponent<SpriteRenderer>().sortingOrder;
		rc.rect.GetComponent<SpriteRenderer>().sortingOrder = 5;
	}

	void RestoreOrderInLayer()
	{
		rc.rect.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
	}

	void Move(Vector2 position)
	{
		rc.gameObject.transform.position += (Vector3)position;

		// Adds the camera position back so the trash button gets the pointer's world position.
		TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position);
	}

	void SetMoveView()
	{
		rc.corners.ldown.SetActive(false);
		rc.corners.lup.SetActive(false);
		rc.corners.rdown.SetActive(false);
		rc.corners.rup.SetActive(false);

		rc.corners.ldown.GetComponent<RectCorner>().Highlight(false);
		rc.corners.lup.GetComponent<RectCorner>().Highlight(false);
		rc.corners.rdown.GetComponent<RectCorner>().Highlight(false);
		rc.corners.rup.GetComponent<RectCorner>().Highlight(false);

		rc.lines.down.SetActive(false);
		rc.lines.up.SetActive(false);
		rc.lines.left.SetActive(false);
		rc.lines.right.SetActive(false);
		
		rc.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
		rc.rotate.ico.SetActive(false);
		rc.rotate.line.SetActive(false);
		
		rc.rect.SetActive(true);
		
		rc.highlight.DoHighlight(true);

        ZOrder.instance.UpInZOrder(rc.gameObject);
    }

	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		rc = fsm.GetComponent<RectController>();
		SetMoveView();
		// Camera-relative start: pointer (5,2) with camera at (1,0) is stored as (4,2).
		lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;
		LiftOrderInLayer();
	}

	public override void Stop()
	{
		rc.highlight.DoHighlight(false);	
		RestoreOrderInLayer();
	}
	
	public override void Update()
	{
	
	}
	
	public override void OnInputDown(GameObject go) 
	{
	}
	
	public override void OnInputUp() 
	{
		if (TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position))
		{
			Debug.Log("OnInputUp - Destroy");
			rc.DestroyConnections();
			// The controller is gone after this line; only TrashButton and UndoneManager are used
			// afterwards.
			GameObject.DestroyImmediate(rc.gameObject);
			
			EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);


			TrashButton.instance.RestoreSize();
		}
		else
		{
			rc.sm.NewState(new RectSelectedState());
		}

        UndoneManager.Step();
	}

	
	public override void OnInputMove(Vector2 position) 
	{
		position -= (Vector2)CameraScale.instance.transform.position;

		// The delta between camera-relative positions leaves out any camera motion during the
		// drag.
		Vector2 diff = position - lastInputPosition;
		Move(diff);
		
		lastInputPosition = position;
	}
}
