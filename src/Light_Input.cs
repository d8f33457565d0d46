/*
 * Aims a light at StageTarget at start. Each frame it eases the light's intensity and rotation
 * toward targets chosen by the Quiz_Manager's current state.
 */
using UnityEngine;

public class Light_Input : MonoBehaviour {

	public Transform StageTarget;
	public Quaternion currentOrientation;
	public float dim;

	Light thisLight;
	Quaternion s;
	float mySpeed;

	void Start () {
		// Runs at half the global Speed, so lighting changes more slowly than other quiz elements.
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed/2;
		thisLight = GetComponent<Light> ();

		s = Quaternion.LookRotation (StageTarget.position - transform.position);
		transform.rotation = s;
	}

	void Update () {
		// States 0 and 1 also restore the stage-facing rotation. States 2, 4 and 5 change only
		// intensity, and any other state keeps the previous targets.
		switch (GameObject.Find ("Quiz_Manager").GetComponent<States> ().State) {
		case 0:
			currentOrientation = s;
			dim = 0.5f;
			break;
		case 1:
			currentOrientation = s;
			dim = 3f;
			break;
		case 2:
			dim = 5f;
			break;
		case 4:
			dim = 3f;
			break;
		case 5:
			dim = 0.5f;
			break;
		default:
			break;
		}

		// Each frame closes a fraction of the gap, so the value approaches its target without
		// overshooting while deltaTime times mySpeed stays below 1.
		thisLight.intensity = Mathf.Lerp (thisLight.intensity, dim, Time.deltaTime * mySpeed);
		transform.rotation = Quaternion.Slerp (transform.rotation, currentOrientation, Time.deltaTime * mySpeed);
	}
}
