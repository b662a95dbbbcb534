/*
 * A component with no members of its own; Unity adds a BuildCounter to any object that carries it.
 */
using UnityEngine;

[RequireComponent(typeof(BuildCounter))]
public class RectangleDisable : Singleton<RectangleDisable>
{
}
