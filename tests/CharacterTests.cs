// The side-view character scene as the host plays it: the floor's top is at y 0, the slope climbs
// from x 2 to the block's top at y 1.5, whose ledge is at x 6.5; the ladder stands at x -3.
using UnityEngine;
using Xunit;

public class CharacterTests
{
	static PlayerMovement Player => GameObject.Find("Player").GetComponent<PlayerMovement>();
	static ContollerTest Test => GameObject.Find("TestPlayer").GetComponent<ContollerTest>();
	static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();
	static Vector3 At(string name) => GameObject.Find(name).transform.position;
	static bool FacesRight(string name) => GameObject.Find(name).transform.forward.x > 0.9f;
	static bool FacesLeft(string name) => GameObject.Find(name).transform.forward.x < -0.9f;

	[Fact]
	public void TheCharacterRunsUpAndDownTheSlopeIsHeldAtTheLedgeJumpsAndClimbsTheLadder()
	{
		var host = Play.Start("Character", "run 30");
		Assert.True(Player.grounded);
		Assert.Equal(0.05f, At("Player").y, 2);
		Assert.False(Anim("Player").GetBool("Run"));

		host.Run("axis Horizontal 1", "run 120");
		Assert.True(FacesRight("Player") && Anim("Player").GetBool("Run"));
		Assert.InRange(At("Player").y, 0.5f, 1.4f);
		Assert.Equal(-1, Anim("Player").GetFloat("Rise"), 1);

		// Running fast into the ledge's trigger does not count; standing in it does, and holds the jump.
		host.Run("run 108");
		Assert.InRange(At("Player").x, 5.4f, 6.3f);
		Assert.False(Player.atEdge);
		host.Run("axis Horizontal 0", "run 5", "axis Vertical 1", "run 20");
		Assert.True(Player.atEdge && Anim("Player").GetBool("AtEdge") && Player.grounded);
		Assert.Equal(1.55f, At("Player").y, 2);

		host.Run("axis Vertical 0", "axis Horizontal -1", "run 50");
		Assert.False(Player.atEdge);
		Assert.True(FacesLeft("Player"));
		Assert.InRange(At("Player").y, 0.3f, 1.2f);
		Assert.Equal(1, Anim("Player").GetFloat("Rise"), 1);

		host.Run("run 20", "axis Horizontal 0", "axis Vertical 1", "run 10");
		Assert.True(At("Player").y > 0.4f && !Player.grounded && Anim("Player").GetBool("Jump"));
		host.Run("axis Vertical 0", "run 40");
		Assert.Equal(0.05f, At("Player").y, 2);
		Assert.Equal(0, Anim("Player").GetFloat("Rise"), 2);

		var status = host.Run("axis Horizontal -1", "run 70");
		Assert.Contains("Player (-2.70, 0.05) left climbing, animator Climb ", status);
		host.Run("axis Horizontal 0", "axis Vertical 1", "run 30");
		float high = At("Player").y;
		Assert.True(high > 0.3f && Player.climbing);
		host.Run("axis Vertical -1", "run 20");
		Assert.True(At("Player").y < high - 0.2f && Player.climbing);

		// Pressing away with up held leaps off the ladder.
		host.Run("axis Vertical 1", "run 10");
		float pushOff = At("Player").y;
		host.Run("axis Horizontal 1", "run 20");
		Assert.False(Player.climbing);
		Assert.True(At("Player").y > pushOff + 0.5f && Anim("Player").GetBool("Jump"));
		host.Run("axis Vertical 0", "axis Horizontal 0", "run 60");
		Assert.True(Player.grounded && FacesRight("Player") && At("Player").x > -2.5f);
		Assert.Equal("", Play.Log.ToString());
	}

	[Fact]
	public void TheControllerTestCharacterRunsTurnsAndJumps()
	{
		var host = Play.Start("Character", "run 30", "axis Horizontal -1", "run 30");
		Assert.True(FacesLeft("TestPlayer") && Anim("TestPlayer").GetBool("Run"));
		float x = At("TestPlayer").x;
		Assert.True(x < -31);

		host.Run("axis Horizontal 1", "run 30");
		Assert.True(FacesRight("TestPlayer") && At("TestPlayer").x > x);
		host.Run("axis Vertical 1", "run 10", "axis Vertical 0");
		Assert.True(At("TestPlayer").y > 0.4f);
		Assert.False(Test.grounded);
		host.Run("run 60");
		Assert.True(Test.grounded);
		Assert.Equal(0.05f, At("TestPlayer").y, 2);
	}

	[Fact]
	public void TheCameraAndTheFollowerKeepToTheCharacter()
	{
		var host = Play.Start("Character", "axis Horizontal -1", "axis Vertical 1", "run 20");
		var player = At("Player");
		Assert.True(player.x < -0.5f && player.y > 0.3f);
		var camera = Camera.main.transform;
		Assert.Equal(new Vector3(player.x, player.y + 1, -8), camera.position);
		Assert.True(Vector3.Dot(camera.forward, (player - camera.position).normalized) > 0.9999f);
		Assert.Equal(player, At("Follower"));
	}

	// Only a Climbable object is climbed: the block's wall under the ledge is stood against and
	// jumped from.
	[Fact]
	public void AWallThatIsNotClimbableIsNotClimbed()
	{
		var host = Play.Start("Character", "axis Horizontal 1", "run 270", "axis Horizontal -1", "run 50");
		Assert.Equal(6.7f, At("Player").x, 1);
		Assert.True(Player.grounded && !Player.climbing);
		host.Run("axis Vertical 1", "run 10");
		Assert.True(At("Player").y > 0.4f && !Player.climbing);
	}

	// In the air neither character is steered: both keep the way they jumped.
	[Fact]
	public void AirborneCharactersKeepTheirCourse()
	{
		var host = Play.Start("Character", "axis Horizontal -1", "run 20", "axis Vertical 1", "run 4", "axis Vertical 0", "axis Horizontal 1", "run 6");
		var (player, test) = (At("Player"), At("TestPlayer"));
		Assert.True(player.y > 0.2f && test.y > 0.2f);
		host.Run("run 6");
		Assert.True(At("Player").x < player.x && At("TestPlayer").x < test.x);
	}
}
