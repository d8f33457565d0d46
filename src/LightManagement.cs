/*
 * Holds the camera and fog settings that LightPort scripts read each frame.
 */
using UnityEngine;

public class LightManagement : MonoBehaviour {

	public Transform MainCamera;
	[Range(0f,100f)]
	public float GlobalFogDensity;
	public Color GlobalFogColor;
}
