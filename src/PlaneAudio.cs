/*
 * Drives a plane's engine and event sounds from PlaneSimulation's RPM. AudioSources holds the
 * channels: channel 0 plays single clips picked by Audio.AssignClip index, and channels 1 to 3 are
 * loops cross-faded by RPM bands each frame. Body calls Crash and EndEngineSound, while
 * StartEngineSound restarts all four channels.
 */
using UnityEngine;

public class PlaneAudio : MonoBehaviour 
{
	public GameObject AudioSources;
 	public AudioSource[] Front;

	float vO, vL, vM, vH;
	float RevolutionsPerMinute;

	void Awake()
	{
		Front = AudioSources.GetComponents<AudioSource>();	
	}

	void Start () 
	{
    	// Front[0] is the one-shot channel; 1 to 3 are the low, mid and high engine loops. The
    	// authored volumes are kept as maxima.
    	vO = Front[0].volume;
    	vL = Front[1].volume;
		vM = Front[2].volume;
		vH = Front[3].volume;		
		for (int i = 0; i < Front.Length; i++) Audio.AssignClip(Front[i], i);
	}

	public void StartEngineSound()
	{
		Audio.AssignClip(Front[0], 0);
		Front[0].Play();
		Front[1].Play();
		Front[2].Play();
		Front[3].Play();
	}

	public void EndEngineSound()
	{
		Front[1].Stop();
		Front[2].Stop();
		Front[3].Stop();
	}

	public void Explosion()
	{
		Front[0].Stop();
		Audio.AssignClip(Front[0], 22);
		Front[0].Play();
	}

	public void Crash()
	{
		Front[0].Stop();
		Audio.AssignClip(Front[0], 7);
		Front[0].Play();
	}

	float transition(int inRPM, int outRPM)
	{
		// A linear 0..1 ramp between two RPMs: transition(500, 1300) at 900 RPM is 0.5. The float
		// RPM keeps the division out of integer arithmetic.
		return Mathf.Clamp((RevolutionsPerMinute-inRPM)/(outRPM-inRPM), 0, 1);
	}

	float volumeScope(int bottomIn, int topIn, int topOut, int bottomOut)
	{
		// Fades in across bottomIn..topIn, then out across topOut..bottomOut: for the low loop at
		// 350 RPM, transition(500, 200) = (350-500)/(-300) = 0.5.
		return (RevolutionsPerMinute < topIn)
		? transition(bottomIn, topIn) : transition(bottomOut, topOut);
	}

	void Update() 
	{
		float state = (GameManager.Paused)? 0 : 1;

		RevolutionsPerMinute = GetComponent<PlaneSimulation>().RPM;

		Front[1].volume = volumeScope(20, 50, 200, 500) * vL * state;
		// With topIn equal to topOut, the mid loop reaches full volume only at exactly 500 RPM.
		Front[2].volume = volumeScope(200, 500, 500, 700) * vM * state;
		Front[3].volume = volumeScope(500, 700, 10000, 10100) * vH * state;
		Front[3].pitch = Mathf.Lerp(0.8f, 1.1f, transition(500,1300))*state;

		
		// Restarts clip 5 whenever the channel is idle above 1400 RPM, and clip 4 between 20 and
		// 60 RPM, so these clips repeat while the RPM stays in range.
		if (!Front[0].isPlaying && RevolutionsPerMinute > 1400)
		{
			Front[0].Stop();
			Audio.AssignClip(Front[0], 5);
			Front[0].Play();
		}

		if (!Front[0].isPlaying && (RevolutionsPerMinute > 20 && RevolutionsPerMinute < 60))
		{
			Front[0].Stop();
			Audio.AssignClip(Front[0], 4);
			Front[0].Play();
		}
		
		// Pausing mutes the one-shot channel; it returns to its authored volume afterwards.
		Front[0].volume = vO * state;
	}
}
