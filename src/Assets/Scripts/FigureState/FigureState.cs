/*
 * Base for figure states run by FigureSM: Start records the owning machine, and subclasses handle
 * stopping, per-frame updates and input down, up and move.
 */
using UnityEngine;

public abstract class FigureState
{
	public static string eOnSeclectFigure = "eOnSeclectFigure";
	public static string eOnUnseclectFigure = "eOnUnseclectFigure";

	protected FigureSM sm;

	public virtual void Start(FigureSM fsm)
	{
		sm = fsm;
	}

	public abstract void Stop();
	public abstract void Update();
	public abstract void OnInputDown(GameObject go);
	public abstract void OnInputUp();
	public abstract void OnInputMove(Vector2 position);
}
