using UnityEngine;

/// <summary>
/// Logs every frame; only for device testing.
/// </summary>
public class DebugAccelometer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log (Input.acceleration);
		
	}
}
