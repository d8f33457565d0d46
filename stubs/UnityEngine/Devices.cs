// Stand-in for Unity: audio sources and mixers, the input device, UI controls, events and XR. They
// keep the values they are given; the host sets what the input device reports. Nothing is played.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		static readonly List<AudioSource> oneShots = new List<AudioSource>();
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool playOnAwake = true;
		bool playing;
		float startedAt;

		/// <summary>From Play until Stop, or until the clip's length has passed in real time.</summary>
		public bool isPlaying => playing && clip != null && Time.unscaledTime - startedAt < clip.length;

		public void Play()
		{
			playing = true;
			startedAt = Time.unscaledTime;
		}

		public void Stop() => playing = false;

		/// <summary>As its object wakes in the scene: plays its clip unless playOnAwake is off.</summary>
		internal void Awake()
		{
			if (enabled && playOnAwake && clip != null) Play();
		}

		/// <summary>Plays the clip on a new object at that point, removed once the clip is over.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var source = new GameObject("One shot audio").AddComponent<AudioSource>();
			source.transform.position = position;
			(source.clip, source.volume) = (clip, volume);
			source.Play();
			oneShots.Add(source);
		}

		internal static void EndFrame()
		{
			foreach (var s in oneShots.ToArray())
				if (s == null || !s.isPlaying)
				{
					if (s != null) Destroy(s.gameObject);
					oneShots.Remove(s);
				}
		}
	}

	public class Gyroscope
	{
		public bool enabled;
		public Vector3 rotationRateUnbiased;
	}

	/// <summary>The input device: the host sets what is held and what the axes read.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<string> joysticks = new List<string>();

		// A finger on the screen is also mouse button 0.
		static IEnumerable<string> down => touchCount > 0 ? held.Append("mouse 0") : held;

		public static int touchCount { get; set; }
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();

		/// <summary>A button, key or mouse button ("mouse 0") goes down or up.</summary>
		public static void SetButton(string name, bool down)
		{
			if (down) held.Add(name);
			else held.Remove(name);
		}

		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void PlugJoystick(string name) => joysticks.Add(name);

		/// <summary>Nothing held, no axis moved, no finger, no pad, no tilt and no gyroscope.</summary>
		public static void ResetDevice()
		{
			held.Clear();
			before.Clear();
			axes.Clear();
			joysticks.Clear();
			touchCount = 0;
			acceleration = Vector3.zero;
			gyro.rotationRateUnbiased = Vector3.zero;
			SystemInfo.supportsGyroscope = false;
		}

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(down);
		}

		public static bool GetButton(string buttonName) => down.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName) && !before.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => !down.Contains(buttonName) && before.Contains(buttonName);
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		public static bool GetMouseButton(int button) => down.Contains("mouse " + button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool anyKey => down.Any();
		public static bool anyKeyDown => down.Any(h => !before.Contains(h));
		public static string[] GetJoystickNames() => joysticks.ToArray();
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() => calls.ToList().ForEach(c => c());
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) => calls.ToList().ForEach(c => c(arg0));
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		float current, min, max = 1;
		bool whole;

		// A new range or rounding applies to the value at once.
		public float minValue { get => min; set { min = value; this.value = current; } }
		public float maxValue { get => max; set { max = value; this.value = current; } }
		public bool wholeNumbers { get => whole; set { whole = value; this.value = current; } }

		/// <summary>Kept within minValue..maxValue, and whole when wholeNumbers; a new value calls the
		/// onValueChanged listeners.</summary>
		public float value
		{
			get => current;
			set
			{
				value = Mathf.Clamp(whole ? Mathf.Round(value) : value, min, max);
				if (value == current) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled { get; set; }

		public static void LoadDeviceByName(string deviceName) { }
	}
}
