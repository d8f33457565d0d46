/*
 * Exercises combat through the same scripted host: guns and pooled bullets, damage and explosions,
 * scoring and waves, breakable wings and gear, AI targeting and steering, the target marker,
 * pausing and losing. Fight starts a gamepad game from the menu in the Sopwith with extra menu
 * commands, and EnemyAhead puts the first Team_B plane at a known place relative to the player so
 * that hits do not depend on frame timing. RunUntil polls a condition in chunks of ten frames.
 * Units lists the UI_Scale panels currently shown, so a string such as "Exit,NextWave,Info"
 * records which menu parts are open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class FightTests
{
	/// <summary>
	/// A bullet counts as flying only while it has no parent, so bullets still held under the gun
	/// are left out.
	/// </summary>
	static GameObject[] Flying(GameObject plane) =>
		plane.GetComponentsInChildren<Gun>()[0].Bullets.Where(b => b.transform.parent == null).ToArray();
	/// <summary>
	/// A panel counts as shown when its x scale is above zero; hidden panels are scaled to zero.
	/// </summary>
	static string Units => string.Join(",", Object.FindObjectsOfType(typeof(UI_Scale)).Cast<UI_Scale>()
		.Where(u => u.transform.localScale.x > 0).Select(u => u.name));
	/// <summary>
	/// Single throws unless there is exactly one InGameMenu.
	/// </summary>
	static string Info => Object.FindObjectsOfType(typeof(InGameMenu)).Cast<InGameMenu>().Single().InfoText.text;

	/// <summary>A gamepad game in the Sopwith, with these settings.</summary>
	static Host Fight(params string[] settings) =>
		FromMenu(new[] { "joystick Pad", "click Sopwith" }.Concat(settings).ToArray());

	// The first enemy flies ahead of the player the same way, gun to tail, with its pilot out. A
	// head-on pass of input alone downs an enemy only at exact timings (the README's touch sample),
	// which the frame phase that earlier tests leave shifts.
	static GameObject EnemyAhead(float distance)
	{
		var enemy = Team("Team_B")[0];
		// The AI is switched off so the enemy cannot turn away; copying the player's rotation and
		// velocity keeps it 0.3 above the player and the given distance ahead while both fly.
		enemy.GetComponent<PlaneAI>().enabled = false;
		enemy.transform.rotation = Player.transform.rotation;
		enemy.transform.position = Player.transform.position + new Vector3(0, 0.3f, distance);
		enemy.GetComponent<Rigidbody>().velocity = Player.GetComponent<Rigidbody>().velocity;
		return enemy;
	}

	static void RunUntil(Host host, System.Func<bool> done, System.Action between = null)
	{
		// Checks at most 60 times, which is 600 frames in all; the between action runs before each
		// chunk, for example to put the enemy back ahead of the player, and the final assertion
		// fails if the condition never held.
		for (int i = 0; i < 60 && !done(); i++)
		{
			between?.Invoke();
			host.Run("run 10");
		}
		Assert.True(done());
	}

	/// <summary>
	/// One frame held and one frame after release, so a toggling button sees exactly one press.
	/// </summary>
	static void Press(Host host, string button) => host.Run("hold " + button, "run 1", "release " + button, "run 1");

	[Fact]
	public void GunsFirePooledBulletsThatFlyStretchAndComeBack()
	{
		var host = Start("Game_Dogfight", "hold Button 8", "run 30");
		var flying = Flying(Player);
		Assert.InRange(flying.Length, 4, 6);
		// In flight each bullet is stretched past 10 along z and has its collider switched on;
		// once back in the pool, its collider is off.
		Assert.All(flying, b => Assert.True(b.transform.localScale.z > 10 && b.GetComponent<BoxCollider>().enabled));
		var gun = Player.GetComponentsInChildren<Gun>()[0];
		RunUntil(host, () => gun.Reloading);
		// While reloading, the gunfire flash is showing and the right handle is turned past 200
		// degrees; both go back to 0 once firing stops.
		Assert.True(Find("Gunfire").transform.localScale.x > 0 && Find("GunHandle_R").transform.localEulerAngles.x > 200);

		host.Run("release Button 8", "run 180");
		Assert.Empty(Flying(Player));
		Assert.All(gun.Bullets, b => Assert.False(b.GetComponent<BoxCollider>().enabled));
		Assert.Equal((0f, 0f), (Find("Gunfire").transform.localScale.x, Find("GunHandle_R").transform.localEulerAngles.x));
	}

	// The enemy comes head-on from 500 m ahead: within the autofire's 400 m in about a second.
	[Theory]
	[InlineData("run 1", "hold Fire")]
	[InlineData("click OptionsVR", "hold x")]
	public void TheTouchFireButtonOrTheCardboardAutofireShoots(string option, string fire)
	{
		// Row one holds the touch Fire button; row two turns on Cardboard, where the "hold x" is
		// not a fire control, so any shots come from the autofire alone. One frame after the start
		// nothing is flying yet.
		var host = FromMenu("click Sopwith", option);
		host.Run(fire, "run 1");
		Assert.Empty(Flying(Player));
		host.Run("run 60");
		Assert.NotEmpty(Flying(Player));
	}

	[Fact]
	public void BulletHitsCostHealthUntilTheBodyExplodesEachDownedEnemyScoresAndTheLastWinsTheWave()
	{
		var host = Fight("slide SopwithEnemyNumber 2");
		var enemy = EnemyAhead(60);
		var body = enemy.GetComponentsInChildren<Body>()[0];
		host.Run("hold Button 8");
		// First checks for partial damage: a hit plays one of sound library entries 10 to 14 as a
		// one-shot source.
		RunUntil(host, () => body.BodyHealth < 5);
		var sounds = Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>();
		var hits = Audio.SoundLibrary.Skip(10).Take(5);
		Assert.Contains(sounds, s => s.name == "One shot audio" && hits.Contains(s.clip));
		RunUntil(host, () => enemy.tag == "Trash", () => EnemyAhead(60));

		// After the first of two kills the count is 1, the info reads "1 OF 2 ENEMIES" and only
		// the Info panel is shown; the downed plane plays all of its particle systems, takes clip
		// 22, loses its ignition, and the marker moves on to the one enemy left.
		Assert.Equal((1, "1 OF 2 ENEMIES", "Info"), (GameManager.DeadEnemies, Info, Units));
		Assert.True(body.BodyHealth <= 0);
		Assert.True(enemy.GetComponentsInChildren<ParticleSystem>().All(p => p.isPlaying));
		Assert.Equal(Audio.SoundLibrary[22], enemy.GetComponent<PlaneAudio>().Front[0].clip);
		Assert.Equal(0, enemy.GetComponent<PlaneSimulation>().Ignition);
		Assert.Equal(Team("Team_B").Single(), Find("Marker").GetComponent<TargetEnemy>().Target);
		host.Run("release Button 8", "run 200");
		Assert.Equal("", Units);
		Assert.False(GameManager.Win);

		host.Run("hold Button 8");
		RunUntil(host, () => GameManager.Win, () => EnemyAhead(60));
		Assert.Equal((2, true, "ALL ENEMIES", "Exit,NextWave,Info"),
			(GameManager.DeadEnemies, GameManager.Paused, Info, Units));
		// When the last enemy is down the game pauses, shows Exit, NextWave and Info, and points
		// the marker at an object named Dummy.
		Assert.Equal("Dummy", Find("Marker").GetComponent<TargetEnemy>().Target.name);
		host.Run("release Button 8");
		Press(host, "Button 1");
		// Button 1 on the win screen starts the next wave; the old enemy then compares equal to
		// null because it has been destroyed, and the two new enemies aim at the player.
		Assert.True(enemy == null && !GameManager.Win && !GameManager.Paused);
		var next = Team("Team_B");
		Assert.Equal(2, next.Length);
		Assert.Contains(Find("Marker").GetComponent<TargetEnemy>().Target, next);
		Assert.All(next, e => Assert.Equal(Player, e.GetComponent<PlaneAI>().Target));
		Assert.Equal("", Units);
	}

	[Fact]
	public void AWingOrTheGearAtZeroBreaksOffLandsOnTheGroundAndThePlaneLosesItsArea()
	{
		var host = Fight("slide SopwithPlayerHeight 1");
		var sim = Player.GetComponent<PlaneSimulation>();
		float area = sim.WingArea, mass = Player.GetComponent<Rigidbody>().mass;
		// Set directly: a crash breaks parts only as the game is lost and stops, and hits that break
		// one in the air take longer than a short run of input.
		Find("Wing_R0").GetComponent<Wing>().Health = 0;
		Find("Gear").GetComponent<Gear>().Health = 0;
		host.Run("run 1");

		var parts = new[] { Find("Wing_R0"), Find("Gear") };
		foreach (var part in parts)
		{
			// A broken part is tagged Trash, moved to layer 8, detached from the plane, and given
			// its own Rigidbody and ReferenceFrame.
			Assert.Equal(("Trash", 8), (part.tag, part.layer));
			Assert.Null(part.transform.parent);
			Assert.NotNull(part.GetComponent<Rigidbody>());
			Assert.NotNull(part.GetComponent<ReferenceFrame>());
		}
		// Each of the two wings taken off costs a quarter of the area: area times 3/4 after
		// Wing_R0 and half once Wing_L0 also goes.
		Assert.Equal(area * 3 / 4, sim.WingArea, 3);
		// Only WingWeight comes off the mass, so the broken gear leaves the mass unchanged here.
		Assert.Equal(mass - sim.WingWeight, Player.GetComponent<Rigidbody>().mass, 3);
		// The right cables are moved under the broken wing, so they fall with it.
		Assert.Equal(Find("Wing_R0").transform, Find("Cables_R").transform.parent);
		// The wing leaves at more than 40, keeping the plane's speed.
		Assert.True(Find("Wing_R0").GetComponent<Rigidbody>().velocity.magnitude > 40);

		host.Run("run 420");
		Assert.False(GameManager.Lose);
		// After 420 frames both parts rest between 0 and 3 above the ground, and losing parts has
		// not lost the game.
		Assert.All(parts, p => Assert.InRange(p.transform.position.y, 0, 3));
		Find("Wing_L0").GetComponent<Wing>().Health = 0;
		host.Run("run 1");
		Assert.Equal(area / 2, sim.WingArea, 3);
	}

	[Fact]
	public void AIPilotsTakeTheNearestOpponentClimbAimAndFire()
	{
		// Enemies start lower than the player (height 2 against 3) and must climb more than 10
		// within 120 frames; each side targets the nearest opponent.
		var host = Fight("slide SopwithWingmanNumber 1", "slide SopwithPlayerHeight 3", "slide SopwithEnemyHeight 2");
		var enemy = Team("Team_B")[0];
		var ai = enemy.GetComponent<PlaneAI>();
		Assert.Equal(Player, ai.Target);
		Assert.Equal(enemy, Team("Team_A").Single(g => g != Player).GetComponent<PlaneAI>().Target);

		float low = enemy.transform.position.y;
		host.Run("run 120");
		Assert.True(enemy.transform.position.y > low + 10);

		RunUntil(host, () => Flying(enemy).Length > 0);
		// The AI fires only once the target is inside AttackRange and lies almost straight ahead
		// (dot above 0.9).
		Assert.True(Vector3.Distance(enemy.transform.position, ai.Target.transform.position) < ai.AttackRange);
		Assert.True(Vector3.Dot(enemy.transform.forward, (ai.Target.transform.position - enemy.transform.position).normalized) > 0.9f);
	}

	[Fact]
	public void AnAIPilotTurnsToItsTargetBehindBankingUpToItsLimitAndOnLosingTrackSearchesOnce()
	{
		var host = Fight();
		var enemy = EnemyAhead(30);
		enemy.transform.position += new Vector3(10, 0, 0);
		var ai = enemy.GetComponent<PlaneAI>();
		var sim = enemy.GetComponent<PlaneSimulation>();
		ai.enabled = true;
		// Runs frame by frame until the bank angle lies between 70 and 180 degrees, for at most
		// 120 frames.
		for (int i = 0; i < 120 && enemy.transform.eulerAngles.z is < 70 or > 180; i++) host.Run("run 1");
		float roll = sim.SteeringInput.z;
		host.Run("run 2");
		// Two frames later the roll input has fallen, so at its bank limit the AI eases off the
		// roll.
		Assert.True(sim.SteeringInput.z < roll);
		RunUntil(host, () => ai.loseTarget);
		RunUntil(host, () => !ai.loseTarget);
		// The AI loses track once and then finds it again, ending with a track score between 1 and
		// 999.
		Assert.InRange(ai.TrackScore, 1, 999);
	}

	[Fact]
	public void TheMarkerLocksTheNearestEnemyAndZapsThroughThem()
	{
		var host = Fight("slide SopwithEnemyNumber 3");
		var marker = Find("Marker");
		var enemies = Team("Team_B");
		GameObject Target() => marker.GetComponent<TargetEnemy>().Target;
		Assert.Equal(enemies[0], Target());
		Assert.True(Vector3.Dot(marker.transform.forward, (enemies[0].transform.position - marker.transform.position).normalized) > 0.999f);

		host.Run("hold Button 2", "run 1", "release Button 2", "run 1");
		Assert.Equal(enemies[1], Target());
		// From enemies[1], two presses of Button 4 end on enemies[2].
		host.Run("hold Button 4", "run 1", "release Button 4", "run 1", "hold Button 4", "run 1", "release Button 4", "run 1");
		Assert.Equal(enemies[2], Target());
	}

	[Fact]
	public void PauseTogglesMutesThePlanesAndWhilePausedIgnitionGoesToTheMenuAndZapRestarts()
	{
		var host = Fight();
		var mixer = (UnityEngine.Audio.AudioMixer)Resources.Load("Audiomixer/Game_Master");
		Press(host, "Button 1");
		// Pausing stops time, shows Pause and Exit, and turns the planes' mixer level down to -80;
		// unpausing restores time scale 1, level 0 and full engine volume.
		Assert.Equal((true, 0f, "Pause,Exit"), (GameManager.Paused, Time.timeScale, Units));
		Assert.True(mixer.GetFloat("PlanesVol", out float level) && level == -80);
		Press(host, "Button 1");
		Assert.Equal((false, 1f, ""), (GameManager.Paused, Time.timeScale, Units));
		Assert.True(mixer.GetFloat("PlanesVol", out level) && level == 0);
		Assert.Equal(1, Player.GetComponent<PlaneAudio>().Front[0].volume);

		var player = Player;
		Press(host, "Button 1");
		// While paused, Button 2 reloads Game_Dogfight: the old player object is gone, a new one
		// exists, and the game is not paused. Button 3 goes to Game_Menu.
		Press(host, "Button 2");
		Assert.Equal("Game_Dogfight", SceneManager.GetActiveScene().name);
		Assert.True(player == null && Player != null && !GameManager.Paused);
		Press(host, "Button 1");
		Press(host, "Button 3");
		Assert.Equal("Game_Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CrashingLosesTheDownedPlaneStopsFlyingTheEnemyTakesTheNextOpponentAndIgnitionGoesToTheMenu()
	{
		var host = Fight("slide SopwithWingmanNumber 1", "slide SopwithPlayerHeight 3");
		var ai = Team("Team_B")[0].GetComponent<PlaneAI>();
		var wingman = Team("Team_A").Single(g => g != Player);
		Assert.Equal(Player, ai.Target);
		// Pushing Secondary Y to -1 for 60 frames dives the plane, which is high at setting 3,
		// into the ground.
		host.Run("axis Secondary Y -1", "run 60", "axis Secondary Y 0");
		RunUntil(host, () => GameManager.Lose);
		// A crash marks the player as Trash, disables its controller and cuts its ignition; the
		// game pauses with the info "YOU" and shows Exit and Info, while the enemy switches to the
		// wingman.
		Assert.Equal(("Trash", false, 0), (Player.tag, Player.GetComponent<PlaneController>().enabled,
			Player.GetComponent<PlaneSimulation>().Ignition));
		Assert.Equal((true, "YOU", "Exit,Info"), (GameManager.Paused, Info, Units));
		Assert.Equal(wingman, ai.Target);
		Press(host, "Button 3");
		Assert.Equal("Game_Menu", SceneManager.GetActiveScene().name);
	}
}
