/*
 * Each frame eases the ambient equator colour toward Equator and every light in the scene toward
 * white, at twice the global Speed.
 */
using UnityEngine;

public class ResetLights : MonoBehaviour {

	public Color Equator;

	Light[] allLights;
	float mySpeed;

	void Start () {
		mySpeed = GameObject.Find ("Quiz_Manager").GetComponent<globalVariables> ().Speed * 2;
	}

	void Update () {

		RenderSettings.ambientEquatorColor = Color.Lerp (RenderSettings.ambientEquatorColor, Equator, Time.deltaTime * mySpeed);
		// All lights are searched again every frame, so lights added later are also reset.
		allLights = Object.FindObjectsOfType(typeof(Light)) as Light[];
		foreach(Light light in allLights) {
			light.color = Color.Lerp (light.color, Color.white, Time.deltaTime * mySpeed);
		}
	}
}
