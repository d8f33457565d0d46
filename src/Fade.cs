/*
 * Eases this renderer's _Color between transparent and opaque white according to FadeMeOut. When
 * ChangeColor is set, it also eases _TransColor between Default and ChangeColorTo according to
 * FadeMyColor. Other scripts drive the fade by setting these flags.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

	public bool ChangeColor;
	public bool FadeMeOut;
	public bool FadeMyColor;
	public Color Default;
	public Color ChangeColorTo;
	Renderer FadeMe;
	float mySpeed;
	Color fadeCol;

	void Start () {
		FadeMe = GetComponent<Renderer> ();
		// Starts fully transparent, so the object fades in unless FadeMeOut is set.
		FadeMe.material.SetColor ("_Color", new Color (1f, 1f, 1f, 0f));
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed * 5;
	}

	void Update () {
		FadeOut ();
		if (ChangeColor) {
			FadeColor ();
		}
	}

	Color fade(Color fadeTo, string col) {
		return Color.Lerp (FadeMe.material.GetColor(col), fadeTo, Time.deltaTime*mySpeed);
	}

	void FadeColor () {
		if (FadeMyColor) {
			fadeCol = fade (ChangeColorTo, "_TransColor");
		} else {
			fadeCol = fade(Default, "_TransColor");
		}
		FadeMe.material.SetColor ("_TransColor", fadeCol);
	}

	void FadeOut () {
		if (FadeMeOut) {
			fadeCol = fade(new Color(1f, 1f, 1f, 0f), "_Color");
		} else {
			fadeCol = fade(Color.white, "_Color");
		}
		FadeMe.material.SetColor ("_Color", fadeCol);
	}
}
