using UnityEngine;

public class Loop_Transparency : MonoBehaviour {

	public bool Pingpong;


	[Range(0f,1f)]
	public float Offset;

	Renderer LoopMyColor;
	Color MyColor;
	public float speed;
	public bool back;

	void Start () {
		LoopMyColor = GetComponent<Renderer> ();
		// The original colour is read once, and each frame lerps from it rather than from the
		// current material value.
		MyColor = LoopMyColor.material.GetColor ("_Color");

	}

	void ColorLoop () {   // Loop through alpha channel, start with 'offset'
		speed = 1 + Offset + GetComponent<Timer>().myTime / GetComponent<Timer>().Duration;

		if (speed > 1) {
			speed = speed - 1;
		}
	}

	void ColorPingpong () {   // take the speed saved from loop (running from 0 to 1) and play it forward and backward
		// Toggles on every frame TimeIsUp reads true; while back is set, the value runs from 1
		// down to 0.
		if (GetComponent<Timer> ().TimeIsUp) {
			if (back) {
				back = false;
			} else {
				back = true;
			}
		}
		if (back) {
			speed = 1-speed;
		}
	}

	void Update () {
		ColorLoop ();
		if (Pingpong) {   
			ColorPingpong ();
		}
		// Squaring holds the colour longer before fading; e.g. speed 0.5 gives only a 25% fade
		// toward transparent white.
		Color tempCol = Color.Lerp (MyColor, new Color(1f,1f,1f,0f), Mathf.Pow(speed, 2));
		LoopMyColor.material.SetColor ("_Color", tempCol);
	}
}
