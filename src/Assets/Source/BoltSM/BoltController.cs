/*
 * Owns a bolt or motor. It finds two overlapping HingeManager parts under a point and joins them
 * with a HingeJoint2D added to the first part, anchored at the bolt's position, then parents the
 * bolt to that part. Presses reach the current FigureState through OnSelect, release and move
 * input through OnInput, and the states call back into Connect, Disconnect and the view fields.
 * Motor bolts drive their hinge motor from eMotorAction events that match their motorID.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MotorActionEvent
{
	public int	id;
	public float speed;

	public MotorActionEvent(int id, float speed)
	{
		this.id	   = id;
		this.speed = speed;
	}
}

[RequireComponent(typeof(FigureSM))]
public class BoltController : MonoBehaviour
{
	public static string eMotorAction = "eMotorAction";
	
	public FigureSM				sm;                      // Figure state machine
	public float				maxSpeed		= 50f;
	public float				centerAccuracy	= 0.3f;	 // Accuracy for center connection mutch
	public GameObject 			boltIco;
	public GameObject			select;
	public GameObject			active;
	public List<GameObject>		connectionList;          // List of all conections, other bolts or connecting stick
	public HingeJoint2D			hinge;                   // The one that connected to object (or stick)
	public GameObject 			connectedFrom;           // GameObject into joint connected from
	public GameObject 			connectedTo;             // GameObject into joint connected to
	public bool					isMotor;                 // Determines if the liver is a motor and can be move
    private int                 _motorID;                // Motor id for bind event
    public SpriteRenderer       colodID;                 // Sprite colored by motor id
	public CircleCollider2D		cCollider;
    public Color[]              id2Color;
    /// <summary>
    /// Values not below id2Color.Length are ignored and keep the previous id. Otherwise the id
    /// tints both the colodID sprite and the active indicator.
    /// </summary>
    public int motorID
    {
        get { return this._motorID; }
        set
        {
            if (value < this.id2Color.Length)
            {
                this.colodID.color = this.id2Color[value];
                this.active.GetComponent<SpriteRenderer>().color = this.id2Color[value];
                this._motorID = value;
            }
        }
    }

	public GameObject isMyPosition(Vector2 position)
	{
		// A zero direction makes the ray hit only colliders overlapping the point, and only the
		// first hit is compared with the icon and select objects.
		RaycastHit2D[] hit2D = Physics2D.RaycastAll(position, new Vector2(0, 0));
		if(hit2D == null || hit2D.Length == 0) return null;
		GameObject go = hit2D[0].collider.gameObject;
		if(hit2D.Length > 0) {
			if(go == boltIco || go == select)
				return boltIco;
		}
		return null;
	}

	//serialization methods
	public string BoltSerialize()
	{
		BoltSerialization bs = new BoltSerialization(this);
		bs.UpdateData();
		return bs.Serialize();
	}

	/// <summary>
	/// Maps a saved handle back to the body of the SerializableObject that carries it, falling back
	/// to the background panel when no handle matches.
	/// </summary>
	private GameObject GOByHandle(int handle)
	{
		SerializableObject[] SOs = GameObject.FindObjectsOfType<SerializableObject>();
		foreach (SerializableObject so in SOs) {
			if(so.handle == handle) 
				return so.gameObject.GetComponent<SerializableObject>().body;
		}

		return BackgroundPanel.instance.gameObject;
	}

	//connection methods
	public bool CanConnect(Vector2 position, out GameObject goFrom, out GameObject goTo)	// Connect to argument position or find
	{
		goFrom = null;
		goTo = null;
		
		//search two HingeManager figures at position
		RaycastHit2D[] hit2D = Physics2D.RaycastAll(position, new Vector2(0, 0));
		GameObject[] hitGO = new GameObject[2];
		int 		 goID = 0;
		// Fewer than two hits means no pair can exist. Otherwise the first two HingeManager hits
		// in raycast order become from and to.
		if(hit2D.Length >= 2) {					// search figures with HingeManager object
			for(int i = 0; i < hit2D.Length; i++) {
				if(hit2D[i].collider.gameObject.GetComponent<HingeManager>() != null) {
					hitGO[goID++] = hit2D[i].collider.gameObject;
					if(goID >= 2) {			//  two HingeManager founded
						goFrom = hitGO[0];
						goTo = hitGO[1];
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Rotates the vector by minus the angle, taking a world offset into the local frame of a body
	/// rotated by that angle. For example, (1,0) at 90 degrees gives (0,-1).
	/// </summary>
	public Vector2 GetPositionByRotate(Vector2 inputPos, float angle)
	{
		Vector2 res;
		float nCos = Mathf.Cos(angle);						//miracle function for rotation
		float nSin = Mathf.Sin(angle);
		res.x = (inputPos.x * nCos) + (inputPos.y * nSin);
		res.y = (-inputPos.x * nSin) + (inputPos.y * nCos);
		return res;
	}

	public void AddHint(GameObject from, GameObject to)	// Connect two gameObjects
	{
		if(from == null || to == null) return;
		HingeJoint2D hinge = from.AddComponent<HingeJoint2D>();	// Add hinge joint2d
		hinge.connectedBody = to.GetComponent<Rigidbody2D>();
		Vector2 curPosVector = (Vector2)from.transform.position;
		// The anchor is the bolt's offset from the source part, expressed in that part's rotated
		// frame.
		Vector2 anchorPos = GetPositionByRotate((Vector2)this.transform.position - curPosVector, from.transform.eulerAngles.z * Mathf.Deg2Rad);
		SerializableObject so = from.GetComponentInParent<SerializableObject>();
		// Near the center of a circle part the anchor snaps to zero and the bolt moves onto the
		// center. With accuracy 0.3, an offset of (0.2,-0.1) snaps and (0.4,0) does not.
		if(so != null && so.type == SerializableObject.SerializebleType.circle &&
		   Mathf.Abs(anchorPos.x) < centerAccuracy && Mathf.Abs(anchorPos.y) < centerAccuracy) //connect to center of circle
		{
			anchorPos.x = 0;
			anchorPos.y = 0;
			Vector3 pos = from.transform.position;
			pos.z = this.transform.position.z;
			this.transform.position = pos;
		}
		PlayObject po = from.GetComponent<PlayObject>();
		// For non-rect play objects the anchor is divided by the part's local scale.
		if(po != null && !po.isRect) {							// additional math if connected to circle
			Debug.Log("Connect to circle");
			hinge.anchor = new Vector2(anchorPos.x / from.transform.localScale.x, anchorPos.y / from.transform.localScale.y);
		}
		else
			hinge.anchor = new Vector2(anchorPos.x, anchorPos.y);
		
		this.transform.parent = from.transform;					// binding this bolt to parrent
		this.hinge = hinge;										// store hinge
		
		hinge.useMotor = isMotor;								// use motor hinge
		if(isMotor) {
			JointMotor2D jm = hinge.motor;
            // Only the torque is set here; the motor speed comes later from OnMotorAction.
            jm.maxMotorTorque = 200;
			hinge.motor = jm;
		}
		
		HingeManager hm = to.GetComponent<HingeManager>();		// get hinge manager to connect
		// Registering in the target's ExtConnections lets Disconnect remove the same entry later.
		hm.ExtConnections.Add(this.gameObject);					// add this hinge to hinge manager external connections
		
		connectedFrom = from;
		connectedTo = to;
	}

	public bool Connect(Vector2 position)
	{
		GameObject goFrom, goTo;
		if(CanConnect(position, out goFrom, out goTo))
		{
            Highlight hgFrom = goFrom.GetComponent<Highlight>();
			Highlight hgTo = goTo.GetComponent<Highlight>();

			// Both parts must carry a Highlight, or no hinge is added and false is returned.
			if(hgFrom != null && hgTo != null)
			{	
				AddHint(goFrom, goTo);
				return true;			
			}
		}	
		return false;
	}

	public void Disconnect()
	{
		// Does nothing when no hinge is stored. Otherwise it clears every link made by AddHint and
		// unparents the bolt.
		if(hinge != null) {
			Destroy(hinge);		// unbind this hinge then connect
			if(connectedTo != null)
				connectedTo.GetComponent<HingeManager>().ExtConnections.Remove(this.gameObject);
			connectedFrom = null;
			connectedTo = null;
			hinge = null;
			this.transform.parent = null;
		}
	}
	
	/// <summary>
	/// Tries to connect at the bolt's current position. Only failure changes the state, to
	/// selected, and success leaves the state as it was.
	/// </summary>
	public void Connect()
	{
		if(this.gameObject != null) {
			if(ZOrder.instance != null) {
				ZOrder.instance.UpInZOrder(this.gameObject);
			}
            
			if(!Connect(this.transform.position))
				sm.NewState(new BoltSelectedState());
		}
	}

	public void SetConnected() {
		sm.NewState(new BoltConnectedState());
	}

	public void UpdateConnection() {
		Disconnect();
		Connect();
	}

	public void BoltDeserialize(string[] data) {
		BoltSerialization bs = new BoltSerialization(this);
		bs.Deserialize(data);
		AddHint(GOByHandle(bs.from), GOByHandle(bs.to));

		// A missing end, or both ends resolving to the same object, puts the bolt in the selected
		// state with the error look.
		if(connectedFrom == null || connectedTo == null ||
		   connectedFrom == connectedTo) {
			sm.NewState(new BoltSelectedState());
			GetComponent<Highlight>().errorState = true;
		}
		else
			sm.NewState(new BoltConnectedState());

		if(isMotor) 
		{
			PlayPanel.instance.EnableMotorSwitch(motorID);
		}
	}

    // ================================================================================
	// UNITY MONO METHODS
	void Awake()
	{
		connectionList = new List<GameObject>();
		cCollider = boltIco.GetComponent<CircleCollider2D>();
		sm = GetComponent<FigureSM>();
	}
	void Start()
	{
		// A new bolt starts in the move state, while a state already set earlier is kept.
		if(sm.curState == null)
			sm.NewState(new BoltMoveState());
		SerializableObject so = GetComponent<SerializableObject>();
		if(so != null) {
			so.pfnSerialize = BoltSerialize;
			so.pfnOnSelect = OnSelect;
		}
		EventManager.Subscribe(InputSystem.eOnInput, OnInput);
		EventManager.Subscribe(eMotorAction, OnMotorAction);
	}
	bool NotUILayer(Vector2 position)
	{ return !BuildPanel.IsMyPlace(position); }
	/// <summary>
	/// A null object drops the input subscription, and any other object subscribes and forwards the
	/// press to the current state.
	/// </summary>
	void OnSelect(InputEventData ied, GameObject go)			// Object select
	{
		if(go == null) {
			EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		} else {
			EventManager.Subscribe(InputSystem.eOnInput, OnInput);
			sm.curState.OnInputDown(go);
		}
	}
	void OnInput(System.Object arg)				// listener on input
	{
		InputEventData ied = (InputEventData)arg;
		// Only release and move are handled here; presses arrive through OnSelect.
		switch(ied.type) {
			case InputEventType.onUp:
			{
				sm.curState.OnInputUp();
				break;
			}
			case InputEventType.onMove:
			{
				sm.curState.OnInputMove(ied.position);
				break;
			}
		}
	}
	void OnMotorAction(System.Object arg)
	{
		MotorActionEvent e = (MotorActionEvent)arg;
		if(e.id == motorID && isMotor && hinge != null) {
			JointMotor2D jm = hinge.motor;
			// Speed is scaled by maxSpeed, so with the default 50 an event speed of 0.5 gives 25.
			jm.motorSpeed = e.speed * maxSpeed;
			hinge.motor = jm;
		}
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
		EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
		EventManager.Unsubscribe(eMotorAction, OnMotorAction);
		// Stopping the current state releases whatever events that state subscribed to.
		if(this.sm != null && this.sm.curState != null) {
			this.sm.curState.Stop();
			if(isMotor && this.gameObject != null && MotorsManager.instance != null)
				MotorsManager.instance.OnDeleteMotor(this.gameObject);
		}
	}
}
