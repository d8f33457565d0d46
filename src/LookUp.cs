/*
 * Each frame turns this object by its lamp's rotation, aimed toward world point (0,0,1).
 */
using UnityEngine;

public class LookUp : MonoBehaviour {

	public Transform MyLamp;

	void Update () {
		transform.rotation = MyLamp.rotation * Quaternion.LookRotation(new Vector3(0, 0, 1) - transform.position);
	}
}
