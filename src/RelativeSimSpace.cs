/*
 * Makes this particle system simulate in the World object's space, so its particles move along
 * with that transform.
 */
using UnityEngine;

public class RelativeSimSpace : MonoBehaviour {

	ParticleSystem myParticleSystem;

	void Start () {
		myParticleSystem = GetComponent<ParticleSystem> ();

		var main = myParticleSystem.main;
		main.simulationSpace = ParticleSystemSimulationSpace.Custom;
		main.customSimulationSpace = GameObject.Find ("World").transform;

	}
}
