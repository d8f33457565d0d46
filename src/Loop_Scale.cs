/*
 * Each Timer cycle grows this mesh from minimalScale to maximalScale and blends its first shape
 * from 60 to 100. Offset shifts the phase.
 */
using UnityEngine;

public class Loop_Scale : MonoBehaviour {

	public float maximalScale;
	public float minimalScale;

	[Range(0f,1f)]
	public float Offset;

	SkinnedMeshRenderer LoopMySkin;
	Vector3 maxScale;
	Vector3 minScale;

	void Start () {
		LoopMySkin = GetComponent<SkinnedMeshRenderer> ();

		maxScale = new Vector3(maximalScale, maximalScale, maximalScale);
		minScale = new Vector3(minimalScale, minimalScale, minimalScale);
	}

	void Update () {

		// The phase wraps into 0 to 1. For example, with Offset 0.5 at the cycle's start, 1+0.5-1
		// gives 1.5, which wraps to 0.5.
		float speed = 1 + Offset + GetComponent<Timer>().myTime / GetComponent<Timer>().Duration;

		if (speed > 1) {
			speed = speed - 1;
		}

		LoopMySkin.SetBlendShapeWeight (0, Mathf.Lerp (60, 100, speed));
		// Raising the phase to the power 0.8 makes growth faster early on. At phase 0.5 the scale
		// sits at about 57% of the way.
		transform.localScale = Vector3.Lerp (minScale, maxScale, Mathf.Pow(speed, 0.8f));
	}
}
