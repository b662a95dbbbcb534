/*
 * Groups four object references for the left and right, up and down corners.
 */
using System;
using UnityEngine;

[Serializable]
public class CircleCorners
{
	[SerializeField] public GameObject lup;
	[SerializeField] public GameObject ldown;
	[SerializeField] public GameObject rup;
	[SerializeField] public GameObject rdown;
}
