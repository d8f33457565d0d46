// The dogfight scene (Game_Dogfight) and the prefabs and assets its scripts load, built as the scene
// and prefab files would set them up. Art is blank: meshes of a few points, materials and clips
// that hold nothing.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Registers the dogfight scene and, under resource paths, factories for the prefabs and assets its
/// scripts load; each factory builds a new object every time it is invoked, from the helpers below.
/// </summary>
public static class Dogfight
{
	/// <summary>Set while the host starts this scene directly: it then gets a Test_Menu, as a test
	/// scene would.</summary>
	public static bool TestMenu;

	/// <summary>The layer of the ground: PlaneDamage keeps layer 0 from hitting broken-off parts (8),
	/// which land on the ground.</summary>
	const int GroundLayer = 11;

	/// <summary>Each aircraft's figures: wing area m², empty weight kg, engine power W, top and stall
	/// speed m/s, max RPM, service ceiling m.</summary>
	record Aircraft(string Name, float WingArea, float EmptyWeight, float EnginePower, float MaxSpeed,
		float StallSpeed, float MaxRPM, float Ceiling, int WingsPerSide, bool Allies);

	/// <summary>
	/// The index into this table is the plane type used by Register: 0 and 1 get both player and AI
	/// prefabs, 2 and 3 AI ones only. Plane needs at least two wings per side, as it divides by
	/// WingsPerSide - 1 and pairs every wing with another; each entry here has 2 or 3.
	/// </summary>
	static readonly Aircraft[] aircraft =
	{
		new Aircraft("SopwithCamel", 21.5f, 420, 97000, 51.4f, 21, 1250, 5800, 2, true),
		new Aircraft("FokkerDr1", 18.7f, 406, 82000, 51.4f, 20, 1200, 6100, 3, false),
		new Aircraft("SE5a", 22.67f, 639, 149000, 61.7f, 24, 2000, 5185, 2, true),
		new Aircraft("AlbatrosD3", 20.5f, 661, 127000, 48.6f, 23, 1400, 5500, 2, false),
	};

	public static void Register()
	{
		Engine.RegisterScene("Game_Dogfight", Build);
		// Both qualities get the same six planes, a ground and a cloud layer; apart from the name,
		// only the planes differ by quality, through the low flag.
		foreach (var q in new[] { "HQ", "LQ" })
		{
			bool low = q == "LQ";
			for (int i = 0; i < 6; i++)
			{
				// Slots 0 and 1 are the player's Camel and Dr1, slots 2 to 5 the AI's Camel, Dr1,
				// SE5a and Albatros, giving names such as Player_FokkerDr1_HQ or AI_SE5a_LQ:
				// twelve plane prefabs in all.
				int type = new[] { 0, 1, 0, 1, 2, 3 }[i];
				bool player = i < 2;
				string name = (player ? "Player_" : "AI_") + aircraft[type].Name + "_" + q;
				// name, type, player and low are declared inside the loop, so each deferred
				// factory keeps its own iteration's values rather than the last ones.
				Engine.RegisterResource("Planes/" + name, () => Plane(name, aircraft[type], player, low));
			}
			Engine.RegisterResource("Environment/Ground_" + q, () => Ground("Ground_" + q));
			Engine.RegisterResource("Environment/Clouds_" + q, () => Clouds("Clouds_" + q));
		}
		Engine.RegisterResource("MainCanvas", () => new GameObject("MainCanvas", typeof(RectTransform)));
		foreach (var ui in new[] { "InGameUI_Gamepad", "InGameUI_Touch", "InGameUI_VR", "InGameUI_Cardboard" })
			Engine.RegisterResource(ui, () => InGameUI(ui));
		// The british factors are the usual ones from metres to feet and from metres per second to
		// miles per hour; the german set keeps metres and turns metres per second into kilometres
		// per hour with 3.6.
		Engine.RegisterResource("InstrumentsUI_british",
			() => Instruments("InstrumentsUI_british", 3.28f, "ft", 2.237f, "mph"));
		Engine.RegisterResource("InstrumentsUI_german",
			() => Instruments("InstrumentsUI_german", 1, "m", 3.6f, "km/h"));
		foreach (var ui in new[] { "TouchInputUI", "TouchInputUImirrored", "TiltInputUI", "TiltInputUImirrored" })
			Engine.RegisterResource(ui, () => Controls(ui));
		Engine.RegisterResource("Loading_Screen", () => new GameObject("Loading_Screen", typeof(RectTransform)));
		Engine.RegisterResource("Loading_Screen_VR", () => new GameObject("Loading_Screen_VR"));
		// Twenty-three clips, Sound00 to Sound22, each 88200 samples of one channel at 44100 Hz,
		// which makes them two seconds long.
		for (int i = 0; i < 23; i++)
		{
			string clip = "Sound" + i.ToString("00");
			Engine.RegisterResource("Audio/" + clip, () => AudioClip.Create(clip, 88200, 1, 44100, false));
		}
		Engine.RegisterResource("Audiomixer/Game_Master", () => new AudioMixer { name = "Game_Master" });
	}

	static void Build()
	{
		// True only inside Host.Load's LoadScene call for this scene, so the Test_Menu is built
		// when the host starts the dogfight directly and not when the menu leads here.
		if (TestMenu)
			Make.Node("Test_Menu").With<Test_Menu>(t =>
			{
				t.PaintColors = Menu.Paints;
				t.EnvironmentColors = Menu.Environment;
				t.Mode = GameMode.GamePad;
				t.AI = 5;
				t.InvertPitch = 1;
				t.Clouds = 12;
				t.PlayerHeight = 10;
				t.EnemyNumber = 1;
				t.EnemyPlaneA = 3;
				t.EnemyPlaneB = 3;
				t.EnemyHeight = 10;
				t.EnemyDistance = 5;
			});
		Make.Node("SUN").With<Light>();
		Make.Node("GameManager").With<GameManager>();
		Make.Node("GameSetup").With<GameSetup>();
		Make.Node("Audio").With<Audio>();
		// Smoke and fire simulate in World's space, which moves against the player as the world does.
		Make.Node("World").With<ReferenceFrame>();

		// The three hangars sit at local x 0, 30 and 60, so world x 300 to 360; with the
		// 10-unit-wide box mesh that leaves 20 units between them.
		var hangars = Make.Node("Hangars", null, new Vector3(300, 0, 400));
		hangars.With<MeshFilter>();
		for (int i = 0; i < 3; i++)
			Make.Node("Hangar", hangars.transform, new Vector3(i * 30, 0, 0))
				.With<MeshFilter>(f => f.sharedMesh = Box());
		// MergeMeshes and ReferenceFrame go on the parent only after its three children are in
		// place.
		hangars.With<MergeMeshes>();
		hangars.With<ReferenceFrame>();

		// The tree is made once through Engine.Asset and handed to Instantiation as a template
		// with 5 columns, 2 rows and 20-unit spacing in x and z.
		var tree = Engine.Asset(() => Make.Node("Tree"));
		tree.With<MeshFilter>(f => f.sharedMesh = Box());
		tree.With<ReferenceFrame>();
		Make.Node("Trees", null, new Vector3(-200, 0, 300)).With<Instantiation>(r =>
		{
			r.InstantiateMe = tree;
			r.Columns = 5;
			r.Rows = 2;
			r.xDistance = 20;
			r.zDistance = 20;
		});
	}

	/// <summary>
	/// Four points spanning 10 units in x and z and 8 in height, from the ground plane up;
	/// Make.Mesh gives every point an upward normal.
	/// </summary>
	static Mesh Box() =>
		Make.Mesh(new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 8, 5), new Vector3(5, 8, 5));

	/// <summary>
	/// Builds one aircraft from its table entry; an AI plane stops after the guns with PlaneAI and
	/// a ReferenceFrame, while the player's plane goes on to get its controller, cockpit
	/// instruments, camera and light manager.
	/// </summary>
	static GameObject Plane(string name, Aircraft a, bool player, bool low)
	{
		var root = Make.Node(name);
		// Parents under the plane's root unless another parent is given, as the cockpit parts do.
		Transform At(string n, float x, float y, float z, Transform parent = null) =>
			Make.Node(n, parent ?? root.transform, new Vector3(x, y, z)).transform;
		root.With<Rigidbody>();
		root.With<PlaneSimulation>(s =>
		{
			s.massCenter = At("MassCenter", 0, 0, -1);
			s.Rear = At("Rear", 0, 0, -5);
			s.Right = At("Right", 4, 0, -1);
			s.Left = At("Left", -4, 0, -1);
			s.WingsRight = a.WingsPerSide;
			s.WingsLeft = a.WingsPerSide;
			s.WingArea = a.WingArea;
			s.EmptyWeight = a.EmptyWeight;
			s.EnginePower = a.EnginePower;
			s.MaxSpeed = a.MaxSpeed;
			s.StallSpeed = a.StallSpeed;
			s.MaxRPM = a.MaxRPM;
			s.ServiceCeilling = a.Ceiling;
		});
		// PlaneAudio gives the sources their clips and starts them.
		var sources = Make.Node("AudioSources", root.transform);
		// Four sources on one node, in this order with volumes 1, 0.6, 0.8 and 1; the literal .6f
		// makes the array a float array.
		foreach (float volume in new[] { 1, .6f, .8f, 1 })
			sources.With<AudioSource>(s =>
			{
				s.volume = volume;
				s.playOnAwake = false;
			});
		root.With<PlaneAudio>(p => p.AudioSources = sources);
		root.With<PlaneDamage>();
		root.With<PlanePaint>(p =>
		{
			p.Allies = a.Allies;
			p.Player = player;
		});

		var hull = Make.Node("Hull", root.transform);
		var materials = new[] { "Fabric", "Trim", "Metal" }.Select(Make.Material).ToArray();
		hull.With<MeshRenderer>(r => r.sharedMaterials = materials);
		hull.With<PlaneMaterials>(m =>
		{
			// Three entries in each array, as many as the hull's three materials Fabric, Trim and
			// Metal.
			m.SkipIndex = new[] { 0, 0, 1 };
			m.NormalSign = new[] { 1, -1, 1 };
			m.PaintIndex = new[] { 0, 1, 0 };
			m.AltMaterials = new[] { Make.Material("Fabric_Alt") };
			m.Lowquality = low;
		});
		hull.With<LightPort>();

		var body = Make.Node("Body", root.transform);
		// The body box spans z -4.5 to 1.5; the engine's default unit box at z 2 spans 1.5 to 2.5,
		// so the two meet without overlap.
		body.With<BoxCollider>(c =>
		{
			c.center = new Vector3(0, 0, -1.5f);
			c.size = new Vector3(1, 1.2f, 6);
		});
		// Each call to Effect makes a new, unparented node, so each plane gets its own smoke and
		// fire objects at the scene root.
		body.With<Body>(b =>
		{
			b.SmokePrefab = Effect("Smoke");
			b.FirePrefab = Effect("Fire");
		});
		var engine = Make.Node("Engine", body.transform, new Vector3(0, 0, 2));
		engine.With<BoxCollider>();
		// The blurred and the plain propeller share the same spot, 0.6 in front of the engine.
		var blur = Make.Node("RotatingPropeller", engine.transform, new Vector3(0, 0, 0.6f));
		blur.With<MeshRenderer>(r => r.sharedMaterial = Make.Material("PropellerBlur"));
		engine.With<PlaneEngine>(e =>
		{
			e.Propeller = Make.Node("Propeller", engine.transform, new Vector3(0, 0, 0.6f));
			e.rotatingPropeller = blur;
		});

		// Four bare reference nodes at the root's origin, tilted 25° either way about x (up, down)
		// and about y (right, left).
		var up = At("RudderUp", 0, 0, 0);
		var down = At("RudderDown", 0, 0, 0);
		var right = At("RudderRight", 0, 0, 0);
		var left = At("RudderLeft", 0, 0, 0);
		up.localEulerAngles = new Vector3(-25, 0, 0);
		down.localEulerAngles = new Vector3(25, 0, 0);
		right.localEulerAngles = new Vector3(0, 25, 0);
		left.localEulerAngles = new Vector3(0, -25, 0);
		var centerCables = Make.Node("CenterCables", root.transform);
		var topAilerons = new GameObject[2];
		for (int side = 0; side < 2; side++)
		{
			float x = side == 0 ? 2.4f : -2.4f;
			var cables = Make.Node(side == 0 ? "Cables_R" : "Cables_L", root.transform);
			// Wings of one side run from y 0.9 down to -0.8 in even steps: with two per side at
			// 0.9 and -0.8, with three at 0.9, 0.05 and -0.8; the right side is at x 2.4 and the
			// left at -2.4.
			var wings = Enumerable.Range(0, a.WingsPerSide).Select(k => Make.Node((side == 0 ? "Wing_R" : "Wing_L") + k,
				root.transform, new Vector3(x, 0.9f - 1.7f * k / (a.WingsPerSide - 1), -0.8f))).ToArray();
			for (int k = 0; k < wings.Length; k++)
			{
				// Half the wing's x further out and 0.8 further back: the right top wing at (2.4,
				// 0.9, -0.8) puts its aileron at (3.6, 0.9, -1.6).
				var hinge = wings[k].transform.localPosition + new Vector3(x / 2, 0, -0.8f);
				var aileron = Make.Node("Aileron", root.transform, hinge);
				// k is 0 on the first pass, so the top aileron of this side is stored before any
				// lower one refers to it.
				if (k == 0) topAilerons[side] = aileron;
				// The lower ailerons follow the top one through their strut. Copy_Axis keeps its start
				// rotation as an offset, so it serves the player's plane alone, which starts level.
				else if (player) aileron.With<Copy_Axis>(c => c.CopyMyAxis = topAilerons[side].transform);
				wings[k].With<BoxCollider>(c => c.size = new Vector3(3.8f, 0.15f, 1.5f));
				// The top wing is paired with the one below it; every lower wing with the one
				// above.
				var other = wings[k == 0 ? 1 : k - 1];
				int index = k;
				wings[k].With<Wing>(w =>
				{
					w.Plane = root;
					w.OtherWing = other;
					w.Cables = cables;
					w.CenterCables = centerCables;
					w.MyRudder = aileron;
					w.TopWing = index == 0;
					w.RightWing = side == 0;
				});
			}
		}
		// Comes after the wing loop, which fills topAilerons: the top aileron on each side acts as
		// that side's rudder.
		root.With<PlaneRudders>(r =>
		{
			r.RearRudder = Make.Node("Elevator", root.transform, new Vector3(0, 0, -5));
			r.SideRudder = Make.Node("RudderFin", root.transform, new Vector3(0, 0.8f, -5));
			r.RightRudder = topAilerons[0];
			r.LeftRudder = topAilerons[1];
			r.Joystick = Make.Node("Joystick", root.transform, new Vector3(0, 0.3f, -1));
			r.rudderUp = up;
			r.rudderDown = down;
			r.rudderRight = right;
			r.rudderLeft = left;
		});
		// Below the body box, whose bottom is at y -0.6; the gear box spans y -1.7 to -1.1.
		var gear = Make.Node("Gear", root.transform, new Vector3(0, -1.4f, 0.8f));
		gear.With<BoxCollider>(c => c.size = new Vector3(1.8f, 0.6f, 0.6f));
		gear.With<Gear>(g => g.Plane = root);

		// Ahead of the plane's own colliders, so its bullets leave without touching it.
		var guns = Make.Node("Guns", root.transform, new Vector3(0, 0.3f, 5));
		guns.With<AudioSource>(s => s.playOnAwake = false);
		// The prefab is picked by quality; both kinds are built by Bullet.
		var gun = guns.With<Gun>(g =>
		{
			g.BulletPrefab = Bullet(low ? "FX_Bullet_LQ" : "FX_Bullet_HQ");
			g.FireRate = 20;
		});
		// Two handles mirrored 0.2 either side of the guns, the left one inverted, both driving
		// the same Gun.
		Make.Node("GunHandle_R", guns.transform, new Vector3(0.2f, 0, -0.3f)).With<GunHandle>(h => h.Gun = gun);
		Make.Node("GunHandle_L", guns.transform, new Vector3(-0.2f, 0, -0.3f)).With<GunHandle>(h =>
		{
			h.Gun = gun;
			h.invert = true;
		});
		Make.Node("Gunfire", guns.transform, new Vector3(0, 0, 0.3f)).With<Gunfire>(f => f.Gun = gun);

		// AI planes end here: no marker, controller, autofire, cockpit, camera or light manager of
		// their own.
		if (!player)
		{
			root.With<PlaneAI>(ai =>
			{
				ai.Guns = guns;
				ai.SeekRange = 1500;
				ai.AttackRange = 400;
			});
			root.With<ReferenceFrame>();
			return root;
		}
		// Ten units ahead of the plane, on its own TargetEnemy; Status finds it by the name
		// Marker.
		var marker = Make.Node("Marker", root.transform, new Vector3(0, 0, 10));
		marker.With<TargetEnemy>();
		root.With<PlaneController>(c =>
		{
			c.Threshold = 10;
			c.Marker = marker;
		});
		root.With<PlanePosition>();
		root.With<PlaneControlCam>();
		guns.With<GunAutofire>();
		var cockpit = At("Cockpit", 0, 0.9f, -1.3f);
		// The mask keeps the x and z parts of rotation and drops y.
		At("Steering", 0, -0.4f, 0.3f, cockpit).gameObject.With<Steering>(s => s.RotationMask = new Vector3(1, 0, 1));
		At("Throttle", -0.3f, -0.3f, 0.3f, cockpit).gameObject.With<Throttle>();
		At("Compass", 0.2f, -0.2f, 0.5f, cockpit).gameObject.With<Compass>();
		var gimbal = At("CompassGimbal", -0.2f, -0.2f, 0.5f, cockpit);
		gimbal.gameObject.With<CompassGimbal>(g =>
		{
			g.Ring = At("Ring", 0, 0, 0, gimbal);
			g.Case = At("Case", 0, 0, 0, gimbal);
			g.Face = At("Face", 0, 0, 0, gimbal);
		});
		// The camera rides in the cockpit: a scene object could not point at a plane made at run time.
		var rig = Make.Node("CameraRig", root.transform);
		// The rig copies the cockpit's position and rotation and the camera sits at the rig's
		// origin, so the view is the cockpit's.
		rig.With<Copy_Transform>(c =>
		{
			c.Position = true;
			c.Rotation = true;
			c.copyTransform = cockpit;
		});
		var camera = At("Main Camera", 0, 0, 0, rig.transform);
		camera.tag = "MainCamera";
		camera.gameObject.With<Camera>();
		// Same fog density and colour as the Character scene's light manager, but here a child of
		// the player's plane.
		At("LightManager", 0, 0, 0).gameObject.With<LightManagement>(l =>
		{
			l.MainCamera = camera;
			l.GlobalFogDensity = 10;
			l.GlobalFogColor = Menu.Environment[5];
		});
		return root;
	}

	static GameObject Effect(string name)
	{
		// At z 2 in the scene root, with RelativeSimSpace beside its particle system.
		var fx = Make.Node(name, null, new Vector3(0, 0, 2));
		fx.With<ParticleSystem>();
		fx.With<RelativeSimSpace>();
		return fx;
	}

	static GameObject Bullet(string name)
	{
		var bullet = Make.Node(name);
		bullet.layer = 9;
		bullet.With<Rigidbody>();
		// Stretched along the flight, the box covers the last step's path behind the bullet.
		bullet.With<BoxCollider>(c =>
		{
			// Centred 0.25 behind the pivot and 0.5 long, the box spans z -0.5 to 0, entirely
			// behind the bullet's tip; it starts disabled, as do both tracers.
			c.center = new Vector3(0, 0, -0.25f);
			c.size = new Vector3(0.05f, 0.05f, 0.5f);
			c.enabled = false;
		});
		bullet.With<Bullet>();
		for (int i = 0; i < 2; i++) Make.Node("Tracer", bullet.transform).With<LineRenderer>(r => r.enabled = false);
		return bullet;
	}

	static GameObject Ground(string name)
	{
		var ground = Make.Node(name);
		ground.layer = GroundLayer;
		ground.With<Ground>(g => g.Size = 1000);
		var material = Make.Material("Ground");
		material.SetTextureScale("_MainTex", new Vector2(50, 50));
		ground.With<MeshRenderer>(r => r.sharedMaterial = material);
		ground.With<BoxCollider>(c =>
		{
			// The top of the box is at y 0 and it spans 40000 units on each side; the material's
			// texture repeats 50 times each way.
			c.center = new Vector3(0, -5, 0);
			c.size = new Vector3(40000, 10, 40000);
		});
		return ground;
	}

	static GameObject Clouds(string name)
	{
		var clouds = Make.Node(name);
		// Twenty-four points, one every 15° round the y axis, at heights 1200 to 1400 and
		// distances growing 60 a point from 1500: point 7 is at 105°, height 1300, distance 1920.
		var points = Enumerable.Range(0, 24)
			.Select(i => Quaternion.Euler(0, i * 15, 0) * new Vector3(0, 1200 + 50 * (i % 5), 1500 + 60 * i)).ToArray();
		clouds.With<Cloud_ParticleSystem>(c =>
		{
			c.OffsetLimit = 1000;
			c.clusterPointsMesh = Make.Mesh(points);
			c.cloudClusterMesh = Make.Mesh(new Vector3(0, 0, 0), new Vector3(40, 10, 0),
				new Vector3(-30, 5, 20), new Vector3(10, 20, -30));
			c.BillboardMaterial = Make.Material("Cloud");
		});
		return clouds;
	}

	static GameObject UI(string name, Transform parent = null)
	{
		// The RectTransform is created with the object, so every UI node here has one.
		var g = new GameObject(name, typeof(RectTransform));
		g.transform.parent = parent;
		return g;
	}

	static GameObject InGameUI(string name)
	{
		var ui = UI(name);
		// Each unit is a child of the UI root carrying a UI_Scale, which Status reads back through
		// their x scale.
		UI_Scale Unit(string n) => UI(n, ui.transform).With<UI_Scale>();
		ui.With<InGameMenu>(m =>
		{
			m.ReadyUnit = Unit("Ready");
			m.PauseUnit = Unit("Pause");
			m.ExitUnit = Unit("Exit");
			m.NextWaveUnit = Unit("NextWave");
			m.InfoUnit = Unit("Info");
			// InfoUnit is assigned on the line above, so the info text can be its child.
			m.InfoText = UI("InfoText", m.InfoUnit.transform).With<Text>();
		});
		// Only the cardboard layout gets touch input.
		if (name == "InGameUI_Cardboard") ui.With<InputTouch>();
		return ui;
	}

	static GameObject Instruments(string name, float heightFactor, string heightUnit, float speedFactor,
		string speedUnit)
	{
		var ui = UI(name);
		var gauges = new[]
		{
			("RPM", 0, 1f, "RPM"), ("Height", 1, heightFactor, heightUnit), ("Speed", 2, speedFactor, speedUnit)
		};
		// Parameters 0, 1 and 2 select RPM, height and speed; RPM keeps factor 1 and its own name
		// as unit.
		foreach (var (gauge, kind, factor, unit) in gauges)
		{
			var g = UI(gauge, ui.transform);
			g.With<Text>();
			g.With<Instruments>(i =>
			{
				i.Parameters = kind;
				i.Factor = factor;
				i.Unit = unit;
			});
		}
		return ui;
	}

	static GameObject Controls(string name)
	{
		var ui = UI(name);
		// Mirrored layouts flip every x position.
		float side = name.EndsWith("mirrored") ? -1 : 1;
		var controls = new[]
		{
			("Stick", new[] { "Pitch", "Yaw" }), ("Roll", new[] { "Roll" }),
			("Fire", new string[0]), ("ThrottlePos", new string[0]), ("ThrottleNeg", new string[0])
		};
		foreach (var (button, axes) in controls)
		{
			var g = UI(button, ui.transform);
			// Controls that carry axes, the stick and roll, go to x -300, the buttons to 300;
			// TouchInputUI puts the stick at -300 and Fire at 300, its mirrored twin the reverse.
			// All buttons share one spot.
			g.transform.localPosition = new Vector3(side * (axes.Length > 0 ? -300 : 300), 0, 0);
			g.With<Image>();
			g.With<AxisFeedback>(f => f.Axes = axes);
		}
		// Only the two tilt layouts get the accelerometer readout.
		if (name.StartsWith("Tilt")) ui.With<DebugAccelometer>();
		return ui;
	}

	/// <summary>
	/// Maps an Euler angle from 0..360 to -180..180: 350 becomes -10, 180 stays 180.
	/// </summary>
	static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

	public static string Status()
	{
		var p = GameManager.Player1;
		// Empty until GameManager has a player plane.
		if (p == null) return "";
		var sim = p.GetComponent<PlaneSimulation>();
		var target = GameObject.Find("Marker")?.GetComponent<TargetEnemy>().Target;
		var menu = Object.FindObjectsOfType(typeof(InGameMenu)).Cast<InGameMenu>().FirstOrDefault();
		// Lists the in-game menu's units whose x scale is not zero.
		var units = menu == null ? "" : string.Join(",", menu.GetComponentsInChildren<UI_Scale>()
			.Where(u => u.transform.localScale.x != 0).Select(u => u.name));
		// The player is tagged Team_A too, so it is dropped from the wingmen.
		var wingmen = GameObject.FindGameObjectsWithTag("Team_A").Where(g => g != p).ToArray();
		var enemies = GameObject.FindGameObjectsWithTag("Team_B");
		// Each plane's painted colour: the player's, its wingmen's, then the enemies'.
		var paints = string.Join(" ", new[] { p }.Concat(wingmen).Concat(enemies)
			.Select(g => Make.Rgb(g.GetComponentsInChildren<Renderer>()[0].sharedMaterials[0].color)));
		// Body health, engine health and each wing's health, as "body/engine/w1,w2,..."; empty for
		// no object or one without a Body.
		string health(GameObject g) => g != null && g.GetComponentsInChildren<Body>().FirstOrDefault() is Body b
			? Make.Format($"{b.BodyHealth}/{b.EngineHealth}/")
				+ string.Join(",", g.GetComponentsInChildren<Wing>().Select(w => w.Health))
			: "";
		return Make.Format($"mode {Settings.Mode} height {p.transform.position.y:F0} speed {sim.Speed.z:F1} ")
			+ Make.Format($"RPM {sim.RPM:F0} throttle {sim.Throttle:F2} ignition {sim.Ignition} ")
			+ Make.Format($"steering {sim.SteeringInput} ")
			+ Make.Format($"bank {Signed(p.transform.eulerAngles.z):F0} pitch {-Signed(p.transform.eulerAngles.x):F0} ")
			+ Make.Format($"health {health(p)} target {target?.name} {target?.tag} targetHealth {health(target)} ")
			+ Make.Format($"enemies {enemies.Length} wingmen {wingmen.Length} ")
			+ Make.Format($"DeadEnemies {GameManager.DeadEnemies} DeadWingmen {GameManager.DeadWingmen} ")
			+ Make.Format($"Win {GameManager.Win} Lose {GameManager.Lose} Paused {GameManager.Paused} ")
			+ Make.Format($"info \"{menu?.InfoText.text}\" units {units} camera {Camera.main?.transform.forward} ")
			+ Make.Format($"world {GameObject.Find("World").transform.position} ")
			+ "paints " + paints;
	}
}
