/*
 * Each frame copies copyTransform's world position, rotation or both onto this object, as the two
 * flags select.
 */
using UnityEngine;

public class Copy_Transform : MonoBehaviour
{
	public bool Position;
	public bool Rotation;
	public Transform copyTransform;

	void Update () 
	{
		if (Position) transform.position = copyTransform.position;
		if (Rotation) transform.rotation = copyTransform.rotation;
	}
}
