/*
 * Turns this object between 0 and 45 degrees about x to show Player1's throttle; for example,
 * throttle 0.5 gives 22.5.
 */
using UnityEngine;

public class Throttle : MonoBehaviour {

	void Update () {

        transform.localEulerAngles = 
            new Vector3(Mathf.Lerp(0, 45, 
            GameManager.Player1.GetComponent<PlaneSimulation>().Throttle),
            0, 0);


	}
}
