/*
 * Mirrors another object's Fade flags onto this object's Fade each frame.
 */
using UnityEngine;

public class Copy_Fade : MonoBehaviour {
	public GameObject ToBeCopied;
	public bool Extra;
	bool copy;

	void Update () {
		if (Extra) {
			ExtraFade ();
		} else {
			CopyFade ();
		}
	}

	void ExtraFade () {
		// Extra mode fades this object out while the source is not color-fading; otherwise it
		// follows the source's FadeMeOut.
		GetComponent<Fade> ().FadeMeOut = !ToBeCopied.GetComponent<Fade> ().FadeMyColor;
		if (ToBeCopied.GetComponent<Fade>().FadeMyColor) {
			GetComponent<Fade> ().FadeMeOut = ToBeCopied.GetComponent<Fade> ().FadeMeOut;
		}
	}

	void CopyFade () {
		GetComponent<Fade> ().FadeMeOut = ToBeCopied.GetComponent<Fade> ().FadeMeOut;
		GetComponent<Fade> ().FadeMyColor = ToBeCopied.GetComponent<Fade> ().FadeMyColor;
	}
}
