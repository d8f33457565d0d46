/*
 * Shows its object only when Settings.GamePad equals ActiveOnGamepad, checked once at Start.
 */
using UnityEngine;

public class GamepadDependent : MonoBehaviour 
{
	public bool ActiveOnGamepad;

	void Start () 
	{
		if(ActiveOnGamepad)
		{
			gameObject.SetActive(Settings.GamePad);
			
		}else{

			gameObject.SetActive(!Settings.GamePad);

		}
	}
}
