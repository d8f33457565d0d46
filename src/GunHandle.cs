/*
 * Animates a gun handle once per shot from the Gun's Reloading flag and Reload deadline.
 */
using UnityEngine;

public class GunHandle : MonoBehaviour 
{
	public Gun Gun;
	public bool invert;

	float handlePosition;
	float reloadtime;

	void Awake () 
	{
		handlePosition = transform.localPosition.z;
		reloadtime =  2f / Gun.FireRate;
	}	

	void Update () 
	{
		if (Gun.Reloading)
		{
			var timer = Gun.Reload - Time.time;
			// The timer runs from reloadtime down to 0, so the sine makes one hump that peaks at 1
			// halfway: the handle tilts up to 120 degrees and slides 0.025 units, then returns.
			var anim = Mathf.Sin(timer/reloadtime*Mathf.PI);
			if (invert) transform.localEulerAngles = new Vector3(anim*120, 0, 0);
			else transform.localEulerAngles = new Vector3(360-(anim*120), 0, 0);

			if (invert) transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, handlePosition-(anim*0.025f));
			else transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, handlePosition+(anim*0.025f));
		}
		else
		{
			// Between shots the handle rests at identity rotation and at the z offset saved in
			// Awake.
			transform.localRotation = Quaternion.identity;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, handlePosition);
		}
	}
}
