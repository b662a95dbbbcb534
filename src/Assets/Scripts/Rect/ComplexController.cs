/*
 * Drags a group of connected figures as one unit. Enumerate collects the bodies connected to a
 * given body, parents their figure roots to this object and starts listening for input. Each move
 * shifts the group by the pointer delta and updates the trash button. On release the figures are
 * unparented, destroyed if dropped on the trash, and this object destroys itself and records an
 * undo step.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComplexController : MonoBehaviour
{
	private List<GameObject> bodies = new List<GameObject>();
	private List<Transform> figures = new List<Transform>();
	private Vector2 lastInputPosition;

	public void Enumerate(GameObject go)
	{
		bodies = EnumConnected.Enum(go);

		foreach (GameObject body in bodies)
		{
			Transform figure = body.GetComponentInParent<SerializableObject>().transform;
			figure.parent = transform;
			figures.Add(figure);
		}

		lastInputPosition = InputSystem.instance.curPosition;
		EventManager.Subscribe(InputSystem.eOnInput, OnInput);
	}

	public bool HaveObject(GameObject go)
	{
		return bodies.Contains(go);
	}

	void OnInput(object arg)
	{
		InputEventData ied = (InputEventData)arg;

		if (ied.type == InputEventType.onMove)
		{
			transform.position += (Vector3)(ied.position - lastInputPosition);
			lastInputPosition = ied.position;
			TrashButton.instance.OnTrashPosition(lastInputPosition);
		}
		else if (ied.type == InputEventType.onUp)
		{
			// Figures are detached before this object is destroyed so they outlive it; any that
			// were already destroyed are skipped.
			foreach (Transform figure in figures)
			{
				if (figure != null)
					figure.parent = null;
			}

			if (TrashButton.instance.OnTrashPosition(lastInputPosition))
				Trash();

			EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
			Destroy(gameObject);
			UndoneManager.Step();
		}
	}

	void Trash()
	{
		foreach (Transform figure in figures)
		{
			if (figure == null)
				continue;

			CircleController circle = figure.GetComponent<CircleController>();
			if (circle != null)
				circle.DestroyConnections();
			else if (figure.GetComponent<RectController>() != null)
				figure.GetComponent<RectController>().DestroyConnections();

			// Every figure that is not a circle is counted as a rectangle for the build counters.
			EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, circle != null ? BuildCounter.BuildObjectType.circle : BuildCounter.BuildObjectType.rectangle);
			DestroyImmediate(figure.gameObject);
		}

		TrashButton.instance.RestoreSize();
	}

	/// <summary>
	/// Unsubscribes here too, for the case where the object is destroyed before a release arrives.
	/// </summary>
	void OnDestroy()
	{
		EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
	}
}
