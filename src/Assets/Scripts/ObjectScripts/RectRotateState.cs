/*
 * Rotation state. It shows only the rotate icon and line, both highlighted, and turns the figure
 * about a pivot by an angle taken from the pointer's movement. The pivot is the rect centre, or
 * the bolt when there is exactly one connection. A press chooses the next state from the part hit,
 * and a release returns to the selected state and records an undo step.
 */
using UnityEngine;
using System.Collections.Generic;

public class RectRotateState : FigureState 
{
	RectController rc;
	
	Vector2 lastInputPosition;

	void SetSelectedView()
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
		
		rc.rotate.ico.SetActive(true);
		rc.rotate.ico.GetComponent<RotateIcon>().Highlight(true);
		rc.rotate.line.SetActive(true);
		
		rc.rect.SetActive(true);

        ZOrder.instance.UpInZOrder(rc.gameObject);
    }
	
	/// <summary>
	/// Gives per-axis signs by the pointer's quadrant around the pivot, so an anticlockwise drag
	/// gives a positive sum in every quadrant. On an axis it gives (0,0) and no turn.
	/// </summary>
	Vector2 CornerCorrection(Vector3 position, Vector2 rotationPoint)
	{
		Vector2 v = (Vector2)position - rotationPoint;
		if ((v.x > 0)&&(v.y > 0))
		{
			return new Vector2(-1, 1);
		}
		else
		if ((v.x < 0)&&(v.y > 0))
		{
			return new Vector2(-1, -1);
		}
		else
		if ((v.x < 0)&&(v.y < 0))
		{
			return new Vector2(1, -1);
		}
		else
		if ((v.x > 0)&&(v.y < 0))
		{
			return new Vector2(1, 1);
		}

		return new Vector2(0, 0);
	}
	
	void Rotate(Vector2 diff, Vector2 position)
	{
		List<BoltController> conns = rc.GetConnections();
		Vector3 rPoint = rc.rect.transform.position;

		if (conns.Count == 1)
			rPoint = conns[0].gameObject.transform.position;

		Vector2 sign = CornerCorrection(position, rPoint);
		diff = new Vector2(diff.x * sign.x, diff.y * sign.y);

		// Example: pointer at (2,1) from the pivot moves by (-0.2,0.3); signs (-1,1) give
		// (0.2,0.3), so v = 0.5. At distance 2 from the rect centre the turn is 0.5 * 0.5 * 50 =
		// 12.5 degrees.
		float v = diff.x + diff.y;

		// The distance is measured to the rect centre even when a bolt is the pivot, so a larger
		// radius turns the figure more slowly.
		float dist = Vector2.Distance(position, rc.rect.transform.position);

		rc.transform.RotateAround(rPoint, new Vector3(0,0,1), v * (1/dist) * 50);

	}
	
	public override void Start(FigureSM fsm)
	{
		base.Start(fsm);
		rc = fsm.GetComponent<RectController>();
		SetSelectedView();
		lastInputPosition = InputSystem.instance.curPosition;
	}

	public override void Stop()
	{
	}
	
	public override void Update()
	{
		
	}
	
	/// <summary>
	/// Null means the press missed the figure and it is unselected; the body starts a move, the
	/// icon a new rotation, and any other part is treated as a corner and starts scaling.
	/// </summary>
	public override void OnInputDown(GameObject go) 
	{
		if (go != null)
		{
			if (go == rc.rect)
				rc.sm.NewState(new RectMoveState());
			else
			if (go == rc.rotate.ico)
				rc.sm.NewState(new RectRotateState());
			else
				rc.sm.NewState(new RectScaleState());
		}
		else
		rc.sm.NewState(new RectUnselectedState());
	}
	
	public override void OnInputUp() 
	{
		rc.sm.NewState(new RectSelectedState());
        UndoneManager.Step();
	}
	
	public override void OnInputMove(Vector2 position) 
	{
		Vector2 diff = position - lastInputPosition;
		lastInputPosition = position;
		Rotate(diff, position);
	}
}
