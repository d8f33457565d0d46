using UnityEngine;

public class ReferenceFrame : MonoBehaviour {


	GameObject Player;


	void Start () {

		Player = GameManager.Player1;			//Directly get Player1
	}

	void FixedUpdate () {
		
		Vector3 difference = Player.GetComponent<PlanePosition>().PositionDelta;

		// Moves opposite to the player's delta each physics step, so relative positions still
		// match the motion.
		transform.position -= difference;				// Move the position of the elements in opposite direction moving the player moves its relative position

	}
}
