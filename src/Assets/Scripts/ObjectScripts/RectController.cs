/*
 * Runs an editable rectangle figure. It holds references to its sprite, corner handles, edge
 * lines, rotate icon and hinge, and passes input to the current state of its FigureSM; the
 * Rect*State classes replace that state as the user drags the body, a corner or the rotate icon.
 * Input comes through the OnSelect callback given to SerializableObject and through the
 * InputSystem event, and is dropped when the play object is not touchable. The controller also
 * gathers the BoltController connections tied to the figure, so states can disconnect and
 * reconnect them around edits. In build mode it flags an error highlight every frame while the
 * rectangle overlaps another collider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;


[RequireComponent(typeof (FigureSM))]
public class RectController : MonoBehaviour 
{
	/// <summary>
	/// Start overwrites sm, hm and highlight with components looked up on this object and on rect,
	/// so values set in the inspector are replaced.
	/// </summary>
	public FigureSM sm = null;
	public GameObject rect = null;
	public RectCorners corners = null;
	public RectLines lines = null;
	public RectRotate rotate = null;
	public HingeManager hm = null;
	public Highlight highlight = null;
	public bool isSelected = false;


	/// <summary>
	/// Distance the corner handles and edge lines sit outside the sprite edge, used when
	/// RectScaleState lays out the handles.
	/// </summary>
	public float cornerIcoShift = 0.5f;
	/// <summary>
	/// Extra distance of the rotate icon beyond the corner offset; it is also the length of the
	/// rotate line.
	/// </summary>
	public float rotateIcoShift = 1.5f;
	/// <summary>
	/// Lower limit for each sprite side while scaling.
	/// </summary>
	public float minScaleSize = 0.2f;
	/// <summary>
	/// RectScaleState raises the figure in ZOrder only while this is true; RectDeserialize clears
	/// it for the duration of its state changes.
	/// </summary>
	public bool updateZOrder = true;

	/// <summary>
	/// Gates the per-frame overlap check in Update.
	/// </summary>
	public bool checkCollider = true;
	public float minColiderSize = 2.0f;

	BoxCollider2D rectCollider;
	PlayObject playObject;

	/// <summary>
	/// Filled by Reconect and DisableConnectionts; EnableConnectionts and AddConnection use this
	/// cached list, so one of the filling methods must run first.
	/// </summary>
	List<BoltController> connections;

	/// <summary>
	/// Copies scale, rotation and sprite size from another figure, then enters the scale state,
	/// which lays out handles and mass for the copied size, and then the move state.
	/// </summary>
	public void MakeAsClone(GameObject clone)
	{
		Debug.Log("RectController -> MakeAsClone");
		transform.localScale = clone.transform.localScale;
		transform.rotation = clone.transform.rotation;

		SpriteRenderer sr = rect.GetComponent<SpriteRenderer>();
		SpriteRenderer clSR = clone.GetComponent<RectController>().rect.GetComponent<SpriteRenderer>();

		sr.size = clSR.size;

		sm.NewState(new RectScaleState());
		sm.NewState(new RectMoveState());
	}

	/// <summary>
	/// Sets the sprite's alpha to 0.4 while set and to fully opaque otherwise.
	/// </summary>
	public void ChainMoveView(bool isSet)
	{
		SpriteRenderer sr = rect.GetComponent<SpriteRenderer>();
		Color cl = sr.color;
		cl.a = isSet ? 0.4f : 1.0f;
		sr.color = cl;
	}

	/// <summary>
	/// Tests the parts in priority order (corner handles, rotate icon, body), each only while
	/// active, and returns the first part found under the point or null; checking ldown stands for
	/// all four corners because the states toggle them together.
	/// </summary>
	public GameObject isMyPosition(Vector2 position)
	{
		GameObject outObject = null;
		if (corners.ldown.gameObject.activeInHierarchy)
		{
			outObject = isCornerPosition(position);
			if (outObject != null)
				return outObject;
        }

		if (rotate.ico.gameObject.activeInHierarchy)
		{
			outObject = isRotatePosition(position);
			if (outObject != null)
				return outObject;
		}

		if (rect.gameObject.activeInHierarchy)
		{
			outObject = isRectPosition(position);
			if (outObject != null)
				return outObject;
		}
		return outObject;
	}


	/// <summary>
	/// Each hit test casts a zero-length ray, which returns the colliders containing the point, and
	/// compares only the first result, so another collider listed first hides this part.
	/// </summary>
	GameObject isRectPosition(Vector2 position)
	{
		RaycastHit2D[] hit = Physics2D.RaycastAll(position, Vector2.zero);

		if ((hit.Length > 0)&&(hit[0].collider.gameObject == rect.gameObject))
			return rect.gameObject;
		return null;
	}

	GameObject isCornerPosition(Vector2 position)
	{
		RaycastHit2D[] hit = Physics2D.RaycastAll(position, Vector2.zero);

		if (hit.Length > 0)
		{
			if (hit[0].collider.gameObject == corners.ldown.gameObject)
				return corners.ldown.gameObject;
			if (hit[0].collider.gameObject == corners.lup.gameObject)
				return corners.lup.gameObject;
			if (hit[0].collider.gameObject == corners.rdown.gameObject)
				return corners.rdown.gameObject;
			if (hit[0].collider.gameObject == corners.rup.gameObject)
				return corners.rup.gameObject;
		}
		return null; 
	}

	GameObject isRotatePosition(Vector2 position)
	{
		RaycastHit2D[] hit = Physics2D.RaycastAll(position, Vector2.zero);
		
		if ((hit.Length > 0)&&(hit[0].collider.gameObject == rotate.ico.gameObject))
			return rotate.ico.gameObject;
		return null; 
	}


	public void SetUselectedState()
	{
		sm.NewState(new RectUnselectedState());
	}

	/// <summary>
	/// Collects only bolts parented somewhere under this figure, not those reached through the
	/// hinge.
	/// </summary>
	public List<BoltController> GetConnectionsFromMe()
	{
		List<BoltController> conns = new List<BoltController>();
		
		//find in my childrens
		BoltController [] btcs = GetComponentsInChildren<BoltController>();

		if (btcs != null)
		if (btcs.Length > 0)
			conns.AddRange(btcs);
		
		return conns;
	}
	
	/// <summary>
	/// Combines the hinge's external connections, skipping null entries, with the bolts under this
	/// figure.
	/// </summary>
	public List<BoltController> GetConnections()
	{
		List<BoltController> conns = new List<BoltController>();
		
		//find in hinge
		HingeManager hm = GetComponentInChildren<HingeManager>();
		if (hm != null)
		if ((hm.ExtConnections != null)&&(hm.ExtConnections.Count > 0))
		{
			foreach(GameObject o in hm.ExtConnections)
			{
					if (o!= null)
						conns.Add(o.GetComponent<BoltController>());
			}
		}
		
		//find in my childrens
		BoltController [] btcs = GetComponentsInChildren<BoltController>();
		
		if (btcs != null)
		if (btcs.Length > 0)
			conns.AddRange(btcs);
		
		return conns;
	}


	/// <summary>
	/// Refreshes the cached list and asks each bolt to update its connection.
	/// </summary>
	public void Reconect()
	{
		connections = GetConnections();
		
		if (connections.Count > 0)
		{
			foreach(BoltController bc in connections)
			{
				bc.UpdateConnection();
			}
		}
	}

	/// <summary>
	/// Refreshes the cache and disconnects each bolt; RectScaleState calls this on entry and
	/// EnableConnectionts on exit.
	/// </summary>
	public void DisableConnectionts()
	{
		connections = GetConnections();
		
		if (connections.Count > 0)
		{
			foreach(BoltController bc in connections)
			{
				bc.Disconnect();
			}
		}
	}
	/// <summary>
	/// Destroys the child bolts at once and reports each to the build counter as a motor or a bolt.
	/// </summary>
	public void DestroyConnections()
	{
		//find in my childrens
		BoltController [] btcs = GetComponentsInChildren<BoltController>();
		
		if (btcs != null)
		if (btcs.Length > 0)
		{
			foreach(BoltController b in btcs)
		
			if (b != null)
			if (b.gameObject != null)
			{
				b.Disconnect();
				EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, b.isMotor ? BuildCounter.BuildObjectType.motor : BuildCounter.BuildObjectType.bolt);
				DestroyImmediate(b.gameObject);
			}
		}
		
		// The destroyed children are already gone here, so this re-query updates only the
		// remaining hinge connections.
		Reconect();
	}


	public void AddConnection(BoltController bc)
	{
		connections.Add(bc);
	}

	/// <summary>
	/// Reconnects the list cached by the last refresh without querying again.
	/// </summary>
	public void EnableConnectionts()
	{
		if (connections.Count > 0)
		{
			foreach(BoltController bc in connections)
			{
				bc.Connect();
			}
		}
	}
	public string RectSerialize()
	{
		RectSerialization rs = new RectSerialization(this);
		return rs.Serialize();
	}

	/// <summary>
	/// Loads the data, then passes through the scale state to rebuild handles, collider and mass
	/// before ending unselected.
	/// </summary>
	public void RectDeserialize(string [] data)
	{
		RectSerialization rs = new RectSerialization(this);
		rs.Deserialize(data);
		// Off here so loading a figure does not move it up in the ZOrder.
		updateZOrder = false;
		sm.NewState(new RectScaleState());
		sm.NewState(new RectUnselectedState());
		updateZOrder = true;
	}

	void Start () 
	{
		sm = GetComponent<FigureSM>();
		hm = rect.GetComponent<HingeManager>();
		highlight = rect.GetComponent<Highlight>();
		rectCollider = rect.GetComponent<BoxCollider2D>();
		playObject = rect.GetComponent<PlayObject>();

		SerializableObject so = GetComponent<SerializableObject>();
		if (so != null)
		{
			so.pfnOnSelect = OnSelect;
			so.pfnSerialize = RectSerialize;
		}

		EventManager.Subscribe(InputSystem.eOnInput, OnInput);
		EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
		EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStopPlay);
		EventManager.Subscribe(FigureCommon.eResetSelection, OnResetSelection);

		// Begins in the move state only if no state was set before Start ran.
		if (sm.curState == null)
		{
			sm.NewState(new RectMoveState());
		}
	}

	bool NotUILayer(Vector2 position)
	{
		return true;
	}

	/// <summary>
	/// A null object means the selection was lost: stop listening for input and unselect, but only
	/// for a figure with no parent. Otherwise listen for input and let the current state choose the
	/// next state from the part that was pressed.
	/// </summary>
	void OnSelect(InputEventData ied, GameObject go)
	{
		if (!playObject.touchable)
			return;

		if (go == null)
		{
			EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);


			if (transform.parent == null)
			{
				sm.NewState(new RectUnselectedState());
			}
		}
		else
		{
			EventManager.Subscribe(InputSystem.eOnInput, OnInput);
			
			sm.curState.OnInputDown(go);
		}
	}


	
	/// <summary>
	/// Presses reach the states through OnSelect, so here only release and move are forwarded, and
	/// only in build mode.
	/// </summary>
	public void OnInput(object arg) 
	{
		if (!playObject.touchable)
			return;

		InputEventData ied = (InputEventData)arg;
		if (!GameManager.isBuildMode)
			return;
		
		switch(ied.type)
		{
		case InputEventType.onDown:
			break;
		case InputEventType.onUp:
			sm.curState.OnInputUp();
			break;
		case InputEventType.onMove:
			sm.curState.OnInputMove(ied.position);
			break;
		}
	}


	/// <summary>
	/// Colliders to ignore: those on the rect's own layer when it is not the default layer, and any
	/// on nonColliderLayer.
	/// </summary>
	bool isInBreakList(GameObject gObject)
	{
		if (gObject.layer != Layers.DefaultLayer)
		if (rect.layer == gObject.layer)
			return true;

		if (gObject.layer == Layers.nonColliderLayer)
			return true;

		return false;
	}


	/// <summary>
	/// Box centred on the rect, sized by the sprite and turned by its z angle.
	/// </summary>
	public Collider2D [] GetOverlapedObjects()
	{
		SpriteRenderer sr = rect.GetComponent<SpriteRenderer>();

		return Physics2D.OverlapBoxAll(rect.transform.position, sr.size, rect.transform.rotation.eulerAngles.z);
	}


	/// <summary>
	/// True as soon as one overlapping collider is neither ignored nor the rect itself.
	/// </summary>
	bool CheckTouching()
	{
		if (rect != null)
		{

			Collider2D [] collidersOBJ = GetOverlapedObjects();

			foreach(Collider2D c in collidersOBJ)
			{
				if (!isInBreakList(c.gameObject))
				if (c.gameObject != rect)
				{
					return true;
				}
			}
			return false;
		}
		return false;
	}


	private void Update()
	{
		if (GameController.instance != null)
		if ((GameController.instance.buildMode)&&(checkCollider))
		{
			highlight.errorState = CheckTouching();
		}

	}
	

	/// <summary>
	/// Starting play drops any selection.
	/// </summary>
	void OnStartPlay(object arg) 
	{
		sm.NewState(new RectUnselectedState());
	}
	
	void OnStopPlay(object arg) 
	{
        
	}

	void OnResetSelection(object arg)
	{
		sm.NewState(new RectUnselectedState());
	}

	/// <summary>
	/// Stops the current state so it can undo its view and connection changes, then removes every
	/// subscription made in Start.
	/// </summary>
	void OnDestroy()
	{
		if (sm != null)
			sm.curState.Stop();

		EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
		EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStopPlay);
		EventManager.Unsubscribe(FigureCommon.eResetSelection, OnResetSelection);
	}
}
