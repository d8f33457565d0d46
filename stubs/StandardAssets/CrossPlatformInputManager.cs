// Stand-in for Unity's Standard Assets: CrossPlatformInputManager. The touch and tilt controls'
// buttons and axes are inputs of the device like any other, read by name.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Input.GetAxis(name);
		public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
		public static bool GetButton(string name) => Input.GetButton(name);
		public static bool GetButtonDown(string name) => Input.GetButtonDown(name);
		public static bool GetButtonUp(string name) => Input.GetButtonUp(name);
	}
}
