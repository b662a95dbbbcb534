/*
 * Physics settings for a figure that switch between building and playing. Activate swaps the
 * Rigidbody2D body type and sets whether the collider acts as a trigger. HaveCollisions reports an
 * overlap with another non-fixed figure, but only while this body has no external hinge
 * connections. GetSize returns four corner points, computed from size for fixed-size objects or
 * read from the parent rect or circle controller's corner handles.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody2D))]
public class PlayObject : MonoBehaviour {

	public bool fixedSize;
	public Vector2 size;
	public bool isRect;

	public bool touchable = true;
	public bool colliderEnable = true;

	public RigidbodyType2D typeInPlay = RigidbodyType2D.Dynamic;
	public RigidbodyType2D typeInBuild = RigidbodyType2D.Static;

	private Rigidbody2D rigidBody;

	public Collider2D myCollider;

	/// <summary>
	/// Activate depends on these cached references; before Start runs, Activate does nothing
	/// because rigidBody is still null.
	/// </summary>
	void Start() {
		rigidBody = GetComponent<Rigidbody2D> ();
		myCollider = GetComponent<Collider2D>();
	}

	public bool HaveCollisions() {
		if (!fixedSize) {
			HingeManager hm = GetComponent<HingeManager> ();
			if (hm != null && hm.ExtConnections!= null && hm.ExtConnections.Count == 0) {
				Collider2D[] hitArray = null;
				RectController rc = GetComponentInParent<RectController> ();
				if (rc != null) {
					hitArray = rc.GetOverlapedObjects ();
				}
				if (hitArray != null) {
					foreach (Collider2D col in hitArray) {
						if (col != myCollider) {
							PlayObject po = col.gameObject.GetComponent<PlayObject> ();
							if (po != null && !po.fixedSize) {
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	public Vector2[] GetSize() {
		Vector2[] ret = new Vector2[4];
		if (fixedSize) {
			Vector2 poz = transform.position;
			// Corners are ordered right-up, right-down, left-down, left-up. For example, position
			// (0,0) and size (2,4) give (1,2), (1,-2), (-1,-2) and (-1,2).
			ret[0] = poz + new Vector2(size.x/2, size.y/2);
			ret[1] = poz + new Vector2(size.x/2, -size.y/2);
			ret[2] = poz + new Vector2(-size.x/2, -size.y/2);
			ret[3] = poz + new Vector2(-size.x/2, size.y/2);
			return ret;
		} else {
			if (isRect) {
				{
					if (transform.parent != null) {
						RectController rc = transform.parent.GetComponent<RectController> ();
						if (rc != null) {
							// Order here is left-up, right-up, left-down, right-down. Without a
							// matching parent controller, all four points stay at zero.
							ret [0] = rc.corners.lup.transform.position;
							ret [1] = rc.corners.rup.transform.position;
							ret [2] = rc.corners.ldown.transform.position;
							ret [3] = rc.corners.rdown.transform.position;
						}
					}
				}
			} else {
				if (transform.parent != null) {
					CircleController cc = transform.parent.GetComponent<CircleController> ();
					if (cc != null) {
						ret [0] = cc.corners.lup.transform.position;
						ret [1] = cc.corners.rup.transform.position;
						ret [2] = cc.corners.ldown.transform.position;
						ret [3] = cc.corners.rdown.transform.position;
					}
				}
			}
		}
		return ret;
	}

	public string Serialize() {
		return "1";
	}

	public static string eResetSelections = "eResetSelections";
		
	public void Activate(bool isActve) {
		// Fixed-size objects that cannot be touched keep their body type and trigger setting in
		// both modes.
		if (fixedSize && !touchable) {
			return;
		}
		if (rigidBody != null) {
			if (isActve) {
				rigidBody.bodyType = typeInPlay;
				if (colliderEnable)
				{
					myCollider.isTrigger = false;
				}
			}
			else {
				rigidBody.bodyType = typeInBuild;
				if (colliderEnable)
				{
					myCollider.isTrigger = true;
				}
			}
		}
	}
}
