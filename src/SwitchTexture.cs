using UnityEngine;

public class SwitchTexture : MonoBehaviour {

	public Texture [] myTextures = new Texture[8];

	int maxTextures;
	int arrayPos;

	void Start () {
		maxTextures = myTextures.Length - 1;							//The amount of textures you have minus one (arrays start with 0::1 -> 0::2)
	}

	void OnMouseUp() {
		// Shows the current index, then advances; e.g. 8 textures wrap back to 0 after index 7.
		GetComponent<Renderer> ().material.mainTexture = myTextures [arrayPos];		//Display the appropriate texture based on the position in the array
		if (arrayPos == maxTextures) {								//when last texture is reached go back to the first fextures
			arrayPos = 0;
		} else {
			arrayPos++;				//Call next texture from array when you click
		}
	}
}
