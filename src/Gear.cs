/*
 * Keeps a health counter from Settings. Once the counter reaches zero or below, breaks this object
 * off its parent into a free Rigidbody that carries the Plane's velocity and is tagged Trash.
 */
using UnityEngine;

public class Gear : MonoBehaviour 
{
	public GameObject Plane;
	public int Health;

	void Start () 
	{
		Health = Settings.GearHealth;
	}

	void detach()
	{
		gameObject.layer = 8;
		transform.parent = null;
		gameObject.AddComponent<ReferenceFrame>();
		gameObject.AddComponent<Rigidbody>();
		GetComponent<Rigidbody>().mass = 50;
		GetComponent<Rigidbody>().drag = .1f;
		GetComponent<Rigidbody>().angularDrag = .1f;
		GetComponent<Rigidbody>().velocity = Plane.GetComponent<Rigidbody>().velocity;
		GetComponent<Rigidbody>().AddTorque(Plane.GetComponent<Rigidbody>().velocity);
		gameObject.tag = "Trash";
		// Removing this script stops Update from running detach a second time.
		Destroy(this);
	}

	void Update () 
	{
		if (Health <= 0) detach();
	}
}
