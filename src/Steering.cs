/*
 * Rotates this object to mirror Player1's steering input each frame. The local Euler angles are
 * SteeringInput masked by RotationMask times 20, so full input gives 20 degrees.
 */
using UnityEngine;

public class Steering : MonoBehaviour {

    [Tooltip("Use 0 and 1 to determine rotation axis")]
    public Vector3 RotationMask;   
    private GameObject Player;

	void Start () {

        Player = GameManager.Player1;


	}
	
	void Update () {


        transform.localEulerAngles =
            Vector3.Scale(
                Player
                .GetComponent<PlaneSimulation>()
                    .SteeringInput,
                    RotationMask) * 20;
          
	}

    
}
