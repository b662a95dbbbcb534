/*
 * Component that drives a pen figure. It owns the FigureSM, forwards input events to the current
 * state, and attaches the pen by reparenting it under an object that has a HingeManager, found
 * with a point raycast. Awake caches the collider and state machine that the states' Start methods
 * read. Start enters the move state if none is set and hooks up the serialization and selection
 * callbacks. Deserialization restores the position and the connected handle, then chooses the
 * connected or selected state.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (FigureSM))]
public class PenController : MonoBehaviour {


	public FigureSM sm;
	public GameObject icon;
	public GameObject select;
	public GameObject active;

	public List<GameObject> connectionList;
	public GameObject connectedTo;
	
	private Transform myTransform;
	public SpriteRenderer colodID;
	public CircleCollider2D cCollider;

	/// <summary>
	/// Point raycast at position: only the first hit is examined, and a hit on either the icon or
	/// the selection outline reports the icon.
	/// </summary>
	public GameObject isMyPosition(Vector2 position) {
		RaycastHit2D[] hitArray = Physics2D.RaycastAll (position, Vector2.zero);
		if (hitArray == null || hitArray.Length == 0) {
			return null;
		}
		GameObject go = hitArray[0].collider.gameObject;
		if (hitArray.Length > 0) {
			if (go == icon || go == select ) {
				return icon;
			}
		}
		return null;
	}

	public string PenSerialize() {
		PenSerialization data = new PenSerialization (this);
		data.UpdateData ();
		return data.Serialize();
	}

	/// <summary>
	/// Returns the body of the SerializableObject whose handle matches. If none matches, the
	/// background panel object is returned, and the pen is then attached to it.
	/// </summary>
	private GameObject GOByHandle(int handle) {
		SerializableObject[] list_objs = GameObject.FindObjectsOfType<SerializableObject>();
		for (int i=0; i< list_objs.Length; i++) {
			if (list_objs[i].handle == handle) {
				return list_objs[i].gameObject.GetComponent<SerializableObject>().body;
			}
		}
		return BackgroundPanel.instance.gameObject;
	}

	/// <summary>
	/// Returns the first raycast hit at position that carries a HingeManager.
	/// </summary>
	public bool CanConnect(Vector2 position, out GameObject goTo) {
		goTo = null;
		RaycastHit2D[] hitArray = Physics2D.RaycastAll (position, Vector2.zero);
		List<GameObject> goList = new List<GameObject> ();
		GameObject[] nconn = new GameObject[2];
		if (hitArray.Length >= 1) {
			for (int i = 0; i < hitArray.Length; i++) {
				GameObject go = hitArray [i].collider.gameObject;
				if (go.GetComponent<HingeManager>()!=null) {
					goTo = go;
					return true;
				}
			}
		}
		return false;
	}
	private void Awake () {
		connectionList = new List<GameObject> ();
		cCollider = icon.GetComponent<CircleCollider2D>();
		sm = GetComponent<FigureSM> ();
	}

	private void Start () {
		myTransform = gameObject.transform;
		if (sm.curState == null) {
			sm.NewState (new PenMoveState ());
		}				
		
		SerializableObject so = GetComponent<SerializableObject>();
		if (so != null) {
			so.pfnSerialize = this.PenSerialize;
			so.pfnOnSelect = this.OnSelect;
		}

		EventManager.Subscribe (InputSystem.eOnInput, this.OnInput);
	}

	/// <summary>
	/// Rotates by angle in radians. For example, (1,0) at π/2 gives x = 1·0 + 0·1 = 0 and y = -1·1
	/// + 0·0 = -1, so the result is (0,-1).
	/// </summary>
	public Vector2 GetPositionByRotate(Vector2 inputPos, float angle) {
		Vector2 outPos;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		outPos.x = inputPos.x * cos + inputPos.y * sin;
		outPos.y = -inputPos.x * sin + inputPos.y * cos;
		return outPos;
	}

	public void AddHint(GameObject to) {
		if (to == null) {
			return;
		}
		gameObject.transform.parent = to.transform;
		connectedTo = to;
	}

	/// <summary>
	/// Succeeds only if the hinge object also has a Highlight; on success the pen is reparented
	/// under it.
	/// </summary>
	public bool Connect(Vector2 position) {
		GameObject goTo;
		if (CanConnect (position, out goTo)) {
			Highlight high = goTo.GetComponent<Highlight> ();
			if (high != null) {
				AddHint (goTo);
				return true;
			}
		}
		return false;
	}
		
	public void Disconnect() {
		connectedTo = null;
		transform.parent = null;
	}

	/// <summary>
	/// Reconnects at the pen's own position. On failure the pen stays detached and becomes
	/// selected; on success the current state is left as it is.
	/// </summary>
	public void Connect() {
		if (gameObject == null) {
			return;
		}
		if (ZOrder.instance != null) {
			ZOrder.instance.UpInZOrder (gameObject);
		}
		if (!Connect (transform.position)) {
			sm.NewState (new PenSelectedState ());
		}
	}

	public void SetConnected() {
		sm.NewState (new PenConnectedState ());
	}

	public void UpdateConnection() {
		Disconnect ();
		Connect ();
	}

	public void PenDeserialize(string[] data) {
		PenSerialization serData = new PenSerialization (this);
		serData.Deserialize (data);

		AddHint (GOByHandle (serData.to));

		if (connectedTo == null) {
			sm.NewState (new PenSelectedState());
			GetComponent<Highlight> ().errorState = true;
		}
		else {
			sm.NewState (new PenConnectedState ());
		}
	}

	/// <summary>
	/// Cancels the direct parent's scale. For example, a parent scaled (2,4) gives the pen
	/// (0.5,0.25).
	/// </summary>
	void Update () {
		if (myTransform.parent == null) {
			myTransform.localScale = new Vector3 (1, 1, 1);
		} else {
			Vector3 pS = myTransform.parent.transform.localScale;
			myTransform.localScale = new Vector3 (1/pS.x, 1/pS.y, 1);
		}
	}

	bool NotUILayer(Vector2 position) {
		return !BuildPanel.IsMyPlace(position);
	}

	/// <summary>
	/// A null object means the press landed elsewhere, so input stops being forwarded until the
	/// next selection.
	/// </summary>
	void OnSelect(InputEventData ied, GameObject go) {
		if (go != null) {
			EventManager.Subscribe (InputSystem.eOnInput, this.OnInput);
			sm.curState.OnInputDown (go);
		} else {
			EventManager.Unsubscribe (InputSystem.eOnInput, this.OnInput);
		}
	}

	/// <summary>
	/// Presses are not handled here because they reach the state through OnSelect.
	/// </summary>
	void OnInput(object arg) {
		InputEventData ied = (InputEventData) arg;
		switch (ied.type) {
		case InputEventType.onUp:
			sm.curState.OnInputUp ();
			break;
		case InputEventType.onMove:
			sm.curState.OnInputMove(ied.position);
			break;
		}
	}

	void OnDisable() {
		EventManager.Unsubscribe (InputSystem.eOnInput, this.OnInput);
		if (sm != null && sm.curState != null) {
			sm.curState.Stop();
		}
	}
}
