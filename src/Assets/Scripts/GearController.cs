/*
 * Lets the player lay down a ring of copies of a rectangle around the circle it is bolted to.
 * RectGear finds the circle through the rectangle's first outgoing bolt and clones the rectangle
 * and its bolts at a fresh z. It then gives the clone to a GearTrackByCircle, which parents it to
 * a pivot at the circle. While input is subscribed, each move turns the pivot; after a whole angle
 * step the clone stays in place and a new clone made from it becomes the moving one. In build mode
 * any press or release ends the chain and destroys the clone still moving.
 */
using UnityEngine;

public class GearController : Singleton<GearController> 
{
	/// <summary>
	/// Recomputed before every clone as 0.01 below ZOrder's curTop after a sort; clones take this
	/// z.
	/// </summary>
	private float curZPos;
	public GameObject goFrom;
	public GameObject goTo;

	private GearTrackController gearTrack;

	private GearTrackController FindTrackController(RectController rectController)
	{
		System.Collections.Generic.List<BoltController> connections = rectController.GetConnectionsFromMe();

		// With no outgoing bolt there is nothing to turn around, and the null result makes
		// RectGear unsubscribe.
		if(connections.Count == 0)
		{
			return null;
		}

		SerializableObject connectedObject = connections[0].connectedTo.GetComponentInParent<SerializableObject>();

		if(connectedObject != null)
		{
			// Only the first bolt is checked, and a track is made only when it leads into a
			// circle.
			if(connectedObject.type == SerializableObject.SerializebleType.circle)
			{
				return new GearTrackByCircle(rectController, connections[0].connectedTo);
			}
		}

		return null;
	}

	private GameObject MakeConnectionClone(RectController rectTo, BoltController boltController)
	{
		// In sandbox mode the clone's layer follows the collision setting (11 when it is on, 10
		// when off); otherwise it is Layers.DefaultLayer.
		int layer = Layers.DefaultLayer;

		if(GameController.instance.sandBoxMode)
		{
			if(PlayerData.collision.val)
			{
				layer = 11;
			}
			else
			{
				layer = 10;
			}
		}
		
		GameObject gobj = ObjectBuilder.instance.Build(ObjectBuilder.instance.boltObject, layer);

		BoltController boltCloneController = gobj.GetComponent<BoltController>();
		boltCloneController.SetConnected();

		Vector3 newBoltPosition = boltController.transform.position;
		// The bolt keeps the original's x and y and sits 0.1 below the z of its new rectangle.
		newBoltPosition.z = rectTo.transform.position.z - 0.1f;
		gobj.transform.position = newBoltPosition;
		// It is parented to the clone's rect child so that it turns with the clone.
		gobj.transform.parent = rectTo.rect.transform;

		{		
			BoltController bc = gobj.GetComponent<BoltController>();

			bc.connectedFrom = rectTo.gameObject;

			// The copy runs from the new rectangle to the same target as the original bolt, and
			// AddConnection registers it with the clone.
			bc.connectedTo = boltController.connectedTo;

			rectTo.AddConnection(bc);
		}

		return gobj;
	}
	
	private void CopyConnections(RectController rectTo, RectController rectFrom)
	{
		System.Collections.Generic.List<BoltController> connections = rectFrom.GetConnectionsFromMe();

		foreach(BoltController boltController in connections)
		{
			MakeConnectionClone(rectTo, boltController);
		}
	}

	public void RectGear(RectController rectController)
	{
		gearTrack = FindTrackController(rectController);

		if(gearTrack != null)
		{
			// Input is routed to OnInput only while a chain is active; StopChain removes it.
			EventManager.Subscribe(InputSystem.eOnInput, OnInput);

			goFrom = MakeClone(rectController);
			SetMoveView(goFrom, true);

			ZOrder.instance.SortInZOrder();
			// lockZOrder stays true until StopChain clears it.
			ZOrder.instance.lockZOrder = true;
			curZPos = ZOrder.instance.curTop - 0.01f;

			// The clone keeps the original's x and y and takes the z just computed.
			goFrom.transform.position = new Vector3(rectController.transform.position.x, rectController.transform.position.y, curZPos);
			CopyConnections(goFrom.GetComponent<RectController>(), rectController);

			gearTrack.NewObject(goFrom);
		}
		else
		{
			EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		}
	}

	private void SetUnselected(GameObject obj)
	{
		if(obj != null)
		{
			RectController rect = obj.GetComponent<RectController>();
			
			if(rect != null)
			{
				// Run on the clone that stays behind: it is deselected and Reconect is called on
				// it.
				rect.SetUselectedState();
				rect.Reconect();
			}
		}
	}

	private void SetMoveView(GameObject go, bool isMove)
	{
		RectController rect = go.GetComponent<RectController>();
		
		if(rect != null)
		{
			rect.ChainMoveView(isMove);
		}
	}

	private GameObject MakeClone(RectController rectController)
	{
		int layer = Layers.DefaultLayer;

		if(GameController.instance.sandBoxMode)
		{
			if(PlayerData.collision.val)
			{
				layer = 11;
			}
			else
			{
				layer = 10;
			}
		}

		GameObject gobj = 
            ObjectBuilder.instance.Build(
                ObjectBuilder.instance.rectangleObject, 
                layer, 
                rectController.gameObject, true);

		Vector3 newRectPosition = gobj.transform.position;
		newRectPosition.z = curZPos;
		gobj.transform.position = newRectPosition;

		// A new clone is reset to the unselected state right after it is built.
		SetUnselected(gobj);

		return gobj;
	}

	private void StopChain()
	{
		EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		ZOrder.instance.lockZOrder = false;
		Destroy(goFrom);

        EventManager.SetEvent(FigureState.eOnUnseclectFigure, null);
	}	

	private void OnInputMove(Vector2 position)
	{
		// OnMove returns true once the pivot has turned a full step. The clone then stays at that
		// angle and is copied, and NewObject hands the copy to the track and takes the new angle
		// as its baseline.
		if(gearTrack.OnMove(position))
		{
			SetUnselected(goFrom);
			
			RectController rect = goFrom.GetComponent<RectController>();
			
			goFrom = MakeClone(rect);
			SetMoveView(goFrom, true);

			ZOrder.instance.SortInZOrder();
			ZOrder.instance.lockZOrder = true;
			curZPos = ZOrder.instance.curTop - 0.01f;
			
			goFrom.transform.position = new Vector3(rect.transform.position.x, rect.transform.position.y, curZPos);
			CopyConnections(goFrom.GetComponent<RectController>(), rect);

			gearTrack.NewObject(goFrom);
		}
	}
	
	private void OnInput(object arg)
	{
		InputEventData idata = (InputEventData)arg;
		
		// Input is ignored outside build mode, so the chain stays active.
		if(GameManager.isBuildMode)
		{
			switch(idata.type)
			{
			// Both a press and a release end the chain.
			case InputEventType.onDown:
				StopChain();
				break;

			case InputEventType.onUp:
				StopChain();
				break;

			case InputEventType.onMove:
				OnInputMove(idata.position);
				break;
			}
		}
	}
}

/// <summary>
/// Base track that never reports a step and ignores new objects; GearTrackByCircle overrides both.
/// </summary>
public class GearTrackController
{
	public GearTrackController(){}
	
	public virtual bool OnMove(Vector2 position)
	{
		return false;
	}

	public virtual void NewObject(GameObject tObject)
	{

	}
}

public class GearTrackByCircle: GearTrackController
{
	public enum AlignType {none, inc, dec}
	
	/// <summary>
	/// Static, so the latest Align call sets the step for every track.
	/// </summary>
	public static float angleStep;
	public static int step = 2;
	public static AlignType align = AlignType.inc;
	
	RectController rectController;
	Vector3 rotationPoint;
	GameObject trackObject;
	GameObject rotationObject;
	Quaternion lastAngle;
	
	public GearTrackByCircle(RectController rectController, GameObject parent)
	{
		// The pivot sits at the object the first bolt connects to; a new empty GameObject is made
		// for it each time.
		rotationPoint = parent.transform.position;
		
		if(rotationObject == null)
		{
			rotationObject = new GameObject();
		}
		
		rotationObject.transform.position = rotationPoint;

		CalulateAngleStep(rectController, parent);
	}	

	private float CalulateAngleStep(RectController rectController, GameObject parent)
	{
		Align(parent.GetComponentInParent<CircleController>(), rectController);
		return angleStep;
	}

	/// <summary>
	/// cr is the circle's world radius and br is half the height of the rectangle's box. The result
	/// 2·asin(br/cr) is the angle, in radians, at the circle's centre for a chord as long as the
	/// rectangle is tall. E.g. br 0.5 and cr 1 give 2·(π/6) = π/3, which is 60°, so six copies fit
	/// around the circle. If br is greater than cr, Asin returns NaN.
	/// </summary>
	public static float CalulateAngleStep(CircleController circle, RectController rect)
	{
		float cr = 1f;
		float br = 1f;
		float al = 25f;
		
		CircleCollider2D cc = circle.circle.GetComponent<CircleCollider2D>();
		if(cc != null)
		{
			cr = cc.radius * cc.transform.lossyScale.x;
		}
		
		BoxCollider2D bc = rect.rect.GetComponent<BoxCollider2D>();
		if(bc != null)
		{
			br = bc.size.y / 2;
		}
		
		al = Mathf.Asin(br/cr) * 2;

		return al;
	}

	public static void Align(CircleController circle, RectController rect)
	{
		// The step is stored in degrees because OnMove compares it with Euler angles.
		angleStep = CalulateAngleStep(circle, rect) * Mathf.Rad2Deg;

		float count = 360 / angleStep;
	}

	public override void NewObject(GameObject tObject)
	{

		if(trackObject != null)
		{
			// The previous clone is detached from the pivot, so further turning leaves it where it
			// is.
			trackObject.transform.parent = null;
		}
		
		trackObject = tObject;
		tObject.transform.parent = rotationObject.transform;
		
		// The current pivot rotation becomes the baseline from which the next step is measured.
		lastAngle = rotationObject.transform.rotation;
	}
	
	public override bool OnMove(Vector2 position)
	{
		// The pivot is turned to face the pointer.
		Vector2Helper.LookAt(rotationObject.transform, position, Vector3.forward);

		// DeltaAngle gives the signed shortest difference, in the range -180 to 180 degrees.
		float angle = Mathf.DeltaAngle(lastAngle.eulerAngles.z, rotationObject.transform.rotation.eulerAngles.z);
		
		if(Mathf.Abs(angle) >= angleStep)
		{
			// The pivot snaps to exactly one step from the baseline in the direction moved; e.g.
			// with a 60° step, a pointer at 75° past the baseline gives 60°.
			rotationObject.transform.rotation = lastAngle * Quaternion.Euler(0, 0, angleStep * Mathf.Sign(angle));
			
			return true;
		}
		
		return false;
	}
}
