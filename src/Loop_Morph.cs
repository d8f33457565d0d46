/*
 * Drives the first blend shape from 0 to 100 once per Timer cycle. Offset shifts where in the
 * cycle the blend shape starts.
 */
using UnityEngine;

public class Loop_Morph : MonoBehaviour {

	[Range(0f,1f)]
	public float Offset;

	SkinnedMeshRenderer LoopMySkin;

	void Start () {
		LoopMySkin = GetComponent<SkinnedMeshRenderer> ();
	}

	void Update () {

		// myTime runs from -Duration to 0, giving Offset to 1+Offset. With Offset 0.25 at halfway,
		// the value is 0.75.
		float speed = 1 + Offset + GetComponent<Timer>().myTime / GetComponent<Timer>().Duration;

		if (speed > 1) {
			speed = speed - 1;
		}

		LoopMySkin.SetBlendShapeWeight (0, Mathf.Lerp (0, 100, speed));
	}
}
