/*
 * Groups four object references for the up, down, left and right sides.
 */
using System;
using UnityEngine;

[Serializable]
public class CircleLines
{
	[SerializeField] public GameObject up;
	[SerializeField] public GameObject down;
	[SerializeField] public GameObject left;
	[SerializeField] public GameObject right;
}
