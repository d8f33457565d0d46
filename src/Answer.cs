/*
 * Switches the gaze input of three answer objects on only while the shared round equals MyRound
 * and the state is 2 or higher, and switches it off once the round has moved past MyRound.
 */
using UnityEngine;

public class Answer : MonoBehaviour {
	public int MyRound;
	public GameObject AntwortA;
	public GameObject AntwortB;
	public GameObject AntwortC;
	bool activated;

	void Start () {
		activated = false;
	}

	void FixedUpdate () {
		int currentRound = GameObject.Find ("Quiz_Manager").GetComponent<States> ().Round;
		int questionState = GameObject.Find ("Quiz_Manager").GetComponent<States> ().State;

		// The flag from the previous step is pushed to the answers before it is updated, so a
		// change reaches them one physics step later.
		AntwortA.GetComponent<GazeInput> ().Active = activated;
		AntwortB.GetComponent<GazeInput> ().Active = activated;
		AntwortC.GetComponent<GazeInput> ().Active = activated;

		if (currentRound > MyRound) {
			activated = false;
		}

		if (MyRound == currentRound) {
			if (questionState < 2) {
				activated = false;
				return;
			}
			activated = true;
		}
	}
}
