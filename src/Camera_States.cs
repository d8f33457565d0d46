/*
 * Slides this object toward the Quiz marker while the shared quiz state is 1 to 4, and toward the
 * Menue marker otherwise.
 */
using UnityEngine;

public class Camera_States : MonoBehaviour {
	public Transform Menue;
	public Transform Quiz;
	private Vector3 O;
	private Vector3 I;
	private Vector3 currentPosition;
	private float mySpeed;

	void Start () {
		// Half the global speed, so this moves more slowly than objects using the full value.
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed / 2;
		// Marker positions are read once here, so moving the markers later has no effect.
		O = Menue.position;
		I = Quiz.position;
	}

	void Update () {
		if (GameObject.Find ("Quiz_Manager").GetComponent<States> ().State > 0 && GameObject.Find ("Quiz_Manager").GetComponent<States> ().State < 5) {
			currentPosition = I;
		} else {
			currentPosition = O;
		}
		transform.position = Vector3.Lerp (transform.position, currentPosition, Time.deltaTime * mySpeed);
	}
}
