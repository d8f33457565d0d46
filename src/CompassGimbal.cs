using UnityEngine;

public class CompassGimbal : MonoBehaviour 
{
	public Transform Ring;
	public Transform Case;
	public Transform Face;
	
	void Update () 
	{
		// Slerps from the face's current rotation toward world identity, at a rate of three per
		// second.
		Quaternion rot = Quaternion.Slerp(Face.transform.rotation, Quaternion.identity, Time.deltaTime*3f);
		Ring.localEulerAngles = new Vector3(rot.eulerAngles.x, 0, 0);
        Ring.localEulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 0);
        Ring.localEulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z);
	}
}
