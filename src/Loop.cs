/*
 * Restarts its Timer each time it runs out, so the Timer repeats.
 */
using UnityEngine;

public class Loop : MonoBehaviour {

	public bool startLoop;
	public bool endLoop;

	void Start () {

	}

	void Update () {
		LoopTimer ();
	}

	void LoopTimer() {
		if (GetComponent<Timer>().TimeIsUp) {
			GetComponent<Timer> ().Go = true;
		}
	}
}
