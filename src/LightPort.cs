/*
 * Switches this renderer to the Custom/Standard_Toon shader. Each frame it then copies the
 * LightManager's camera position, fog density and fog colour into the material.
 */
using UnityEngine;

public class LightPort : MonoBehaviour {

	public Renderer rend;

	void Start () {
		// Replaces whatever Renderer was assigned in the Inspector with this object's own.
		rend = GetComponent<Renderer> ();
		rend.material.shader = Shader.Find ("Custom/Standard_Toon");
	}

	void Update () {

		Vector3 _camPos = GameObject.Find("LightManager").GetComponent<LightManagement>().MainCamera.position;
		float _fogDens = GameObject.Find("LightManager").GetComponent<LightManagement>().GlobalFogDensity;
		Color _fogCol = GameObject.Find("LightManager").GetComponent<LightManagement>().GlobalFogColor;


		// Reading rend.material gives this renderer its own material instance, so these values
		// affect only this object.
		rend.material.SetVector("CamPos", _camPos);
		rend.material.SetFloat("fogDens", _fogDens);
		rend.material.SetColor("_fogCol", _fogCol);




	}
}
