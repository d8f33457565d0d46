// The main menu scene (Game_Menu), built as its scene file would set it up.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu scene in code and holds the paint and environment colour tables that the
/// dogfight's Test_Menu also uses.
/// </summary>
public static class Menu
{
	/// <summary>Two teams of five paints, each paint two colours (PaintIndex offsets 0 and 1): allied
	/// 0-9, central 10-19.</summary>
	public static readonly Color[] Paints = new float[,]
	{
		{ .55f, .5f, .3f }, { .8f, .75f, .6f }, { .4f, .45f, .3f }, { .85f, .85f, .8f }, { .6f, .6f, .6f },
		{ .7f, .1f, .1f }, { .3f, .35f, .25f }, { .9f, .9f, .9f }, { .5f, .4f, .25f }, { .2f, .3f, .6f },
		{ .7f, .1f, .1f }, { .9f, .9f, .9f }, { .4f, .5f, .3f }, { .2f, .2f, .2f }, { .3f, .4f, .7f },
		{ .9f, .8f, .2f }, { .5f, .3f, .5f }, { .1f, .1f, .1f }, { .25f, .35f, .2f }, { .8f, .5f, .2f }
	}.Rows();

	/// <summary>Day and dusk pairs: sun, ambient sky, ambient ground, fog and ground.</summary>
	public static readonly Color[] Environment = new float[,]
	{
		{ 1f, .6f, .3f }, { .5f, .6f, .8f }, { .3f, .25f, .4f }, { .4f, .4f, .35f }, { .2f, .15f, .2f },
		{ .7f, .8f, .9f }, { .6f, .4f, .4f }, { .5f, .6f, .9f }, { .8f, .4f, .3f }
	}.Rows();

	/// <summary>
	/// Turns an N×3 table of red, green and blue into N colours: 20 paints and 9 environment
	/// colours.
	/// </summary>
	static Color[] Rows(this float[,] rgb) =>
		Enumerable.Range(0, rgb.GetLength(0)).Select(i => new Color(rgb[i, 0], rgb[i, 1], rgb[i, 2])).ToArray();

	public static void Register() => Engine.RegisterScene("Game_Menu", Build);

	static void Build()
	{
		var camera = Make.Node("Main Camera");
		camera.tag = "MainCamera";
		camera.With<Camera>();
		var settings = Make.Node("Settings").With<Settings>();
		var menu = Make.Node("MenuManager").With<MenuManager>();
		menu.PaintColors = Paints;
		menu.EnvironmentColors = Environment;
		menu.Master = new AudioMixer { name = "Master" };
		// Every public Slider or Toggle field of MenuManager gets a node named after the field,
		// carrying that control; this must come first, as Range and Wire below dereference those
		// fields.
		var controls = typeof(MenuManager).GetFields()
			.Where(f => f.FieldType == typeof(Slider) || f.FieldType == typeof(Toggle));
		foreach (var f in controls)
			f.SetValue(menu, Make.Node(f.Name).AddComponent(f.FieldType));
		// Counts are whole, with at least one enemy; heights and distances count hundreds of metres,
		// the day time tenths of the way to dusk; the volumes are percentages.
		Range(1, 50, menu.SopwithPlayerHeight, menu.FokkerPlayerHeight);
		Range(1, 50, menu.SopwithEnemyHeight, menu.FokkerEnemyHeight);
		Range(0, 5, menu.SopwithWingmanNumber, menu.FokkerWingmanNumber);
		Range(1, 5, menu.SopwithEnemyNumber, menu.FokkerEnemyNumber);
		Range(1, 10, menu.SopwithEnemyDistance, menu.FokkerEnemyDistance);
		Range(0, 10, menu.DayTime, menu.AI);
		Range(0, 24, menu.Clouds);
		// Only the maximum is set; the minimum stays the slider's own and whole numbers stay off.
		foreach (var volume in new[] { menu.SFX, menu.Music }) volume.maxValue = 100;

		// Choosing a plane loads its settings and opens its page, which holds Start.
		var page = Make.Node("PlanePage");
		Make.Node("Start", page.transform).Wire(settings.StartGame);
		// Start is a child of the page, so it stays hidden until a plane is chosen.
		page.SetActive(false);
		Make.Node("Sopwith").Wire(() =>
		{
			menu.SopwithLoadSettings();
			page.SetActive(true);
		});
		Make.Node("Fokker").Wire(() =>
		{
			menu.FokkerLoadSettings();
			page.SetActive(true);
		});
		var paints = new[]
		{
			menu.SColor1, menu.SColor2, menu.SColor3, menu.SColor4, menu.SColor5,
			menu.FColor1, menu.FColor2, menu.FColor3, menu.FColor4, menu.FColor5
		};
		for (int i = 0; i < paints.Length; i++)
		{
			// Each button picks the first colour of its pair: SColor3 (i 2) sets paint 4, FColor1
			// (i 5) paint 10, matching the allied 0-9 and central 10-19 split. paint is declared
			// in the loop so each lambda keeps its own value; capturing i would give every button
			// 20.
			int paint = 2 * i;
			paints[i].gameObject.Wire(() => menu.SetPaint(paint));
		}
		menu.SopwithWingmanA.gameObject.Wire(menu.SetAlliedWingmanPlaneA);
		menu.SopwithWingmanB.gameObject.Wire(menu.SetAlliedWingmanPlaneB);
		menu.SopwithEnemyA.gameObject.Wire(menu.SetAlliedEnemyPlaneA);
		menu.SopwithEnemyB.gameObject.Wire(menu.SetAlliedEnemyPlaneB);
		menu.FokkerWingmanA.gameObject.Wire(menu.SetCentralWingmanPlaneA);
		menu.FokkerWingmanB.gameObject.Wire(menu.SetCentralWingmanPlaneB);
		menu.FokkerEnemyA.gameObject.Wire(menu.SetCentralEnemyPlaneA);
		menu.FokkerEnemyB.gameObject.Wire(menu.SetCentralEnemyPlaneB);
		// Host.Click flips a toggle before calling what is wired to it, so these lambdas read the
		// new isOn.
		menu.OptionsVR.gameObject.Wire(() => menu.SetVR(menu.OptionsVR.isOn));
		menu.MirrorUI.gameObject.Wire(menu.SetMirrorUI);
		menu.InvertPitch.gameObject.Wire(menu.SetInvertPitch);
		menu.Tilt2Steer.gameObject.Wire(() => menu.SetTilt2Steer(menu.Tilt2Steer.isOn));
		menu.OptionsLowDetails.gameObject.Wire(() => menu.SetGraphics(menu.OptionsLowDetails.isOn ? 1 : 0));
		Make.Node("Quit").Wire(settings.EndGame);

		var padName = Make.Node("GamepadName").With<Text>();
		// The gamepad's name goes to the Text node above.
		var detect = Make.Node("Gamepad").With<Detect_Gamepad>(d => d.Name = padName.gameObject);
		Make.Node("GamepadControls").With<GamepadDependent>(d => d.ActiveOnGamepad = true);
		Make.Node("TouchControls").With<GamepadDependent>(d => d.ActiveOnGamepad = false);
		var tiltHint = Make.Node("TiltHint");
		// The tilt toggle drives the tilt hint's visibility, the mirror toggle below the controls
		// preview's scale.
		menu.Tilt2Steer.gameObject.With<ToggleActive>(t =>
		{
			t.ToggleSelection = menu.Tilt2Steer;
			t.Target = tiltHint;
		});
		var preview = Make.Node("ControlsPreview").transform;
		menu.MirrorUI.gameObject.With<ToggleScale>(t =>
		{
			t.ToggleMirror = menu.MirrorUI;
			t.Targets = new[] { preview };
		});

		var plane = Make.Node("DisplayPlane");
		plane.With<MeshRenderer>(r => r.sharedMaterial = Make.Material("Sopwith"));
		// Having a collider and neither a Clickable nor a Toggle, a click reaches its scripts as
		// OnMouseUp through Host.Click.
		plane.With<BoxCollider>(c => c.size = new Vector3(8, 2, 6));
		plane.With<Turntable>();
		var skins = Enumerable.Range(0, 8).Select(i => new Texture { name = "Skin" + i }).ToArray();
		plane.With<SwitchTexture>(s => s.myTextures = skins);
		// Pressing g runs the gamepad check.
		Make.Node("MethodTester").With<MethodTester>(m =>
		{
			m.TriggerKey = "g";
			m.TestMethods = new UnityEngine.Events.UnityEvent();
			m.TestMethods.AddListener(detect.Check4Gamepad);
		});
	}

	/// <summary>
	/// Every slider given gets the same whole-number range.
	/// </summary>
	static void Range(float min, float max, params Slider[] sliders)
	{
		foreach (var slider in sliders)
		{
			slider.minValue = min;
			slider.maxValue = max;
			slider.wholeNumbers = true;
		}
	}

	public static string Status()
	{
		var mixer = GameObject.Find("MenuManager").GetComponent<MenuManager>().Master;
		// The values of GetFloat's success flags are not checked; the out values are printed as
		// they come.
		mixer.GetFloat("SFXVol", out float sfx);
		mixer.GetFloat("MusicVol", out float music);
		return Make.Format($"plane {Settings.PlayerPlane} paint {Settings.PlayerPaint} height {Settings.PlayerHeight} ")
			+ Make.Format($"wingmen {Settings.WingmanNumber} ({Settings.WingmanPlaneA}/{Settings.WingmanPlaneB}) ")
			+ Make.Format($"enemies {Settings.EnemyNumber} ({Settings.EnemyPlaneA}/{Settings.EnemyPlaneB}) ")
			+ Make.Format($"enemyHeight {Settings.EnemyHeight} enemyDistance {Settings.EnemyDistance} ")
			+ Make.Format($"VR {Settings.SetVR} gamepad {Settings.GamePad} mirror {Settings.MirrorUI} ")
			+ Make.Format($"invertPitch {Settings.InvertPitch} tilt {Settings.Tilt2Steer} ")
			+ Make.Format($"graphics {Settings.Graphics} ")
			+ Make.Format($"daytime {Settings.DayTime} clouds {Settings.Clouds} AI {Settings.AI} SFX {Settings.SFX} ")
			+ Make.Format($"music {Settings.Music} mode {Settings.Mode} SFXVol {sfx} MusicVol {music}");
	}
}
