/*
 * Puts the Custom/TEST shader on the shared material. Each frame it copies the LightManager's
 * camera position and fog settings into this renderer's material.
 */
using UnityEngine;

public class LightPortTEST : MonoBehaviour {

	public Renderer rend;

	void Start () {
		rend = GetComponent<Renderer> ();
		// sharedMaterial changes the shader on the material asset itself, so every renderer using
		// that material also switches.
		rend.sharedMaterial.shader = Shader.Find ("Custom/TEST");
	}

	void Update () {

		Vector3 _camPos = GameObject.Find("LightManager").GetComponent<LightManagement>().MainCamera.position;
		float _fogDens = GameObject.Find("LightManager").GetComponent<LightManagement>().GlobalFogDensity;
		Color _fogCol = GameObject.Find("LightManager").GetComponent<LightManagement>().GlobalFogColor;


		// Reading rend.material gives this renderer its own material copy, so these values do not
		// reach the shared asset.
		rend.material.SetVector("CamPos", _camPos);
		rend.material.SetFloat("fogDens", _fogDens);
		rend.material.SetColor("_fogCol", _fogCol);




	}
}
