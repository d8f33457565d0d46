/*
 * Works only in Cardbord mode, where it fires the sibling Gun whenever the marker's target lies
 * within about 26 degrees of the gun's forward (cos 0.9) and closer than 400 units; in other modes
 * it removes itself.
 */
using UnityEngine;

public class GunAutofire : MonoBehaviour 
{
	Gun gun;
	TargetEnemy marker;

	void Start () 
	{
		if (Settings.Mode != GameMode.Cardbord) Destroy(this);
		gun = GetComponent<Gun>();
		marker = transform.parent.GetComponent<PlaneController>().Marker.GetComponent<TargetEnemy>();
	}

	void Update () 
	{
		Vector3 delta = marker.Target.transform.position - transform.position;
		float cos = Vector3.Dot(delta.normalized, transform.forward);
		float distance = Vector3.Distance(transform.position, marker.Target.transform.position);
		gun.Fire = (cos > 0.9f && distance < 400) ? true : false;
	}
}
