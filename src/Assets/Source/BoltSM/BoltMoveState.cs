/*
 * Runs the dragging phase of a bolt. Start highlights the bolt, enlarges its hit radius, raises
 * its sprites' sorting order and announces the dragged bolt through eOnBoltMoveState. Stop
 * restores the sorting order and announces null. Moves shift the bolt by the camera-relative input
 * delta and highlight any part pair it could join. Release either deletes the bolt over the trash
 * button or tries to connect, entering the connected or selected state.
 */
using UnityEngine;

public class BoltMoveState : FigureState
{
	public static string eOnBoltMoveState = "eOnBoltMoveState";
	
	public BoltController bc;
	/// <summary>
	/// Kept in camera-relative coordinates, so camera movement between events is not counted as
	/// dragging.
	/// </summary>
	private Vector2 lastInputPosition;
	private int 	orderInLayer;
	
	public BoltMoveState()
	{}
	
	private void Move(Vector2 position)
	{
		// Also reports the pointer's world position to the trash button on every move.
		bc.gameObject.transform.position += (Vector3)position;
		TrashButton.instance.OnTrashPosition(this.lastInputPosition + 
		               (Vector2)CameraScale.instance.transform.position);
	}
	
	private void SetMoveView()
	{
		bc.GetComponent<Highlight>().DoHighlight(true);
		bc.GetComponent<Highlight>().errorState = false;
		bc.select.SetActive(true);
		ZOrder.instance.UpInZOrder(bc.gameObject);
	}
	
	private void LiftOrderInLayer()
	{
		// Saves the current sorting order so Stop can restore it after the temporary order of 5.
		this.orderInLayer = bc.boltIco.GetComponent<SpriteRenderer>().sortingOrder;
		bc.boltIco.GetComponent<SpriteRenderer>().sortingOrder = 5;
		if(bc.isMotor) {
			bc.colodID.sortingOrder = 5;
		}
	}

	private void RestoreOrderInLayer()
	{
		bc.boltIco.GetComponent<SpriteRenderer>().sortingOrder = this.orderInLayer;
		if(bc.isMotor) {
			bc.colodID.sortingOrder = this.orderInLayer;
		}
	}
	
	private void ScanForConnections(Vector2 position)
	{
		// Clears all highlights first, so only the current candidate pair stays lit.
		EventManager.SetEvent(Highlight.eResetHighlight, null);

		GameObject goFrom, goTo;
		if(bc.CanConnect(position, out goFrom, out goTo))
		{
			Highlight hgFrom = goFrom.GetComponent<Highlight>();
			Highlight hgTo	 = goTo.GetComponent<Highlight>();

			if(hgFrom != null && hgTo != null)
			{
				hgFrom.DoHighlight(true);
				hgTo.DoHighlight(true);
			}
		}
	}
	
	//====================================================
	// PUBLIC METHODS
	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		
		bc = fsm.GetComponent<BoltController>();
		SetMoveView();
		bc.cCollider.radius = 3;

		lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;
		
		LiftOrderInLayer();
		EventManager.SetEvent(eOnBoltMoveState, bc.gameObject);
	}
	public override void Stop()
	{
		this.RestoreOrderInLayer();
		EventManager.SetEvent(eOnBoltMoveState, null);
	}

	public override void Update()
	{}

	public override void OnInputDown(GameObject go)
	{}

	public override void OnInputUp()
	{
		if(!TrashButton.instance.OnTrashPosition(lastInputPosition +
		    (Vector2)CameraScale.instance.transform.position)) {

			EventManager.SetEvent(Highlight.eResetHighlight, null);
			// The connection is tested at the icon's position, the same point used while scanning
			// during the drag.
			if(bc.Connect(bc.boltIco.transform.position))
				bc.sm.NewState(new BoltConnectedState());
			else
				bc.sm.NewState(new BoltSelectedState());
		 }
		else {
			// The destroy event carries motor or bolt so the build counter can tell them apart.
			GameObject.DestroyImmediate(bc.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject,
                (bc.isMotor) ? BuildCounter.BuildObjectType.motor : BuildCounter.BuildObjectType.bolt);
			TrashButton.instance.RestoreSize();
		}
        // Runs after both the connect and the delete paths.
        UndoneManager.Step();
	}

	public override void OnInputMove(Vector2 position)
	{
		// For example, a last position of (2,1) and a new one of (2.5,1) give a delta of (0.5,0).
		position -= (Vector2)CameraScale.instance.transform.position;
		Vector2 delta = position - lastInputPosition;
		lastInputPosition = position;
		Move(delta);
		ScanForConnections(bc.boltIco.transform.position);
	}
}
