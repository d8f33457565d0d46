// The host's part of Unity's player: it registers the scenes and the resources they load, loads a
// scene, reads commands that set the input device or act on scene objects, plays frames and prints
// a status line of the scene.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
	readonly string scene;
	bool loaded;
	Vector3? look;

	static Host()
	{
		Menu.Register();
		Dogfight.Register();
		Quiz.Register();
		Character.Register();
	}

	public Host(string scene = "Game_Menu") { this.scene = scene; }

	/// <summary>Runs one command; returns the line to print, if any.</summary>
	public string Execute(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return null;
		string rest = string.Join(" ", words.Skip(1)), name = string.Join(" ", words.Skip(1).SkipLast(1));
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			// The device can be set before the scene starts, as a pad plugged in before launch.
			case "hold": Input.SetButton(rest, true); return null;
			case "release": Input.SetButton(rest, false); return null;
			case "axis": Input.SetAxis(name, Number(words.Length - 1)); return null;
			case "touch": Input.touchCount = int.Parse(rest); return null;
			case "mouse": Input.SetButton("mouse 0", rest == "1"); return null;
			case "joystick": Input.PlugJoystick(rest); return null;
			case "gyro":
				Input.gyro.rotationRateUnbiased = new Vector3(Number(1), Number(2), Number(3));
				SystemInfo.supportsGyroscope = true;
				return null;
			case "tilt": Input.acceleration = new Vector3(Number(1), Number(2), Number(3)); return null;
		}
		Load();
		switch (words[0])
		{
			case "look":
				look = new Vector3(Number(1), Number(2), Number(3));
				Camera.main.transform.localEulerAngles = look.Value;
				return null;
			case "click": return Click(rest);
			case "slide":
				var slider = GameObject.Find(name)?.GetComponent<Slider>();
				if (slider == null) return "no slider named " + name;
				slider.value = Number(words.Length - 1);
				return null;
			case "run":
				for (int i = int.Parse(rest); i > 0 && !Engine.QuitRequested; i--)
				{
					// A headset keeps the head where it is turned.
					if (look.HasValue && Camera.main != null) Camera.main.transform.localEulerAngles = look.Value;
					Engine.Frame();
				}
				return Status();
		}
		return "unknown command: " + line;
	}

	void Load()
	{
		if (loaded) return;
		loaded = true;
		Dogfight.TestMenu = scene == "Game_Dogfight";
		Engine.LoadScene(scene);
		Dogfight.TestMenu = false;
		// The scene's first frame starts it, before anything is clicked.
		Engine.Frame();
	}

	/// <summary>A toggle flips; what the scene wires to the object runs; other objects hear OnMouseUp.</summary>
	static string Click(string name)
	{
		var g = GameObject.Find(name);
		if (g == null) return "no object named " + name;
		var toggle = g.GetComponent<Toggle>();
		if (toggle != null) toggle.isOn = !toggle.isOn;
		if (g.GetComponent<Clickable>() is Clickable c) c.onClick();
		else if (toggle == null && g.GetComponent<Collider>() != null)
			foreach (var m in g.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseUp");
		return null;
	}

	public static string Status()
	{
		string s = SceneManager.GetActiveScene().name;
		string state = s switch
		{
			"Game_Menu" => Menu.Status(),
			"Game_Dogfight" => Dogfight.Status(),
			"Quiz" => Quiz.Status(),
			"Character" => Character.Status(),
			_ => ""
		};
		return FormattableString.Invariant($"[{s} {Time.time:F2}s] {state}");
	}
}

/// <summary>What a scene wires to a button or toggle.</summary>
public class Clickable : MonoBehaviour
{
	public UnityAction onClick;
}

/// <summary>Short ways to build scene objects in code.</summary>
static class Make
{
	public static GameObject Node(string name, Transform parent = null, Vector3 position = default)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = position;
		return g;
	}

	public static T With<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		var c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static GameObject Wire(this GameObject g, UnityAction onClick)
	{
		g.With<Clickable>(c => c.onClick = onClick);
		return g;
	}

	public static Material Material(string name) => new Material(Shader.Find("Standard")) { name = name };

	public static Mesh Mesh(params Vector3[] points) =>
		new Mesh { vertices = points, normals = points.Select(p => Vector3.up).ToArray() };

	public static string Format(FormattableString s) => FormattableString.Invariant(s);

	/// <summary>A colour as its red, green and blue: "(r,g,b)".</summary>
	public static string Rgb(Color c) => Format($"({c.r:F2},{c.g:F2},{c.b:F2})");
}
