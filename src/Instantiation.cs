/*
 * Spawns a Rows by Columns grid of copies of InstantiateMe in Start, laid out and rotated by this
 * object's transform.
 */
using UnityEngine;

public class Instantiation : MonoBehaviour {

	public GameObject InstantiateMe;

	public int Columns;
	public int Rows;

	public float xDistance;
	public float zDistance;

	void Start () {

		// The grid is centred across its width but not its depth. For Columns 3 and xDistance 2 it
		// starts 2 units left, and the last row lands level with this object.
		Vector3 startingPos = transform.position - transform.rotation * new Vector3((Columns-1) * xDistance/2, 0, (Rows-1) * zDistance);


		for (int i = 0; i < Rows; ++i)
		{
			for (int j = 0; j < Columns; ++j)
			{
				Instantiate(InstantiateMe, startingPos + transform.rotation * new Vector3(j * xDistance, 0, i * zDistance), transform.rotation);
			}
		}
	}
}
