/*
 * Fades the material's _Black property toward 1 while the shared quiz state is 1 to 4, and toward
 * 0 otherwise; it starts at 0.
 */
using UnityEngine;

public class Backdrop_States : MonoBehaviour {
	Renderer rend;
	float mySpeed;

	void Start () {
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed;
		rend = GetComponent<Renderer> ();
		rend.material.SetFloat ("_Black", 0);
	}

	void Update () {
		float blend = 0;

		if (GameObject.Find ("Quiz_Manager").GetComponent<States> ().State > 0 && GameObject.Find ("Quiz_Manager").GetComponent<States> ().State < 5) {
			blend = 1;
		} else {
			blend = 0;
		}

		// Reads the current value back, so each frame closes a fraction deltaTime*Speed of the
		// remaining gap.
		blend = Mathf.Lerp(rend.material.GetFloat("_Black"), blend, Time.deltaTime*mySpeed);
		rend.material.SetFloat ("_Black", blend);
	}
}
