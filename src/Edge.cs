/*
 * Sets atEdge on a PlayerMovement inside this trigger while its acceleration is below 0.6, and
 * clears the flag when it leaves.
 */
using UnityEngine;

public class Edge : MonoBehaviour {

	void OnTriggerStay (Collider other) {
		if (other.GetComponent<PlayerMovement> () != null && other.GetComponent < PlayerMovement> ().acceleration < 0.6f) {
			other.GetComponent<PlayerMovement> ().atEdge = true;
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.GetComponent<PlayerMovement> () != null) {
			other.GetComponent<PlayerMovement> ().atEdge = false;
		}
	}
}
