/*
 * Fires a pooled belt of bullets at a fixed cadence. Awake creates FireRate bullets as children.
 * Update merges player input, counted only for Player1's gun, with the external Fire flag. When
 * the gun is not reloading and the game is not paused, shoot arms the next bullet, plays the sound
 * and sets the Reload deadline that the handle and flash scripts read. Fire is cleared every
 * frame, so callers must set it each frame.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour 
{
	public GameObject BulletPrefab;
	public GameObject[] Bullets;

	int belt;
	public int FireRate;
	[HideInInspector]
	public float Reload;
	float reloadtime;
	[HideInInspector]
	public bool Reloading;	

	public bool Fire;
	bool playergun;

	void Awake () 
	{
		belt = 0;
		Bullets = new GameObject[FireRate];
		for (int i = 0; i < Bullets.Length; i++) 
		{
			var bullet = (GameObject)Instantiate(BulletPrefab, transform.position, transform.rotation);
			bullet.transform.parent = gameObject.transform;
			Bullets[i] = bullet;
		}
	}

	void Start ()
	{
		Audio.AssignClip(GetComponent<AudioSource>(), 6);
		// The full belt spans two seconds: FireRate 20 gives 0.1 s between shots.
		reloadtime = 2f / FireRate;
		Reloading = false;
		// This needs a parent, and only the parent equal to Player1 lets input fire the gun.
		playergun = (transform.parent.gameObject == GameManager.Player1) ? true : false;
	}

	IEnumerator Shoot() 
	{
		Bullets[belt].GetComponent<Bullet>().Fire = Reloading = true;
		belt++;
		// reduce by 20% to avoid shooting own wings
		if (belt >= FireRate*0.8f) belt = 0;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds (reloadtime);
		Reloading = false;
	}

	void shoot (bool fire)
	{
		Bullets[belt].GetComponent<Bullet>().Fire = fire;
		GetComponent<AudioSource>().Play();
		belt++;
		// reduce by 20% to avoid shooting own wings
		if (belt >= FireRate*0.8f) belt = 0;
		Reload = Time.time + reloadtime;
	}

	void Update () 
	{
		var useController = InputRemap.GetButton(ActionType.Fire) && playergun ||
							UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Fire") && playergun ||
							Fire;

		Reloading = Time.time < Reload;
		if (useController  && !Reloading && !GameManager.Paused) shoot (useController);
		Fire = false;
	}
}
