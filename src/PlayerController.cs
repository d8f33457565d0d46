/*
 * Copies raw horizontal and vertical input into PlayerMovement's h and v each physics step.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	void FixedUpdate() {
		float H = Input.GetAxisRaw("Horizontal");
		float V = Input.GetAxisRaw("Vertical");

		GetComponent<PlayerMovement>().h = H;
		GetComponent<PlayerMovement>().v = V;
	}
}
