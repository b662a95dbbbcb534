/*
 * Component that drives a polygon figure. It hit-tests its corner, rotate and body handles,
 * forwards build-mode input to the current FigureSM state, and sets an error highlight while the
 * polygon collider touches a collider outside its break list. Start caches components from the
 * polygon child, hooks up the serialization and selection callbacks, and subscribes to input,
 * play, stop and reset-selection events, all of which OnDestroy removes. Cloning and
 * deserialization pass through the scale state before settling in the move or unselected state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolygonController : MonoBehaviour {

	public FigureSM sm;

	public GameObject polygon;
	public RectCorners corners;
	public RectLines lines;
	public RectRotate rotate;
	public HingeManager hm;
	public Highlight highlight;

	private PolygonCollider2D polygonCollider;
	private PlayObject playObject;
	public float cornerIcoShift = 0.5f, rotateIcoShift = 1.5f;
	public float minScaleSize = 0.2f;
	public bool updateZOrder = true;
	public bool checkCollider = true;
	public float minSize = 2f;
	/// <summary>
	/// Reused buffer for GetContacts, which limits each check to at most 16 contacts.
	/// </summary>
	Collider2D[] touchColliders = new Collider2D[16];

	/// <summary>
	/// Copies scale and rotation from clone, then enters the scale state before the move state.
	/// </summary>
	public void MakeAsClone(GameObject clone) {
		transform.localScale = clone.transform.localScale;
		transform.rotation = clone.transform.rotation;
		sm.NewState(new PolygonScaleState());
		sm.NewState(new PolygonMoveState());
	}

	/// <summary>
	/// Checks in priority order: corners, then the rotate icon, then the polygon body. Each check
	/// runs only if its handle is active in the hierarchy and compares only the first raycast hit.
	/// </summary>
	public GameObject isMyPosition(Vector2 position) {
		GameObject go = null;
		if (corners.ldown.gameObject.activeInHierarchy) {
			go = isCornerPosition (position);
			if (go != null) {
				return go;
			}
		}
		if (rotate.ico.gameObject.activeInHierarchy) {
			go = isRotatePosition (position);
			if (go != null)
				return go;
		}
		if (polygon.gameObject.activeInHierarchy) {
			go = isPolygonPosition (position);
		}
		return go;
	}

	GameObject isPolygonPosition(Vector2 position) {
		RaycastHit2D[] hitArray = Physics2D.RaycastAll (position, Vector2.zero);
		if (hitArray.Length > 0 )  {
			if ( hitArray[0].collider.gameObject == polygon.gameObject) { 
				return polygon.gameObject;
			}
		}
		return null;
	}

	GameObject isCornerPosition(Vector2 position) {
		RaycastHit2D[] hitArray = Physics2D.RaycastAll (position, Vector2.zero);
		if (hitArray.Length > 0) {
			if (hitArray [0].collider.gameObject == corners.ldown.gameObject) {
				return corners.ldown.gameObject;
			} else if (hitArray [0].collider.gameObject == corners.lup.gameObject) {
				return corners.lup.gameObject;
			} else if (hitArray [0].collider.gameObject == corners.rdown.gameObject) {
				return corners.rdown.gameObject;
			} else if (hitArray [0].collider.gameObject == corners.rup.gameObject) {
				return corners.rup.gameObject;
			}
		}
		return null;
	}

	GameObject isRotatePosition(Vector2 position) {
		RaycastHit2D[] hitArray = Physics2D.RaycastAll (position, Vector2.zero);
		if (hitArray.Length > 0) {
			if (hitArray [0].collider.gameObject == rotate.ico.gameObject) {
				return rotate.ico.gameObject;
			} 
		}
		return null;
	}

	/// <summary>
	/// Combines bolts reached through the child HingeManager's external connections with bolts
	/// among this object's children. A connection that has no BoltController adds a null entry.
	/// </summary>
	public List<BoltController> GetConnections() {
		List<BoltController> bcList = new List<BoltController> ();
		HingeManager hm = GetComponentInChildren<HingeManager> ();
		if (hm != null && hm.ExtConnections!=null && hm.ExtConnections.Count >0 ) {
			foreach (GameObject go in hm.ExtConnections) {
				if (go != null) {
					bcList.Add (go.GetComponent<BoltController> ());
				}
			}
		}
		BoltController[] controllers = GetComponentsInChildren<BoltController>();
		if (controllers != null && controllers.Length > 0) {
			bcList.AddRange (controllers);
		}
		return bcList;
	}

	public string PolygonSerialize() {
		PolygonSerialization data = new PolygonSerialization (this);
		return data.Serialize();
	}

	/// <summary>
	/// updateZOrder is held false only during the two state switches and is restored afterwards.
	/// </summary>
	public void PolygonDeserialize(string[] data) {
		PolygonSerialization serData = new PolygonSerialization (this);
		serData.Deserialize (data);

		updateZOrder = false;
		sm.NewState(new PolygonScaleState());
		sm.NewState(new PolygonUnselectedState());
		updateZOrder = true;
	}

	void Start () {
		sm = GetComponent<FigureSM> ();
		
		hm = polygon.GetComponent<HingeManager> ();
		highlight = polygon.GetComponent<Highlight> ();
		polygonCollider = polygon.GetComponent<PolygonCollider2D> ();
		playObject = polygon.GetComponent<PlayObject> ();

		SerializableObject so = GetComponent<SerializableObject>();
		if (so != null) {
			so.pfnOnSelect = this.OnSelect;
			so.pfnSerialize = PolygonSerialize;
		}
		EventManager.Subscribe (InputSystem.eOnInput, this.OnInput);
		
		EventManager.Subscribe (StartPlayButton.eOnPlayButton, this.OnStartPlay);
		EventManager.Subscribe (StartPlayButton.eOnStopButton, this.OnStopPlay);
		EventManager.Subscribe (FigureCommon.eResetSelection, this.OnResetSelection);
		// Keeps any state set before Start runs; otherwise the figure begins in the move state.
		if (sm.curState == null) {
			sm.NewState (new PolygonMoveState());
		}
	}

	/* ------------------------------ INPUT LISTENER ---------------------------- */
	bool NotUILayer(Vector2 position) {
		return true;
	}
		
	/// <summary>
	/// Untouchable objects ignore selection entirely. A null object stops input forwarding and, if
	/// the polygon has no parent, switches it to the unselected state.
	/// </summary>
	void OnSelect(InputEventData ied, GameObject go) {
		if (!playObject.touchable) {
			return;
		}
		if (go != null) {
			EventManager.Subscribe (InputSystem.eOnInput, this.OnInput);
			sm.curState.OnInputDown (go);
		} else {
			EventManager.Unsubscribe (InputSystem.eOnInput, this.OnInput);
			if (transform.parent == null ) {
				sm.NewState (new PolygonUnselectedState ());
			}
		}
	}

	/// <summary>
	/// Presses are dropped here because they arrive through OnSelect. Nothing is forwarded outside
	/// build mode.
	/// </summary>
	public void OnInput(object arg) {
		if (!playObject.touchable) {
			return;
		}
		InputEventData ied = (InputEventData) arg;
		if (GameManager.isBuildMode) {
			switch (ied.type) {
			case InputEventType.onDown:
				break;
			case InputEventType.onUp:
				sm.curState.OnInputUp ();
				break;
			case InputEventType.onMove:
				sm.curState.OnInputMove (ied.position);
				break;
			}
		}
	}

	/// <summary>
	/// Skips colliders that share the polygon's non-default layer, and anything on the non-collider
	/// layer. For example, two figures on the default layer still count as touching.
	/// </summary>
	bool isInBreakList(GameObject gObject) {
		if (gObject.layer != Layers.DefaultLayer && polygon.layer == gObject.layer) {
			return true;
		}
		if (gObject.layer == Layers.nonColliderLayer) {
			return true;
		}
		return false;
	}


	public int GetOverlapedObjects() {
		return polygonCollider.GetContacts(touchColliders);
	}

	/// <summary>
	/// True at the first contact that is outside the break list and is not the polygon itself.
	/// </summary>
	bool CheckTouching() {
		int contactCount = GetOverlapedObjects ();
		for (int i = 0; i < contactCount; i ++) {
				if (touchColliders [i] != null && touchColliders [i].gameObject != null) {
					if (!isInBreakList (touchColliders [i].gameObject)) {
						if (touchColliders [i].gameObject != polygon) {
							return true;
						}
					}
				}
			}
		return false;
	}

	/// <summary>
	/// The error flag follows touching only in build mode and only while checkCollider is set.
	/// </summary>
	void Update() {
		if (GameController.instance != null && GameController.instance.buildMode) {
			if (checkCollider) {
				highlight.errorState = CheckTouching ();
			}
		}
	}

	void OnStartPlay(object arg) {		
		sm.NewState(new PolygonUnselectedState());		
	}

	void OnStopPlay(object arg) {
	}

	void OnResetSelection(object arg) {
		sm.NewState (new PolygonUnselectedState ());
	}

	void OnDestroy() {
		if (sm != null) {
			sm.curState.Stop ();
		}
		EventManager.Unsubscribe (InputSystem.eOnInput, this.OnInput);	
		EventManager.Unsubscribe (StartPlayButton.eOnPlayButton, this.OnStartPlay);
		EventManager.Unsubscribe (StartPlayButton.eOnStopButton, this.OnStopPlay);
		EventManager.Unsubscribe (FigureCommon.eResetSelection, this.OnResetSelection);	
	}
}
