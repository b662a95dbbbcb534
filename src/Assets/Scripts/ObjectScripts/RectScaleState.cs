/*
 * Resize state driven by dragging a corner. Start shows and highlights the corners and edge lines,
 * hides the rotate icon, records which corner was pressed, and disconnects the figure's bolts,
 * which Stop reconnects. Each move turns the pointer's change into the rect's own axes, applies
 * the corner's signs and adds it to the sprite size. The figure is moved by half the world
 * movement so the opposite side stays in place. After each change UpdateView re-lays the handles,
 * lines, collider and rotate icon, and UpdateMass sets the mass.
 */
using UnityEngine;

public class RectScaleState : FigureState 
{
	RectController controller;
	
	/// <summary>
	/// Last pointer position turned back into the rect's unrotated axes about its centre; the Raw
	/// field keeps the world position.
	/// </summary>
	Vector2 lastInputRotatePosition;
	Vector2 lastInputPositionRaw;

	SpriteRenderer sr = null;

	/// <summary>
	/// Per-axis sign of the pressed corner, set once in Start.
	/// </summary>
	Vector2 correction;


	Rigidbody2D rigidBody;

	void SetSelectedView()
	{
		controller.corners.ldown.SetActive(true);
		controller.corners.lup.SetActive(true);
		controller.corners.rdown.SetActive(true);
		controller.corners.rup.SetActive(true);
		
		controller.corners.ldown.GetComponent<RectCorner>().Highlight(true);
		controller.corners.lup.GetComponent<RectCorner>().Highlight(true);
		controller.corners.rdown.GetComponent<RectCorner>().Highlight(true);
		controller.corners.rup.GetComponent<RectCorner>().Highlight(true);

		
		controller.lines.down.SetActive(true);
		controller.lines.up.SetActive(true);
		controller.lines.left.SetActive(true);
		controller.lines.right.SetActive(true);
		
		controller.rotate.ico.SetActive(false);
		controller.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
		controller.rotate.line.SetActive(false);
		
		controller.rect.SetActive(true);

        if (controller.updateZOrder)
        	ZOrder.instance.UpInZOrder(controller.gameObject);
	}

	Vector2 Rotate(Vector2 pos, float angle)
	{
		return Vector2Helper.Rotate(pos, angle);
	}

	Vector3 Rotate(Vector3 inputPos)
	{
		float angle = Vector2Helper.Angle(controller.rect);
		Vector2 q = Vector2Helper.Rotate(inputPos, angle);

		Vector3 outPos = q;
		outPos.z = inputPos.z;
		return outPos;

	}

	Vector2 Rotate(Vector2 inputPos)
	{
		float angle = Vector2Helper.Angle(controller.rect);
		
		return Vector2Helper.Rotate(inputPos, angle);
		
	}
	
	/// <summary>
	/// Applies the negated angle of Rotate, so the pair converts offsets between the rect's own
	/// axes and world axes.
	/// </summary>
	Vector2 RotateBack(Vector2 inputPos)
	{
		float angle = Vector2Helper.Angle(controller.rect);

		return Vector2Helper.Rotate(inputPos, -angle);
	}
	
	/// <summary>
	/// Each part sits at the centre plus a rotated local offset. For a 4x2 sprite with
	/// cornerIcoShift 0.5, ldown is at (-2.5,-1.5); the rotate icon is at x = 2 + 0.5 + 1.5 = 4,
	/// and its line is centred at 3 with length 1.5.
	/// </summary>
	void UpdateView()
	{
		Vector3 rectPos = controller.rect.transform.position;
		
		controller.corners.ldown.transform.position = rectPos + Rotate(new Vector3(-sr.size.x/2 - controller.cornerIcoShift, -sr.size.y/2 - controller.cornerIcoShift, 0));

		controller.corners.lup.transform.position = rectPos + Rotate(new Vector3(-sr.size.x/2 - controller.cornerIcoShift, +sr.size.y/2 + controller.cornerIcoShift, 0));

		controller.corners.rup.transform.position = rectPos + Rotate(new Vector3(+sr.size.x/2 + controller.cornerIcoShift, +sr.size.y/2 + controller.cornerIcoShift, 0));

		controller.corners.rdown.transform.position = rectPos + Rotate(new Vector3(+sr.size.x/2 + controller.cornerIcoShift, -sr.size.y/2 - controller.cornerIcoShift, 0));

		controller.lines.down.transform.position = rectPos + Rotate(new Vector3(0, -sr.size.y/2 - controller.cornerIcoShift, 0));
		SpriteRenderer downSR = controller.lines.down.GetComponent<SpriteRenderer>();
		downSR.size = new Vector3(sr.size.x, downSR.size.y);

		controller.lines.up.transform.position = rectPos + Rotate(new Vector3(0, +sr.size.y/2 + controller.cornerIcoShift, 0));
		SpriteRenderer upSR = controller.lines.up.GetComponent<SpriteRenderer>();
		upSR.size = new Vector3(sr.size.x, upSR.size.y);

		controller.lines.right.transform.position = rectPos + Rotate(new Vector3(+sr.size.x/2 + controller.cornerIcoShift, 0, 0));
		SpriteRenderer rightSR = controller.lines.right.GetComponent<SpriteRenderer>();
		// The side lines take the sprite height as their length, the top and bottom lines the
		// width.
		rightSR.size = new Vector3(sr.size.y, rightSR.size.y);

		controller.lines.left.transform.position = rectPos + Rotate(new Vector3(-sr.size.x/2 - controller.cornerIcoShift, 0, 0));
		SpriteRenderer leftSR = controller.lines.left.GetComponent<SpriteRenderer>();
		leftSR.size = new Vector3(sr.size.y, leftSR.size.y);

		BoxCollider2D rcBoxCollider = controller.rect.GetComponent<BoxCollider2D>();
		rcBoxCollider.size = sr.size;

		controller.rotate.ico.transform.position = rectPos + Rotate(new Vector3(+sr.size.x/2 + controller.cornerIcoShift + controller.rotateIcoShift, 0, 0));

		controller.rotate.line.transform.position = rectPos + Rotate(new Vector3(+sr.size.x/2 + controller.cornerIcoShift + controller.rotateIcoShift/2, 0, 0));
		SpriteRenderer lineSR = controller.rotate.line.GetComponent<SpriteRenderer>();
		lineSR.size = new Vector2(controller.rotateIcoShift, lineSR.size.y);
	}

	void UpdateMass()
	{
		// Mass is 0.1 per unit of area: a 4x2 sprite weighs 0.8.
		rigidBody.mass = sr.size.x * sr.size.y * 0.1f;
	}

	/// <summary>
	/// Dragging rup (signs 1,1) by a local (0.4,0.2) grows a 4x2 sprite to 4.4x2.2, and the centre
	/// moves by half the pointer movement so the ldown side does not move.
	/// </summary>
	void Scale(Vector2 position, Vector3 fixCenterShift)
	{	

		float newPosX = position.x * correction.x;
		float newPosY = position.y * correction.y;

		Vector2 newScale = new Vector2(sr.size.x + newPosX, sr.size.y + newPosY);

		// When a side would shrink below the minimum, it is clamped and that axis of the centre
		// shift is replaced by half the real change. For example, width 0.3 and minimum 0.2 give
		// -0.05 for a right corner and +0.05 for a left one.
		if (newScale.x < controller.minScaleSize)
		{
			newScale.x = controller.minScaleSize;
			Vector2 fcs = RotateBack((Vector2)fixCenterShift);
			if (correction.x > 0)
				fcs.x =  (newScale.x - sr.size.x)/2;
			else
				fcs.x =  (sr.size.x - newScale.x)/2;

			fixCenterShift = Rotate(fcs);
		}

		if (newScale.y < controller.minScaleSize)
		{
			newScale.y = controller.minScaleSize;
			Vector2 fcs = RotateBack((Vector2)fixCenterShift);
			if (correction.y > 0)
				fcs.y =  (newScale.y - sr.size.y)/2;
			else
				fcs.y =  (sr.size.y - newScale.y)/2;
			
			fixCenterShift = Rotate(fcs);
		}
		controller.transform.position += fixCenterShift;
		sr.size = newScale;

		UpdateView();
		UpdateMass();
	}

	/// <summary>
	/// The pointer offset from the centre, turned into local axes, gives -1 or 1 per axis, with
	/// zero counted as positive.
	/// </summary>
	Vector2 CornerCorrection(Vector3 position)
	{
		Vector2 localPosition = Rotate((Vector2)(position - controller.rect.transform.position), -Vector2Helper.Angle(controller.rect));

		position.x = localPosition.x < 0 ? -1 : 1;
		position.y = localPosition.y < 0 ? -1 : 1;

		return position;
	}
	
	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		controller = fsm.GetComponent<RectController>();
		sr = controller.rect.GetComponent<SpriteRenderer>();
		rigidBody = controller.rect.GetComponent<Rigidbody2D>();
		

		SetSelectedView();

		lastInputPositionRaw = InputSystem.instance.curPosition;
		// Starting pointer in local axes, measured about the rect centre.
		lastInputRotatePosition = (Vector2)controller.rect.transform.position + RotateBack(InputSystem.instance.curPosition - (Vector2)controller.rect.transform.position);
		
		correction = CornerCorrection(InputSystem.instance.curPosition);
		
		UpdateView();
		UpdateMass();
		controller.DisableConnectionts();
	}

	public void OnInputMoveT(Vector2 touchPos)
	{
		Vector2 position = touchPos - lastInputPositionRaw;
		lastInputPositionRaw = touchPos;
		
		Transform tfm = controller.rect.transform;
		Vector2 fixCenterPos = (Vector2)tfm.position + RotateBack(touchPos - (Vector2)tfm.position);
		
		Vector2 rotatedPos = fixCenterPos - lastInputRotatePosition;
		
		lastInputRotatePosition = fixCenterPos;
		
		Scale(rotatedPos, new Vector3(position.x/2, position.y/2, 0));
		
		// Recomputed because Scale moved the centre; otherwise the next delta would include that
		// shift.
		fixCenterPos = (Vector2)tfm.position + RotateBack(touchPos - (Vector2)tfm.position);
		
		lastInputRotatePosition = fixCenterPos;
	}

	public override void Stop()
	{
		controller.EnableConnectionts();
	}
	
	public override void Update()
	{
		
	}
	
	/// <summary>
	/// Same dispatch as the rotate state: no hit unselects, the body moves, the icon rotates, and
	/// any other part scales.
	/// </summary>
	public override void OnInputDown(GameObject go) 
	{
		if (go != null)
		{

			if (go == controller.rect)
				controller.sm.NewState(new RectMoveState());
			else
				if (go == controller.rotate.ico)
					controller.sm.NewState(new RectRotateState());
				else
					controller.sm.NewState(new RectScaleState());
		}
		else
			controller.sm.NewState(new RectUnselectedState());
	}
	
	public override void OnInputUp() 
	{
		controller.sm.NewState(new RectSelectedState());
        UndoneManager.Step();
	}

	
	public override void OnInputMove(Vector2 touchPos) 
	{
		Vector2 position = touchPos - lastInputPositionRaw;
		lastInputPositionRaw = touchPos;

		Transform tfm = controller.rect.transform;
		Vector2 fixCenterPos = (Vector2)tfm.position + RotateBack(touchPos - (Vector2)tfm.position);

		Vector2 rotatedPos = fixCenterPos - lastInputRotatePosition;
		
		lastInputRotatePosition = fixCenterPos;

		Scale(rotatedPos, new Vector3(position.x/2, position.y/2, 0));

		fixCenterPos = (Vector2)tfm.position + RotateBack(touchPos - (Vector2)tfm.position);
		
		lastInputRotatePosition = fixCenterPos;
	}
}
