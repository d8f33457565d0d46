/*
 * Keeps the object at the origin horizontally. Each physics step, TranspherPositionData adds its x
 * and z offset to the static PositionMemory total and resets x and z to 0, leaving height
 * unchanged.
 */
using UnityEngine;

public class PlanePosition : MonoBehaviour 
{

	/// <summary>
	/// Static, so it is shared by all instances and reset by each instance's Awake.
	/// </summary>
	public static Vector3 PositionMemory;
	/// <summary>
	/// Horizontal offset moved in the latest step.
	/// </summary>
	[HideInInspector]public Vector3 PositionDelta;

	void Awake () 
	{
		PositionDelta = Vector3.zero;
		PositionMemory = Vector3.zero;
	}

	void TranspherPositionData()
	{
		PositionDelta = new Vector3(transform.position.x, 
			0, transform.position.z);

		PositionMemory += PositionDelta;

		transform.position = new Vector3
		(0 , transform.position.y , 0);



	}

	void FixedUpdate()
	{
		TranspherPositionData();
	}
}
