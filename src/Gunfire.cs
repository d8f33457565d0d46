/*
 * Scales a muzzle flash with the gun's reload timer and spins it each frame; between shots or
 * while paused it shrinks to zero.
 */
using UnityEngine;

public class Gunfire : MonoBehaviour 
{
	public Gun Gun;

	void Update () 
	{
		float scale = 0f;
		if (Gun.Reloading && !GameManager.Paused)
		{	
			// one flare per bullet fire
			var timer = Gun.Reload - Time.time;
			var reloadTime = (5f/Gun.FireRate);
			scale = Mathf.Sin(timer/reloadTime*Mathf.PI);
			transform.localEulerAngles += new Vector3(0, 0, 137.51f);
		}

		transform.localScale = new Vector3(scale, scale, scale);
	}
}
