/*
 * Shows a ringing phone while an unanswered call is pending. It grows the phone while gazed at,
 * loops the ring sound, and shrinks the phone to nothing when answered or in state 0.
 */
using UnityEngine;

public class Phone : MonoBehaviour {

	public bool Ringing;
	public bool Gaze;
	public AudioSource Ring;
	public bool phoneAnswered;
	
	Vector3 originScl;
	Vector3 upScl;
	Vector3 offScl;

	Vector3 newScale;

	float mySpeed;

	void Start () {
		originScl = transform.localScale;
		// The gazed-at size is 0.2 larger on every axis than the starting scale.
		upScl = originScl + new Vector3(0.2f,0.2f,0.2f);
		offScl = new Vector3(0,0,0);

		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed*4;

		// Starts answered, so the phone stays hidden and silent until something sets phoneAnswered
		// to false.
		phoneAnswered = true;
	}

	void FixedUpdate () {
		if (phoneAnswered == false) {
			if (!Ring.GetComponent<AudioSource> ().isPlaying) {
				Ring.GetComponent<AudioSource> ().Play ();
			}
			
			if (Gaze) {
				newScale = upScl;
			} else {
				newScale = originScl;
			}

			// In state 0 the phone shrinks away even while unanswered, though the ring keeps
			// playing.
			if (GameObject.Find ("Quiz_Manager").GetComponent<States> ().State == 0) {
				newScale = offScl;
			}
		} else {
			Ring.GetComponent<AudioSource> ().Stop ();
			newScale = offScl;
		}

		// Scale eases toward its target at four times the global Speed.
		transform.localScale = Vector3.Lerp (transform.localScale, newScale, Time.deltaTime * mySpeed);
	}
}
