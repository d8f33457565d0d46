/*
 * Each frame eases this light's intensity toward a level chosen by the Quiz_Manager's current
 * state.
 */
using UnityEngine;

public class Pointlight_Input : MonoBehaviour {

	float mySpeed;

	Light thisLight;

	void Start () {
		// Fades at twice the global Speed.
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed * 2;
		thisLight = GetComponent<Light> ();
	}

	void Update () {
		// Any state outside 0 to 5 falls back to intensity 1.
		float myIntensity = 1;
		switch (GameObject.Find ("Quiz_Manager").GetComponent<States> ().State) {
		case 0:
			myIntensity = 0;
			break;
		case 1:
			myIntensity = 2;
			break;
		case 2:
			myIntensity = .5f;
			break;
		case 3:
			myIntensity = .5f;
			break;
		case 4:
			myIntensity = 1;
			break;
		case 5:
			myIntensity = 0;
			break;
		default:
			break;
		}

		// Approaches the target a fraction per frame rather than jumping.
		thisLight.intensity = Mathf.Lerp (thisLight.intensity, myIntensity, Time.deltaTime * mySpeed);


	}
}
