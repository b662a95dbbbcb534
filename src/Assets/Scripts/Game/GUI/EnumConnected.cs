/*
 * Finds the play objects linked to a body through bolts, walking breadth-first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnumConnected
{
	/// <summary>
	/// Neighbours are the bodies of bolts in the hinge manager's external list plus the targets of
	/// bolts this body carries; entries may be null.
	/// </summary>
	static List<GameObject> Joined(GameObject body)
	{
		List<GameObject> joined = new List<GameObject>();

		HingeManager hm = body.GetComponent<HingeManager>();
		if (hm != null)
		{
			foreach (GameObject bolt in hm.ExtConnections)
			{
				if (bolt != null)
					joined.Add(bolt.GetComponent<BoltController>().connectedFrom);
			}
		}

		foreach (BoltController bc in body.GetComponentsInChildren<BoltController>())
		{
			joined.Add(bc.connectedTo);
		}

		return joined;
	}

	public static List<GameObject> Enum(GameObject body)
	{
		List<GameObject> bodies = new List<GameObject>();
		bodies.Add(body);

		// The list doubles as the queue and Contains stops cycles; the starting body is kept even
		// without a PlayObject.
		for (int i = 0; i < bodies.Count; ++i)
		{
			foreach (GameObject go in Joined(bodies[i]))
			{
				if (go != null && go.GetComponent<PlayObject>() != null && !bodies.Contains(go))
					bodies.Add(go);
			}
		}

		return bodies;
	}
}
