/*
 * Counts down Duration seconds after Go is set, then raises TimeIsUp and stops.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	
	[HideInInspector]
	public float myTime;

	public bool Go;
	public bool TimeIsUp;
	public bool startTimer;
	public float Duration;

	float goTime;
	
	void Update () {
		// Go is consumed within a single frame. It clears TimeIsUp and records the start time.
		if (Go) {
			TimeIsUp = false;
			goTime = Time.time;
			startTimer = true;
			Go = false;
		}
		
		if (startTimer) {
			// myTime runs from -Duration up to 0. With Duration 5, it reads -3 two seconds in.
			myTime = Time.time - (goTime + Duration);

			if (myTime >= 0) {
				TimeIsUp = true;
				startTimer = false;
			}
		}
	}
}
