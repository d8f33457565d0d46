/*
 * Fires confetti once, when the Timer on Finale/Congrats starts running. It then starts its own
 * Timer and stops emission when that Timer runs out.
 */
using UnityEngine;

public class Konfetti : MonoBehaviour {

	public GameObject Confetti;

	ParticleSystem cps;

	bool PlayMeOnce;

	void Start () {
		cps = Confetti.GetComponent<ParticleSystem> ();
		PlayMeOnce = true;
	}

	void Update () {

		if (GameObject.Find ("Finale/Congrats").GetComponent<Timer>().startTimer && PlayMeOnce) {
			
			Confetti.SetActive (true);
			cps.Play ();
			PlayMeOnce = false;
			GetComponent<Timer>().Go = true;

		}

		if (GetComponent<Timer> ().TimeIsUp) {
			cps.Stop ();
		}
	}
}
