/*
 * An empty component reached through its Singleton base.
 */
using UnityEngine;

public class MotorButton : Singleton<MotorButton>
{
}
