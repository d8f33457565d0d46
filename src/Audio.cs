/*
 * Loads the mixer and all assets under Resources/Audio once in Awake, then offers static helpers
 * that assign a clip by index and set the planes' mixer volume.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
	public static UnityEngine.Audio.AudioMixer gameMaster;

	static Object[] SoundFiles;
	public static AudioClip[] SoundLibrary;

	void Awake ()
	{
		gameMaster = Resources.Load("Audiomixer/Game_Master") as UnityEngine.Audio.AudioMixer;

		SoundFiles = Resources.LoadAll("Audio");
		SoundLibrary = new AudioClip[SoundFiles.Length];
		for (int i=0; i<SoundFiles.Length; i++)
		{
			// Each asset there must cast to AudioClip; clip indices follow the LoadAll order.
			SoundLibrary[i]= (AudioClip)SoundFiles[i];
		}
	}

	public static void AssignClip (AudioSource Source, int Index)
	{
		Source.clip = SoundLibrary[Index];
	}

	public static void SetPlanesLevel (float planesLvl)
	{
		gameMaster.SetFloat("PlanesVol", planesLvl);
	}
}
