// Stand-in for Unity: renderers, materials, meshes, lights, cameras, particles and the animator.
// They keep the values they are given and give them back; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		/// <summary>
		/// Unlike Unity, whose Shader.Find gives null for a shader it does not know, this stub
		/// makes and keeps a new shader for any name.
		/// </summary>
		public static Shader Find(string name) => known.TryGetValue(name, out var s) ? s : known[name] = new Shader { name = name };
	}

	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			mainTexture = source.mainTexture;
			values = new Dictionary<string, object>(source.values);
		}

		T Get<T>(string key, T unset) => values.TryGetValue(key, out var v) ? (T)v : unset;

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => values[name] = value;
		public Color GetColor(string name) => Get(name, new Color(0, 0, 0, 0));
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) => values[name] = (float)value;
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetVector(string name, Vector3 value) => values[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => values[name + "_Offset"] = value;
		public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) => values[name + "_Scale"] = value;
		public Vector2 GetTextureScale(string name) => Get(name + "_Scale", new Vector2(1, 1));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] readonly List<Material> own = new List<Material>();

		public Material sharedMaterial
		{
			get => sharedMaterials.FirstOrDefault();
			set => sharedMaterials = new[] { value }.Concat(sharedMaterials.Skip(1)).ToArray();
		}

		/// <summary>This renderer's own copy of its material, made on first use; a material assigned
		/// here is copied on the next get unless it is already this renderer's own.</summary>
		public Material material
		{
			get { Own(); return sharedMaterials[0]; }
			set => sharedMaterial = value;
		}

		public Material[] materials
		{
			get { Own(); return (Material[])sharedMaterials.Clone(); }
			set => sharedMaterials = (Material[])value.Clone();
		}

		void Own()
		{
			if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
			sharedMaterials = sharedMaterials.Select(m => m == null || own.Contains(m) ? m : Copy(m)).ToArray();
		}

		Material Copy(Material m)
		{
			var copy = new Material(m);
			own.Add(copy);
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
	}

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0], norms = new Vector3[0];
		int[] tris = new int[0];
		Vector2[] uvs = new Vector2[0];

		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
		public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }

		internal Mesh Copy() => new Mesh { name = name, points = points, norms = norms, tris = tris, uvs = uvs };

		/// <summary>Merges the meshes into this one, each moved by its matrix.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			// Unity carries the source meshes' UVs into the combined mesh; this stub leaves the
			// result with no UVs, and a vertex without a normal gets a zero normal.
			var (p, n, t) = (new List<Vector3>(), new List<Vector3>(), new List<int>());
			foreach (var c in combine.Where(c => c.mesh != null))
			{
				int first = p.Count;
				var m = c.mesh;
				p.AddRange(m.points.Select(c.transform.MultiplyPoint3x4));
				n.AddRange(m.points.Select((_, i) => i < m.norms.Length ? c.transform.MultiplyVector(m.norms[i]).normalized : Vector3.zero));
				t.AddRange(m.tris.Select(i => i + first));
			}
			(points, norms, tris, uvs) = (p.ToArray(), n.ToArray(), t.ToArray(), new Vector2[0]);
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		[NonSerialized] bool own;

		public Mesh sharedMesh { get => shared; set { shared = value; own = false; } }

		/// <summary>The filter's own copy of its mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!own) shared = shared?.Copy() ?? new Mesh();
				own = true;
				return shared;
			}
			set { shared = value; own = true; }
		}
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor, ambientGroundColor, ambientEquatorColor, fogColor;
		public static Material skybox = new Material(Shader.Find("Skybox/Procedural"));
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main =>
			Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>
		/// Does nothing here; in Unity it sets the camera's aspect back to the one taken from the
		/// screen.
		/// </summary>
		public void ResetAspect() { }
	}

	public enum ParticleSystemSimulationSpace { Custom }

	public class ParticleSystem : Component
	{
		ParticleSystemSimulationSpace space;
		Transform customSpace;

		public bool isPlaying { get; private set; }
		public MainModule main => new MainModule(this);

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) { this.system = system; }

			public ParticleSystemSimulationSpace simulationSpace { get => system.space; set => system.space = value; }
			public Transform customSimulationSpace { get => system.customSpace; set => system.customSpace = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;

		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
	}
}
