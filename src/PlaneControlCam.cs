/*
 * Steers the main camera from the player's plane on each physics step. Outside VR it enables the
 * gyroscope if one exists. FixedUpdate eases the field of view toward 40 or 90, then turns toward
 * the Marker (Focus), rotates freely with the gyro (Lock) or slerps to the plane's rotation.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlaneControlCam : MonoBehaviour 
{
	public bool Focus;

	public bool Zoom;
	public bool Lock;

	Transform marker;
	Gyroscope gyro;
	float gyroEcho;

	float upDot;

	void Start () 
	{
		if (Settings.SetVR)
		{
			Destroy(this);
		}
		else
		{
			if (SystemInfo.supportsGyroscope)
			{
				gyro = Input.gyro; 
				gyro.enabled = true;
			}
		}

		marker = GameObject.Find("Marker").transform;
	}
	
	void alignCam2Plane ()
	{
		// The follow rate drops from 4 when looking level (upDot 0) to 0.5 when looking along the
		// plane's up.
		Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, transform.rotation, Time.deltaTime*(4-3.5f*upDot));
	}

	void straightenUpCam()
	{
		// Roll correction is strongest when looking level and fades to nothing when looking along
		// the plane's up.
		Vector3 up = Vector3.Lerp(Camera.main.transform.up, transform.up, (1-upDot)*Time.deltaTime);
		Camera.main.transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, up);
	}

	void freeCam()
	{
		if (SystemInfo.supportsGyroscope) Camera.main.transform.Rotate(-gyro.rotationRateUnbiased*3f);
		straightenUpCam();
	}

	void focusTarget()
	{
		Camera.main.transform.rotation = Quaternion.Slerp (Camera.main.transform.rotation, marker.rotation, Time.deltaTime*4);
		straightenUpCam();
	}

	void FixedUpdate () 
	{		
		upDot = Mathf.Abs(Vector3.Dot(Camera.main.transform.forward, transform.up));
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, (Zoom)? 40 : 90, Time.deltaTime*10);

		if (Focus) focusTarget();
		else if (Lock) freeCam();
		else alignCam2Plane();
	}
}
