/*
 * Keeps this object at an x/y offset from the target on a fixed z plane, and turns it to face the
 * target.
 */
using UnityEngine;

public class CameraConstraint : MonoBehaviour {

	public Transform CamTarget;
	public float offsetX;
	public float offsetY = 1f;
	public float offsetZ = -8f;

	void Update(){
		var camTargetPX = CamTarget.position.x;
		var camTargetPY = CamTarget.position.y;
		
		// offsetZ is absolute and is not added to the target's z.
		transform.position = new Vector3 (camTargetPX + offsetX, camTargetPY + offsetY, offsetZ);
		transform.LookAt (CamTarget);
	}
}
