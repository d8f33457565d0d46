/*
 * Each frame sets this object's rotation to the target's rotation composed with its own starting
 * rotation.
 */
using UnityEngine;

public class Copy_Axis : MonoBehaviour {

    public Transform CopyMyAxis;

    Quaternion OriginalRotation;

    void Start()
    {
        OriginalRotation = this.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = CopyMyAxis.rotation * OriginalRotation;
    }
}
