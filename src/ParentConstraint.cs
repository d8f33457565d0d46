using UnityEngine;

public class ParentConstraint : MonoBehaviour {

	public GameObject CopyThat;

	void Update () {
		// Only position is copied; rotation and scale stay this object's own.
		transform.position = CopyThat.transform.position;			//Follow the player straight on
	}
}
