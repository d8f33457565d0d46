/*
 * Tracks a wing's health and, once it reaches 0, breaks the wing off the plane as a free physics
 * body. Detaching takes any shared cables and marks them gone on OtherWing, reparents the rudder,
 * and adds a Rigidbody with the plane's velocity and a torque. It then tags the wing Trash, tells
 * PlaneSimulation.LoseWing which side went, and removes this component so it happens once.
 */
using UnityEngine;

public class Wing : MonoBehaviour {

	public GameObject Plane,
		 OtherWing,
		 Cables,
		 CenterCables,
		 MyRudder;

	public bool CablesAreGone,
		        CenterCablesAreGone,
		        TopWing,
		        RightWing;

	public int Health;

	private float weight;

	void Start()
	{

		// Read in Start, after PlaneSimulation's Awake has computed WingWeight.
		weight = Plane.GetComponent<PlaneSimulation>().WingWeight;

        Health = Settings.WingHealth;

	}

	void detach()
	{
		if (!CablesAreGone) {

			// Cables go with the first wing of the pair to break. The flag on OtherWing keeps the
			// second wing from taking them again.
			Cables.transform.parent = transform;

            if(OtherWing.GetComponent<Wing>() != null)
			OtherWing.GetComponent<Wing>().CablesAreGone = true;
		}

		if (!CenterCablesAreGone && TopWing) {

			CenterCables.transform.parent = transform;

            if (OtherWing.GetComponent<Wing>() != null)
                OtherWing.GetComponent<Wing>().CenterCablesAreGone = true;
        }

        //Layers
        gameObject.layer = 8;

		MyRudder.transform.parent = transform;
		MyRudder.transform.localPosition = Vector3.zero;

		transform.parent = null;

		gameObject.AddComponent<ReferenceFrame> ();
		gameObject.AddComponent<Rigidbody> ();

		GetComponent<Rigidbody> ().mass = weight;
		GetComponent<Rigidbody> ().drag = 0.1f;
		GetComponent<Rigidbody> ().angularDrag = 0.01f;
		GetComponent<Rigidbody> ().velocity = Plane.GetComponent<Rigidbody> ().velocity;

        // The torque vector is the plane's velocity, so a faster plane spins the wing harder.
        GetComponent<Rigidbody>().AddTorque
            (Plane.GetComponent<Rigidbody>().velocity);

		gameObject.tag = "Trash";
        // Right wings pass -1 and the others +1.
        Plane.GetComponent<PlaneSimulation>().LoseWing(RightWing ? -1 : 1);

		// Only this component is destroyed, so the wing keeps flying but cannot detach again.
		Destroy (this);

	}

	void Update()
	{
		if (Health <= 0)
			detach ();
	}

}
