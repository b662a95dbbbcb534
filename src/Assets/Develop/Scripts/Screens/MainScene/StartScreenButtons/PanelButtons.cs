/*
 * After a two-second delay, turns the hinge motor on at speed -60, then stops it once the panel's
 * z rotation leaves the 180–360 degree range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PanelButtons : MonoBehaviour {
    public HingeJoint2D joint;
    public float z;

    IEnumerator ShowPanel() {
        yield return new WaitForSeconds(2);
        JointMotor2D motor = joint.motor;
        motor.motorSpeed = -60;
        joint.motor = motor;
        z = transform.rotation.eulerAngles.z;

        // eulerAngles.z lies in 0..360, so a start angle from 0 to 180 stops the motor at once.
        while (z > 180 && z < 360) {
            z = transform.rotation.eulerAngles.z;
            yield return 0;
        }

        motor.motorSpeed = 0;
        joint.motor = motor;
    }
	// Use this for initialization
	void Start () {
        StartCoroutine(ShowPanel());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
