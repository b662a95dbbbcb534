/*
 * Holds the list of external bolt objects connected to this body.
 */
using UnityEngine;
using System.Collections.Generic;

public class HingeManager : MonoBehaviour
{
	public List<GameObject> ExtConnections = new List<GameObject>();
}
