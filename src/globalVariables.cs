/*
 * Holds the shared speed and the stage, entry and exit targets used by the quiz scripts.
 */
using UnityEngine;

public class globalVariables : MonoBehaviour {

	public float Speed;
	public int In;
	public int Out;
	public Transform targetStage;
	public Transform targetQIn;
	public Transform targetQOut;

	void Start () {
		
	}
}
