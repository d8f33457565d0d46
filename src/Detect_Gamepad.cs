/*
 * Records in Settings.GamePad whether a joystick is connected and, if so, shows the first one's
 * name in Name's Text.
 */
using UnityEngine;

using UnityEngine.UI;

public class Detect_Gamepad : MonoBehaviour 
{
	public GameObject Name;

	void Awake ()
	{
		Check4Gamepad();
	}

	public void Check4Gamepad ()
	{
		bool check = Input.GetJoystickNames().Length > 0;

		if(check)
		{
			Name.GetComponent<Text>().text = Input.GetJoystickNames()[0];
		}

		Settings.GamePad = check;
	}
}
