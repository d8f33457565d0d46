/*
 * Turns one round's question toward an entry point, the stage or an exit point, depending on the
 * Quiz_Manager's Round and State. While its round is active, it enables the gaze-driven call,
 * plays the question once when answered, and advances State when its Timer runs out.
 */
using UnityEngine;

public class Question : MonoBehaviour {

	public int MyRound;
	public GameObject MyQuestion;
	public GameObject MyCall;
	public GameObject MyAudioQ;
	public GameObject MyAudioA;

	GameObject phone;

	Transform Stage;
	Transform In;
	Transform Out;

	Quaternion S;
	Quaternion I;
	Quaternion O;
	Quaternion currentOrientation;

	float mySpeed;

	public bool RestartOption;

	bool playMeOnceQ;
	bool playMeOnceA;

	void Start () {
		phone = GameObject.Find ("Phone");

		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed * 2;

		Stage = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().targetStage;
		In = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().targetQIn;
		Out = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().targetQOut;

		// All three facing rotations are computed once in Start, so moving the targets later has
		// no effect.
		S = Quaternion.LookRotation (Stage.position - transform.position);
		O = Quaternion.LookRotation (Out.position - transform.position);
		I = Quaternion.LookRotation (In.position - transform.position);

		// The question starts facing its entry point and stays hidden.
		transform.rotation = I;

		playMeOnceQ = true;
		playMeOnceA = true;

		// The call cannot be triggered until this question's round becomes active.
		MyCall.GetComponent<GazeInput> ().Active = false;
	}

	void FixedUpdate () {
		// The question is faded out at the start of every step and is shown again further down
		// only while answered. The order matters.
		MyQuestion.GetComponent<Fade> ().FadeMeOut = true;

		int phase = GameObject.Find ("Quiz_Manager").GetComponent<States> ().Round;
		int state = GameObject.Find ("Quiz_Manager").GetComponent<States> ().State;

		// Questions from earlier rounds turn away, and questions for later rounds wait at the
		// entry point.
		if (phase > MyRound) {
			currentOrientation = O;
		}
		if (phase < MyRound) {
			currentOrientation = I;
		}
		if (MyRound == phase) {
			// Within its own round, states 1 to 3 are active. State 0 keeps it waiting, and states
			// above 3 send it out.
			if (state > 3) {
				currentOrientation = O;
			} else if (state < 1) {
				currentOrientation = I;
			} else {
				MyCall.GetComponent<GazeInput> ().Active = true;

				// The call stays gazeable until it has been triggered.
				MyCall.GetComponent<GazeInput> ().Active = !MyCall.GetComponent<GazeInput> ().triggered;
				phone.GetComponent<Phone> ().Ringing = true;

				// Once answered, the question faces the stage and becomes visible. The question
				// audio plays only once for the component's lifetime.
				if (MyCall.GetComponent<GazeInput> ().Answered) {
					currentOrientation = S;
					MyQuestion.GetComponent<Fade> ().FadeMeOut = false;

					if (playMeOnceQ) {
						MyAudioQ.GetComponent<AudioSource> ().Play ();
						playMeOnceQ = false;
					}

				}

				// When this object's Timer expires, State moves to 5 if RestartOption is set and
				// to 2 otherwise.
				if (GetComponent<Timer> ().TimeIsUp) {
					if (RestartOption) {
						GameObject.Find ("Quiz_Manager").GetComponent<States> ().State = 5;
					} else {
						GameObject.Find ("Quiz_Manager").GetComponent<States> ().State = 2;
					}

					// Clearing TimeIsUp makes the state change fire only once per Timer run.
					GetComponent<Timer> ().TimeIsUp = false;

					// The answer audio also plays only once.
					if (playMeOnceA) {
						MyAudioA.GetComponent<AudioSource> ().Play ();
						playMeOnceA = false;
					}
				}
			}
		}

		// Rotation eases toward the chosen facing at twice the global Speed.
		transform.rotation = Quaternion.Slerp (transform.rotation, currentOrientation, Time.deltaTime * mySpeed);
	}
}
