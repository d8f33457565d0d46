// Stand-in for Unity: objects, game objects, components and transforms. A destroyed object compares
// equal to null; Destroy takes effect at the end of the frame; Instantiate clones a whole hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && Dead(this);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Marks the object to be removed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!Dead(obj)) Engine.pendingDestroy.Add(obj);
		}

		public static Object Instantiate(Object original) => Clone(original, null, Quaternion.identity);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		/// <summary>
		/// Only components are searched, so asking for typeof(GameObject) gives an empty array
		/// here, whereas Unity also returns the active GameObjects themselves.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			if (!copy.isAsset && !Engine.loading && copy.activeInHierarchy) copy.Wake();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = copy;
			foreach (var c in source.components)
				map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			copy.transform.parentTransform = parent;
			parent?.children.Add(copy.transform);
			foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Copies what Unity would serialize: public fields of scripts, and the engine components' own
		// state, with references into the cloned hierarchy remapped.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || engine)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, typeof(Transform)) { }

		/// <summary>Made with a RectTransform in place of the Transform when that type is given.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.Register(this);
			foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		public Transform transform => (Transform)components[0];

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Deactivating sends no OnDisable, and activating sends Awake only to scripts that have
		/// not woken, never OnEnable; Unity sends OnEnable and OnDisable on each change.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeSelf;
			activeSelf = value;
			if (value && !was && activeInHierarchy && !isAsset && !Engine.loading) Wake();
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Awake for the scripts of this active hierarchy that have not woken yet; audio sources play
		// on awake.
		internal void Wake()
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour m && !m.awoken && !destroyed)
				{
					m.awoken = true;
					Engine.Send(m, "Awake");
				}
				else if (c is AudioSource a) a.Awake();
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Wake();
		}

		public Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour m && activeInHierarchy && !isAsset && !Engine.loading)
			{
				m.awoken = true;
				Engine.Send(m, "Awake");
			}
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInParent<T>() where T : Component
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() is T found) return found;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject g, List<T> found) where T : Component
		{
			if (!g.activeSelf) return;
			found.AddRange(g.components.OfType<T>());
			foreach (var child in g.transform.children) Collect(child.gameObject, found);
		}

		/// <summary>An active scene object by name, or by a path of names from a root ("Finale/Congrats").</summary>
		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			foreach (var g in Engine.objects)
			{
				if (!g.activeInHierarchy) continue;
				var t = g.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (path.Length == 1 || t == null)) return g;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it sends no OnEnable or OnDisable, unlike Unity's
		/// property, which does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 position0;
		Quaternion rotation0 = Quaternion.identity;
		Vector3 scale0 = Vector3.one;

		public Vector3 localPosition { get => position0; set => position0 = value; }
		public Quaternion localRotation { get => rotation0; set => rotation0 = value.Normalized(); }
		public Vector3 localScale { get => scale0; set => scale0 = value; }
		public Vector3 localEulerAngles { get => rotation0.eulerAngles; set => rotation0 = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parent == null ? position0 : parent.TransformPoint(position0);
			set => position0 = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? rotation0 : parent.rotation * rotation0;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		internal Vector3 lossyScale => parent == null ? scale0 : Vector3.Scale(parent.lossyScale, scale0);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => parentTransform == null || parentTransform.destroyed ? null : parentTransform;
			set
			{
				var (p, r, s) = (position, rotation, lossyScale);
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				var ps = value == null ? Vector3.one : value.lossyScale;
				scale0 = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b) => b == 0 ? a : a / b;

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void Rotate(Vector3 eulers) => localRotation = rotation0 * Quaternion.Euler(eulers);

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin, offsetMax;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	/// <summary>
	/// The tooltip text is dropped, while Unity keeps it in the attribute's public tooltip field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

	/// <summary>
	/// Min and max are dropped, while Unity keeps them in the attribute's public min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
