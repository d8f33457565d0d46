/*
 * Runs one pooled bullet that waits parented to its gun and flies free when Fire is set. On the
 * next physics step it copies the gun's pose, gets a small angular offset and launches at 800
 * units per second. Once it drops to 250 or below, or after ForceReload, it hides and snaps back
 * under the gun, or destroys itself if the gun is gone.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	static Vector2 inaccuracy = new Vector2(1, 0);

	GameObject gun;
	Rigidbody bullet;
	bool reload;
	LineRenderer[] renderers;

	public bool Fire = false;

	void Start () 
	{	
		gun = transform.parent.gameObject;
		bullet = GetComponent<Rigidbody>();
		bullet.mass = .01f;
		bullet.drag = .6f;
		bullet.isKinematic = true;
		renderers = GetComponentsInChildren<LineRenderer>();
	}

	public void ForceReload()
	{
		reload = true;
	}

	static void randomizeInaccuracy()
	{
		// The shared static offset goes through the same fixed matrix on every shot by any bullet
		// and is rescaled to length 0.5, so consecutive shots get differing offsets without random
		// numbers.
		float sin = Mathf.Sin(89f);
		float cos = Mathf.Cos(97f);
		float x = inaccuracy.x*cos-inaccuracy.y*sin;
		float y = inaccuracy.x*sin+inaccuracy.y*cos;
		inaccuracy = new Vector2(x, y).normalized/2;
	}

	void FixedUpdate () 
	{	
		if (Fire)
		{
			transform.position = gun.transform.position;
			transform.rotation = gun.transform.rotation;
			randomizeInaccuracy();
			transform.localEulerAngles += new Vector3(inaccuracy.x, inaccuracy.y, 0);

			bullet.isKinematic = false;
			transform.parent = null;
			renderers[0].enabled = renderers[1].enabled = GetComponent<BoxCollider>().enabled = true;
			bullet.velocity = transform.forward * 800f;
			Fire = false;
		} 

		if (bullet.velocity.magnitude > 250)
		{	
			transform.rotation = Quaternion.LookRotation(bullet.velocity);
			// The stretch follows speed: at launch speed 800 the z scale is 32, and at the 250
			// cutoff it is 10.
			transform.localScale = new Vector3(1, 1, 0.04f*bullet.velocity.magnitude);
		}
		else reload = true;

		if (reload)
		{
			bullet.isKinematic = true;
			renderers[0].enabled = renderers[1].enabled = GetComponent<BoxCollider>().enabled = false;

			if (gun != null)
			{
				transform.parent = gun.transform;
			}
			else Destroy(gameObject);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			reload = false;
		}
	}
}
