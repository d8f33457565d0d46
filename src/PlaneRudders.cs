/*
 * Each physics step, rotates the four control surfaces between their reference poses from the
 * PlaneSimulation steering input. The joystick's tilt then follows from the resulting rudder
 * angles.
 */
using UnityEngine;

public class PlaneRudders : MonoBehaviour {

	public GameObject RearRudder;
	public GameObject SideRudder;
	public GameObject RightRudder;
	public GameObject LeftRudder;
	public GameObject Joystick;

	public Transform rudderUp;
	public Transform rudderDown;
	public Transform rudderRight;
	public Transform rudderLeft;

	void FixedUpdate () {
		// SteeringInput holds pitch in x, yaw in y and roll in z.
		float pitch = GetComponent<PlaneSimulation>().SteeringInput.x;
		float yaw = GetComponent<PlaneSimulation>().SteeringInput.y;
		float roll = GetComponent<PlaneSimulation>().SteeringInput.z;

		// Maps input from -1..1 to a Slerp factor of 0..1. Pitch -1 gives rudderDown, 0 gives the
		// halfway pose, and 1 gives rudderUp.
		RearRudder.transform.rotation = Quaternion.Slerp (rudderDown.rotation, rudderUp.rotation, pitch / 2 + 0.5f);
		SideRudder.transform.rotation = Quaternion.Slerp (rudderLeft.rotation, rudderRight.rotation, yaw / 2 + 0.5f);
		RightRudder.transform.rotation = Quaternion.Slerp (rudderDown.rotation, rudderUp.rotation, roll / 2 + 0.5f);
		// The endpoints are reversed against the right rudder, so the two roll surfaces deflect in
		// opposite directions.
		LeftRudder.transform.rotation = Quaternion.Slerp (rudderUp.rotation, rudderDown.rotation, roll / 2 + 0.5f);


		Quaternion newRot = Quaternion.identity;
		// The joystick tilts forward by the negated rear rudder angle and sideways by the left
		// rudder angle. These angles are read as Euler values from 0 to 360.
		newRot.eulerAngles = new Vector3(-RearRudder.transform.localRotation.eulerAngles.x, 0, LeftRudder.transform.localRotation.eulerAngles.x);


		Joystick.transform.localRotation = newRot;
	}
}
