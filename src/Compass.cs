/*
 * Holds this object level with world axes, easing its rotation back to identity at rate five per
 * second.
 */
using UnityEngine;

public class Compass : MonoBehaviour 
{
	void Start () 
	{
		transform.rotation = Quaternion.identity;
	}
	
	void Update () 
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.identity, Time.deltaTime*5f);
	}
}
