/*
 * Turns this object about its local y axis by minus one degree per second.
 */
using UnityEngine;

public class Turntable : MonoBehaviour {

    void Update()
    {
        transform.Rotate(new Vector3(0, -Time.deltaTime, 0));
    }
}
