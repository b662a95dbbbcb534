/*
 * Draws a chain of rectangles behind the pointer. RectChain sets the first link and subscribes to
 * input; each move adds bolted links until the pointer is within one step of the nearest joint,
 * and any down or up ends the chain with an undo step. lastLink is the only state and every
 * geometry helper reads it, so RectChain must run first.
 */
using UnityEngine;

public class ChainController : Singleton<ChainController>
{
	private RectController lastLink;

	public void RectChain(RectController rectController)
	{
		lastLink = rectController;
		EventManager.Subscribe(InputSystem.eOnInput, OnInput);
	}

	private Vector2 LinkSize()
	{
		return lastLink.rect.GetComponent<SpriteRenderer>().size;
	}

	/// <summary>
	/// How far joints sit in from a link's ends: half of the smaller of the height and half the
	/// width. For a 4 x 1 link that is min(1, 2) / 2 = 0.5.
	/// </summary>
	private float JointInset()
	{
		Vector2 size = LinkSize();
		return Mathf.Min(size.y, size.x / 2) / 2;
	}

	/// <summary>
	/// Chooses whichever of the two joint points along the last link's axis is nearer the pointer;
	/// for an unrotated 4 x 1 link at the origin these are (±1.5, 0).
	/// </summary>
	private Vector2 JointPosition(Vector2 position)
	{
		Vector2 axis = Vector2Helper.Rotate(Vector2.right, Vector2Helper.Angle(lastLink.rect));
		Vector2 center = lastLink.rect.transform.position;
		Vector2 end = axis * (LinkSize().x / 2 - JointInset());

		if (Vector2.Distance(center + end, position) < Vector2.Distance(center - end, position))
			return center + end;
		return center - end;
	}

	/// <summary>
	/// Builds a rectangle on the last link's layer, aims it along dir and places it so its centre
	/// is halfStep past joint; a bolt at the joint, placed at z 0.1 lower than the new link, is
	/// then connected to both links.
	/// </summary>
	private RectController AddLink(Vector2 joint, Vector2 dir)
	{
		float halfStep = LinkSize().x / 2 - JointInset();

		GameObject go = ObjectBuilder.instance.Build(ObjectBuilder.instance.rectangleObject, lastLink.gameObject.layer, lastLink.gameObject, true);
		RectController link = go.GetComponent<RectController>();
		link.SetUselectedState();

		go.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, lastLink.transform.position.z);
		// Moves the root by the body's offset, so the body centre rather than the root lands at
		// joint + dir * halfStep.
		go.transform.position += (Vector3)(joint + dir * halfStep - (Vector2)link.rect.transform.position);

		GameObject bolt = ObjectBuilder.instance.Build(ObjectBuilder.instance.boltObject, Layers.DefaultLayer);
		bolt.transform.position = new Vector3(joint.x, joint.y, go.transform.position.z - 0.1f);

		BoltController bc = bolt.GetComponent<BoltController>();
		bc.AddHint(lastLink.rect, link.rect);
		bc.SetConnected();

		return link;
	}

	private void StopChain()
	{
		EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		EventManager.SetEvent(FigureState.eOnUnseclectFigure, null);
		UndoneManager.Step();
	}

	private void OnInputMove(Vector2 position)
	{
		Vector2 joint = JointPosition(position);

		// Each step is the link length minus both insets, 3 for a 4 x 1 link; every new link
		// becomes lastLink and moves the joint forward.
		while (Vector2.Distance(joint, position) >= LinkSize().x - 2 * JointInset())
		{
			lastLink = AddLink(joint, (position - joint).normalized);
			joint = JointPosition(position);
		}
	}

	private void OnInput(object arg)
	{
		InputEventData ied = (InputEventData)arg;

		switch (ied.type)
		{
		case InputEventType.onDown:
		case InputEventType.onUp:
			StopChain();
			break;

		case InputEventType.onMove:
			OnInputMove(ied.position);
			break;
		}
	}
}
