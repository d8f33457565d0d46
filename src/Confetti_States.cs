/*
 * Holds this object at the Hidden marker until the timer on Finale/Congrats reports startTimer,
 * then eases it toward the OnTop marker.
 */
using UnityEngine;

public class Confetti_States : MonoBehaviour {
	public Transform Hidden;
	public Transform OnTop;
	private Vector3 H;
	private Vector3 O;
	private Vector3 currentPosition;
	private float mySpeed;

	void Start () {
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed / 2;
		H = Hidden.position;
		O = OnTop.position;

		// Starts at the hidden spot, so nothing shows before the finale timer starts.
		transform.position = H;
	}

	void Update () {
		if (!GameObject.Find("Finale/Congrats").GetComponent<Timer>().startTimer) {
			currentPosition = H;
		} else {
			currentPosition = O;
		}
		transform.position = Vector3.Lerp (transform.position, currentPosition, Time.deltaTime * mySpeed);
	}
}
