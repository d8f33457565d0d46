/*
 * Drives the dogfight game through a scripted host: each test either starts the Game_Dogfight
 * scene directly or goes through the menu with FromMenu, then feeds command strings (axis, hold
 * and release, click, slide, gyro, touch, look, with "run N" to advance N frames) to host.Run and
 * checks the player's plane, its PlaneSimulation inputs, the cockpit, the camera and the UI that
 * the game builds. Sim is read anew on every access, so it always gives the simulation of whatever
 * Player returns at that moment. Menu choices such as mode, team sizes and paint are checked
 * against the objects they produce.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class DogfightTests
{
	static PlaneSimulation Sim => Player.GetComponent<PlaneSimulation>();

	/// <summary>
	/// Each row gives whether a gamepad is joined, whether the VR option is clicked, the mode
	/// expected, the in-game menu prefab, the name of its expected parent and the control UI
	/// expected, or null where none is checked. For example, pad true and vr false expect GamePad,
	/// with InGameUI_Gamepad placed under MainCanvas(Clone) and InstrumentsUI_british(Clone)
	/// present.
	/// </summary>
	[Theory]
	[InlineData(false, false, GameMode.TouchInput, "InGameUI_Touch", "MainCanvas(Clone)", "TouchInputUI(Clone)")]
	[InlineData(true, false, GameMode.GamePad, "InGameUI_Gamepad", "MainCanvas(Clone)", "InstrumentsUI_british(Clone)")]
	[InlineData(true, true, GameMode.GamePadVR, "InGameUI_VR", "Main Camera", null)]
	[InlineData(false, true, GameMode.Cardbord, "InGameUI_Cardboard", "Player_SopwithCamel_HQ(Clone)", null)]
	public void SetupMakesThePlanesTheWorldAndTheModesUI(bool pad, bool vr, GameMode mode, string menu, string menuParent,
		string controls)
	{
		var commands = new List<string> { "click Sopwith", "slide SopwithEnemyNumber 3", "slide SopwithWingmanNumber 2" };
		commands.Add("click SopwithEnemyB");
		// Inserted at the front so that the joystick command is run before any of the menu clicks.
		if (pad) commands.Insert(0, "joystick Pad");
		if (vr) commands.Add("click OptionsVR");
		FromMenu(commands.ToArray());

		Assert.Equal(mode, Settings.Mode);
		Assert.Equal(("Player_SopwithCamel_HQ(Clone)", "Team_A"), (Player.name, Player.tag));
		var enemies = Team("Team_B");
		Assert.Equal(new[] { "AI_AlbatrosD3_HQ(Clone)", "AI_FokkerDr1_HQ(Clone)", "AI_AlbatrosD3_HQ(Clone)" }, enemies.Select(e => e.name));
		// With the enemy slider at 3, the enemies stand at x 0, 40 and -40 in spawn order, and the
		// wingmen take x 40 and -40.
		Assert.Equal(new[] { 0, 40, -40 }, enemies.Select(e => Mathf.RoundToInt(e.transform.position.x)));
		var wingmen = Team("Team_A").Where(g => g != Player).ToArray();
		Assert.Equal(new[] { 40, -40 }, wingmen.Select(e => Mathf.RoundToInt(e.transform.position.x)));
		// Wingmen come from the AI Sopwith prefab and aim at Team_B, while each enemy aims at
		// Team_A.
		Assert.All(wingmen, w => Assert.Equal(("AI_SopwithCamel_HQ(Clone)", "Team_B"), (w.name, w.GetComponent<PlaneAI>().Target.tag)));
		Assert.All(enemies, e => Assert.Equal("Team_A", e.GetComponent<PlaneAI>().Target.tag));
		Assert.Contains(Find("Marker").GetComponent<TargetEnemy>().Target, enemies);
		Assert.NotNull(Find("Ground_HQ(Clone)"));
		Assert.Equal(Settings.Clouds, Find("Clouds_HQ(Clone)").GetComponent<Cloud_ParticleSystem>().Quantity);
		Assert.Equal(menuParent, Find(menu + "(Clone)").transform.parent.name);
		if (controls != null) Assert.NotNull(Find(controls));
		// Only the VR rows start paused; the Cardboard test below unpauses with a tap.
		Assert.Equal(vr, GameManager.Paused);
		Assert.Equal("", Log.ToString());
	}

	[Fact]
	public void TheGamepadFliesThePlaneWhileTheWorldMovesAgainstIt()
	{
		var host = Start("Game_Dogfight", "run 30");
		float height = Player.transform.position.y;
		var ground = Find("Ground_HQ(Clone)").GetComponent<Renderer>().material;
		var tree = Find("Tree(Clone)").transform.position;

		host.Run("axis Secondary Y 1", "run 30");
		Assert.True(Sim.SteeringInput.x < -0.9f);
		host.Run("axis Secondary Y 0", "run 60");
		// The plane's height grows, but its x and z stay within 2 of the origin while
		// PositionMemory.z passes 50, the ground texture scrolls to a negative offset and the tree
		// falls back by more than 50: the world moves past a plane that stays near the origin.
		Assert.True(Player.transform.position.y > height + 20);
		Assert.InRange(new Vector2(Player.transform.position.x, Player.transform.position.z).magnitude, 0, 2);
		Assert.True(PlanePosition.PositionMemory.z > 50);
		Assert.True(ground.GetTextureOffset("_MainTex").y < 0);
		Assert.True(Find("Tree(Clone)").transform.position.z < tree.z - 50);

		host.Run("axis Secondary X 1", "run 20", "axis Secondary X 0");
		Assert.True(Sim.SteeringInput.z < -0.5f);
		Assert.True(Player.transform.right.y < -0.05f);

		// Primary Y 1 lowers the throttle, and one frame of Button 3 turns the ignition off; the
		// asserted floor is 0.15 throttle, after which RPM drops by more than 50 within 60 frames.
		host.Run("axis Primary Y 1", "run 10", "hold Button 3", "run 1", "release Button 3");
		Assert.Equal((0.15f, 0), (Sim.Throttle, Sim.Ignition));
		float rpm = Sim.RPM;
		host.Run("run 60");
		Assert.True(Sim.RPM < rpm - 50);
	}

	[Fact]
	public void TouchControlsSteerThrottleSwitchTheEngineAndTheGyroTurnsTheFreeCamera()
	{
		var host = FromMenu("click Sopwith", "gyro 0 0.5 0");
		// With the gyro turned by 0.5 around y, holding Lock for 40 frames swings the camera at
		// least that far away from the plane's nose.
		host.Run("hold Lock", "run 40", "release Lock");
		Assert.True(Vector3.Dot(Camera.main.transform.forward, Player.transform.forward) < 0.8f);
		host.Run("axis Pitch -1", "run 30");
		Assert.True(Sim.SteeringInput.x < -0.9f);
		// The stick image is tinted (1, 0.4, 0.4) while it is being pushed.
		Assert.Equal(new Color(1, .4f, .4f), Find("Stick").GetComponent<Image>().color);
		host.Run("axis Pitch 0", "axis Yaw 1", "run 30");
		Assert.True(Sim.SteeringInput.y > 0.9f);
		host.Run("hold Roll", "run 30");
		// The Yaw axis is still at 1 here, yet holding Roll gives roll near -1 and yaw near 0, so
		// the Roll button takes that axis over for roll.
		Assert.True(Sim.SteeringInput.z < -0.9f && Mathf.Abs(Sim.SteeringInput.y) < 0.1f);
		host.Run("hold ThrottleNeg", "hold Ignition", "run 40");
		Assert.Equal((0.15f, 0), (Sim.Throttle, Sim.Ignition));
		// The ignition changes once per press rather than every frame it is held: 40 frames of
		// holding turn it off, and a fresh press after a release turns it on again.
		host.Run("release ThrottleNeg", "hold ThrottlePos", "release Ignition", "run 2", "hold Ignition", "run 1");
		Assert.True(Sim.Throttle > 0.15f && Sim.Ignition == 1);
	}

	[Fact]
	public void TiltSteersByAllThreeAxesOnTheMirroredControls()
	{
		var host = FromMenu("click Sopwith", "click Tilt2Steer", "click MirrorUI");
		Assert.NotNull(Find("TiltInputUImirrored(Clone)"));
		host.Run("axis Roll 1", "axis Yaw -1", "run 30");
		// On the mirrored tilt controls each axis keeps its sign: Roll 1 gives roll above 0.9 and
		// Yaw -1 gives yaw below -0.9.
		Assert.True(Sim.SteeringInput.z > 0.9f && Sim.SteeringInput.y < -0.9f);
	}

	[Fact]
	public void CardboardStartsAtATapAndSteersTowardTheHeadOnlyWithAFingerOnTheScreen()
	{
		var host = FromMenu("click Sopwith", "click OptionsVR");
		Assert.True(GameManager.Paused);
		// One frame of touch starts the game, and with no finger on the screen a 30-degree head
		// pitch leaves steering at zero.
		host.Run("touch 1", "run 1", "touch 0", "look -30 0 0", "run 30");
		Assert.False(GameManager.Paused);
		Assert.Equal(Vector3.zero, Sim.SteeringInput);
		host.Run("touch 1", "run 30");
		Assert.True(Sim.SteeringInput.x < -0.9f);
		host.Run("look 0 40 0", "run 30");
		// Steering follows the current head direction: turning the head to yaw 40 gives yaw above
		// 0.9 and drops the earlier pitch to near zero.
		Assert.True(Sim.SteeringInput.y > 0.9f && Mathf.Abs(Sim.SteeringInput.x) < 0.1f);
	}

	[Fact]
	public void TheCockpitFollowsThePlaneAndTheCameraFocusesZoomsAndLooksFree()
	{
		var host = Start("Game_Dogfight", "axis Secondary Y 1", "run 20");
		// The stick turns 20 degrees per unit of pitch input, and a negative input wraps past 360:
		// an input of -1 gives 340.
		Assert.Equal(360 + 20 * Sim.SteeringInput.x, Find("Steering").transform.localEulerAngles.x, 1);
		Assert.Equal(45, Find("Throttle").transform.localEulerAngles.x, 0);
		var elevator = Find("Elevator").transform.forward;
		Assert.True(Vector3.Dot(elevator, Find("RudderDown").transform.forward)
			> Vector3.Dot(elevator, Find("RudderUp").transform.forward) + 0.1f);
		Assert.Equal(Mathf.Round(Sim.RPM) + "\nRPM", Find("RPM").GetComponent<Text>().text);
		// The cockpit text converts units: height is metres times 3.28 in feet and speed is metres
		// per second times 2.237 in mph, each rounded and followed by a newline and the unit.
		Assert.Equal(Mathf.Round(Player.transform.position.y * 3.28f) + "\nft", Find("Height").GetComponent<Text>().text);
		Assert.Equal(Mathf.Round(Sim.Speed.z * 2.237f) + "\nmph", Find("Speed").GetComponent<Text>().text);

		host.Run("axis Secondary Y 0", "axis Secondary X 1", "run 15", "axis Secondary X 0", "run 40");
		// After a roll the compass stays upright (up.y above 0.98), and the Face object stays at
		// least 0.2 more upright than the plane.
		Assert.True(Player.transform.up.y < 0.8f && Find("Compass").transform.up.y > 0.98f);
		Assert.True(Find("Face").transform.up.y > Player.transform.up.y + 0.2f);

		var camera = Camera.main;
		// Holding buttons 5 and 6 narrows the view to 40 degrees and turns the camera toward the
		// marker; Button 7 sets Lock, and releasing everything returns the view to 90 degrees
		// along the plane's nose.
		host.Run("hold Button 5", "hold Button 6", "run 60");
		Assert.Equal(40, camera.fieldOfView, 0);
		Assert.True(Vector3.Dot(camera.transform.forward, Find("Marker").transform.forward) > 0.95f);
		host.Run("release Button 6", "hold Button 7", "run 30");
		Assert.True(camera.GetComponentInParent<PlaneControlCam>().Lock);
		host.Run("release Button 5", "release Button 7", "run 60");
		Assert.Equal(90, camera.fieldOfView, 0);
		Assert.True(Vector3.Dot(camera.transform.forward, Player.transform.forward) > 0.95f);
	}

	[Fact]
	public void ThePlayerFliesTheChosenPaintAndEachAIPlaneItsOwnTeamPaint()
	{
		var host = FromMenu("click Sopwith", "click SColor3", "slide SopwithWingmanNumber 1");

		var materials = Player.GetComponentsInChildren<PlaneMaterials>()[0].GetComponent<Renderer>().materials;
		// The player's first material is the renderer's own copy of Fabric_Alt, hence the "
		// (Instance)" suffix. It takes the paint pair 4 and 5, and the two materials carry _NS
		// values of 1 and -1.
		Assert.Equal(("Fabric_Alt (Instance)", Settings.Paints[4], Settings.Paints[5]),
			(materials[0].name, materials[0].color, materials[1].color));
		Assert.Equal((1, -1), (materials[0].GetInt("_NS"), materials[1].GetInt("_NS")));
		Color Paint(GameObject g) => g.GetComponentsInChildren<Renderer>()[0].materials[0].color;
		// Allied paints are the even entries 0 to 8 and enemy paints the even entries 10 to 18.
		var allied = Enumerable.Range(0, 5).Select(i => Settings.Paints[2 * i]).ToArray();
		Assert.Contains(Paint(Team("Team_A").Single(g => g != Player)), allied);
		Assert.Contains(Paint(Team("Team_B")[0]), Enumerable.Range(5, 5).Select(i => Settings.Paints[2 * i]));

		// AI paints are drawn at random: two more wingmen of one prefab, made as GameSetup makes them,
		// take the alternate-material paints 4 and 6 the way a player's plane takes its paint.
		var painted = new[] { 4, 6 }.Select(paint =>
		{
			// The paint must be set before CreateObject, and Player is then marked so that the
			// plane is painted the way a player's plane is; the single frame lets that paint take
			// effect. For example, paint 4 puts a wingman at x 80 and paint 6 puts one at x 120.
			Settings.PlayerPaint = paint;
			var wingman = GameSetup.CreateObject(2, new Vector3(paint * 20, 2000, 0), Quaternion.identity);
			wingman.tag = "Team_A";
			wingman.GetComponent<PlaneAI>().SetTarget();
			wingman.GetComponent<PlanePaint>().Player = true;
			host.Run("run 1");
			return wingman;
		}).ToArray();
		Assert.Equal(new[] { Settings.Paints[4], Settings.Paints[6] }, painted.Select(Paint));
	}

	[Fact]
	public void EngineSoundFollowsTheRevolutions()
	{
		var host = Start("Game_Dogfight", "run 10");
		var loops = Player.GetComponent<PlaneAudio>().Front;
		// At start only loop 3 is heard, at a pitch above 1; after 200 frames with the ignition
		// off the RPM falls to between 200 and 500, loops 1 and 2 fade in, loop 3 goes silent and
		// its pitch settles at 0.8.
		Assert.Equal((0f, 0f, 1f), (loops[1].volume, loops[2].volume, loops[3].volume));
		Assert.True(loops[3].pitch > 1);

		host.Run("hold Button 3", "run 200");
		Assert.InRange(Sim.RPM, 200, 500);
		Assert.True(loops[1].volume > 0 && loops[2].volume > 0 && loops[3].volume == 0);
		Assert.Equal(0.8f, loops[3].pitch, 2);
	}
}
