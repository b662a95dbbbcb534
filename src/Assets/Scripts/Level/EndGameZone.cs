/*
 * A component that holds only the name of the end-zone event.
 */
using UnityEngine;

public class EndGameZone : MonoBehaviour
{
    public static string eInEndZone = "eInEndZone";
}
