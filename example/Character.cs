// The side-view character scene (Character), built as its scene file would set it up: ground with a
// flat floor, a 45° slope up to a block with a ledge, a ladder, a character driven by
// PlayerController, a second one driven by ContollerTest on its own stretch of the floor, the
// camera and a follower on the first, and two props. Art is blank.
using System.Linq;
using UnityEngine;

public static class Character
{
	/// <summary>How far a character's box reaches below its pivot, which is at its feet: the pivot
	/// stays just above what it stands on, so that the slope ray, which starts at the pivot, meets
	/// that surface rather than starting inside it. The ground rays start inside the box.</summary>
	const float Foot = 0.05f;

	public static void Register() => Engine.RegisterScene("Character", Build);

	static void Build()
	{
		// The floor's top is at y 0. The slope's top face climbs from x 2 to the block's top at x 3.5,
		// y 1.5, with the box half a unit under the middle of that face; the ledge is at x 6.5.
		Solid("Floor", new Vector3(-24, -0.5f, 0), new Vector3(72, 1, 4));
		var slopeCentre = new Vector3(2.75f, 0.75f, 0) + new Vector3(0.5f, -0.5f, 0) * Mathf.Sqrt(0.5f);
		var slope = Solid("Slope", slopeCentre, new Vector3(1.5f * Mathf.Sqrt(2), 1, 4));
		slope.transform.eulerAngles = new Vector3(0, 0, 45);
		Solid("Block", new Vector3(5, 0.75f, 0), new Vector3(3, 1.5f, 4));
		// On the block's top, clear of a character standing on the floor under the ledge.
		var edge = Make.Node("Edge", null, new Vector3(6, 2.45f, 0));
		edge.With<BoxCollider>(c =>
		{
			c.size = new Vector3(1, 1.5f, 4);
			c.isTrigger = true;
		});
		edge.With<Edge>();
		Solid("Ladder", new Vector3(-3, 1.5f, 0), new Vector3(0.2f, 3, 1)).tag = "Climbable";

		// The controller comes first, so that the movement reads the input of the same physics step.
		var player = Runner("Player", 0);
		player.With<PlayerController>();
		player.With<PlayerMovement>();
		Runner("TestPlayer", -30).With<ContollerTest>();

		var camera = Make.Node("Main Camera", null, new Vector3(0, 1, -8));
		camera.tag = "MainCamera";
		camera.With<Camera>();
		camera.With<CameraConstraint>(c => c.CamTarget = player.transform);
		Make.Node("Follower").With<ParentConstraint>(p => p.CopyThat = player);

		Make.Node("LightManager").With<LightManagement>(l =>
		{
			l.MainCamera = camera.transform;
			l.GlobalFogDensity = 10;
			l.GlobalFogColor = Menu.Environment[5];
		});
		var toon = Make.Node("ToonProp", null, new Vector3(-8, 0.5f, 1));
		toon.With<MeshRenderer>(r => r.sharedMaterial = Make.Material("Toon"));
		toon.With<LightPortTEST>();
		var array = Make.Node("ArrayProp", null, new Vector3(8, 0.5f, 1));
		array.With<MeshRenderer>(r => r.sharedMaterial = Make.Material("Array"));
		array.With<ArrayTestScript>();
	}

	static GameObject Solid(string name, Vector3 position, Vector3 size)
	{
		var g = Make.Node(name, null, position);
		g.With<BoxCollider>(c => c.size = size);
		return g;
	}

	/// <summary>A character facing right, with its pivot at its feet on the floor.</summary>
	static GameObject Runner(string name, float x)
	{
		var g = Make.Node(name, null, new Vector3(x, Foot, 0));
		g.transform.rotation = Quaternion.LookRotation(Vector3.right);
		g.With<Rigidbody>();
		g.With<BoxCollider>(c =>
		{
			c.center = new Vector3(0, 0.8f - Foot, 0);
			c.size = new Vector3(0.4f, 1.6f, 0.4f);
			c.material = new PhysicMaterial { name = name };
		});
		g.With<Animator>();
		return g;
	}

	public static string Status() =>
		string.Join("; ", new[] { "Player", "TestPlayer" }.Select(GameObject.Find).Where(g => g != null)
			.Select(Describe));

	/// <summary>Position, facing and the set flags, then the animator's set bools, Rise and speed.</summary>
	static string Describe(GameObject g)
	{
		var p = g.GetComponent<PlayerMovement>();
		var t = g.GetComponent<ContollerTest>();
		var a = g.GetComponent<Animator>();
		var at = g.transform.position;
		string Set(params (string, bool)[] flags) =>
			string.Concat(flags.Where(f => f.Item2).Select(f => " " + f.Item1));
		string state = Set(("grounded", p ? p.grounded : t.grounded), ("climbing", p ? p.climbing : t.climbing),
			("atEdge", p && p.atEdge));
		string anim = Set(new[] { "Run", "Jump", "Climb", "AtEdge" }.Select(b => (b, a.GetBool(b))).ToArray());
		string facing = g.transform.forward.x < 0 ? "left" : "right";
		return Make.Format($"{g.name} ({at.x:F2}, {at.y:F2}) {facing}{state}, ")
			+ Make.Format($"animator{anim} Rise {a.GetFloat("Rise"):F2} speed {a.speed:F2}");
	}
}
