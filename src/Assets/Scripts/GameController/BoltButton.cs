/*
 * An empty singleton component with no members of its own.
 */
using UnityEngine;

public class BoltButton : Singleton<BoltButton>
{
}
