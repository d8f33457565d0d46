/*
 * Tracks body and engine damage for the plane this object sits under and turns it into particle,
 * simulation and audio effects. Start spawns smoke and fire particle objects, parents them to the
 * plane and sets both health values from Settings. EngineHit lowers engine health and power.
 * Update polls both counters: it starts the smoke once engine health runs out, and it calls
 * explode once when body health does. explode reuses Crash to cut the engine.
 */
using UnityEngine;
public class Body : MonoBehaviour 
{
	public int BodyHealth;
	public int EngineHealth;
	public GameObject SmokePrefab;
	public GameObject FirePrefab;

	GameObject Smoke;
	GameObject Fire;
	GameObject Plane;

	ParticleSystem SMK;
	ParticleSystem FIR;

	bool exploded;	

	void Start ()
	{
		exploded = false;

		// The prefab's own position is used as an offset from this object, not as a world
		// position.
		Smoke = (GameObject)Instantiate (SmokePrefab, transform.position + SmokePrefab.transform.position, transform.rotation);
		Fire = (GameObject)Instantiate (FirePrefab, transform.position + FirePrefab.transform.position, transform.rotation);

		SMK = Smoke.GetComponent<ParticleSystem>();
		FIR = Fire.GetComponent<ParticleSystem>();

		Plane = transform.parent.gameObject;
		Smoke.transform.parent = Fire.transform.parent = Plane.transform;

		BodyHealth = EngineHealth = Settings.BodyHealth;
	}

	public void EngineHit()
	{
		EngineHealth--;
		// The cut compounds: three hits leave 0.9^3, about 73% of the power.
		Plane.GetComponent<PlaneSimulation>().EnginePower *= 0.9f;
	}

	public void Crash()
	{
		if (!SMK.isPlaying) SMK.Play();
		Plane.GetComponent<PlaneSimulation>().Ignition = 0;
		Plane.GetComponent<PlaneSimulation>().EnginePower = 0;
		Plane.GetComponent<PlaneSimulation>().RPM = 0;
		Plane.GetComponent<PlaneAudio>().Crash();
		Plane.GetComponent<PlaneAudio>().EndEngineSound();
	}

	void explode()
	{
		FIR.Play();
		Crash();	
		Plane.GetComponent<PlaneAudio>().Explosion();
		exploded = true;
	}
	
	void Update () 
	{
		if (BodyHealth <= 0 && !exploded) explode();
		if (EngineHealth <= 0 && !SMK.isPlaying) SMK.Play();
	}
}
