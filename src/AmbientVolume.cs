/*
 * Eases this object's AudioSource volume each frame toward 0.1 while the shared quiz state is 1,
 * and toward 0.3 in any other state.
 */
using UnityEngine;

public class AmbientVolume : MonoBehaviour {
	float defaultVolume;
	float silent;
	float newVolume;
	
	void Start () {
		defaultVolume = 0.3f;
		silent = 0.1f;
	}
	
	void Update () {
		if(GameObject.Find("Quiz_Manager").GetComponent<States>().State == 1){
			newVolume = silent;
		}else{
			newVolume = defaultVolume;
		}
		
		GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, newVolume, Time.deltaTime*5);
	}
}
