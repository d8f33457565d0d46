using UnityEngine;

public class CompassGimbal : MonoBehaviour 
{
	public Transform Ring;
	public Transform Case;
	public Transform Face;
	
	void Update () 
	{
		// Slerps from the face's current rotation toward world identity, at a rate of three per
		// second; the ring takes its pitch, the case pitch and heading, the face all three, in world
		// angles.
		Quaternion rot = Quaternion.Slerp(Face.transform.rotation, Quaternion.identity, Time.deltaTime*3f);
		Ring.eulerAngles = new Vector3(rot.eulerAngles.x, 0, 0);
        Case.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 0);
        Face.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z);
	}
}
