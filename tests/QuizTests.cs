/*
 * Runs the Quiz scene with simulated head turns, trigger holds and frame counts, then checks gaze
 * targeting, the quiz's State and Round counters, and the scene's lighting, audio and fades.
 * Targets are judged open through their GazeInput Active flag, and faded through the alpha of
 * their material colour. The states seen run 0, 1, 2, 3, 4, then back to 1 with Round raised, up
 * to 5 at the finale, and Restart returns both counters to 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests
{
	// Seen from the menu: the first entry straight ahead, the second left, Restart right. Seen from
	// the quiz: the calls right, the answers A, B, C below.
	const string Welcome = "look 0 0 0", Start = "look 0 -20 0", Restart = "look 0 20 0", Call = "look 0 30 0", A = "look 15 -20 0", C = "look 15 20 0";

	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static States Quiz => Get<States>("Quiz_Manager");
	/// <summary>
	/// An entry counts as open when its GazeInput is Active; the assertions use this to see which
	/// entries can be chosen at that moment.
	/// </summary>
	static bool Open(string target) => Get<GazeInput>(target).Active;
	/// <summary>
	/// Reads the alpha of the _Color property from the renderer's own material, so each object's
	/// fade is seen on its own.
	/// </summary>
	static float Alpha(string name) => Get<Renderer>(name).material.GetColor("_Color").a;

	[Fact]
	public void TheCursorGoesWhereTheHeadLooksAndAGazedTargetComesForwardLitUntilLeft()
	{
		var host = Play.Start("Quiz", "look 0 10 0", "run 60");
		var cursor = GameObject.Find("Cursor").transform;
		var welcome = GameObject.Find("Welcome").transform;
		// The backdrop is on the Default layer: the cursor rests on it and stays white.
		Assert.Equal(new Vector3(33.5f * System.MathF.Tan(10 * Mathf.Deg2Rad), 0, 29.5f), cursor.position);
		Assert.Equal(Color.white, Get<Renderer>("Cursor_Geo").material.GetColor("_Color"));
		// An unwatched entry rests at depth 6 with alpha below 0.7; that dimmed value is kept so
		// it can be compared once the gaze leaves.
		Assert.Equal(6, welcome.position.z, 2);
		float dim = Alpha("Welcome");
		Assert.True(dim < .7f);

		// Thirty frames of gaze bring Welcome forward to depth 5 at full alpha, with the cursor
		// half a unit in front of it and yellow.
		host.Run(Welcome, "run 30");
		Assert.Equal(5, welcome.position.z, 2);
		Assert.Equal(new Vector3(0, 0, welcome.position.z - .5f), cursor.position);
		Assert.Equal(Color.yellow, Get<Renderer>("Cursor_Geo").material.GetColor("_Color"));
		Assert.Equal(1, Alpha("Welcome"));
		// Gaze alone chooses nothing.
		Assert.Equal(0, Quiz.State);

		// Looking away returns Welcome to depth 6 and its earlier alpha, so the highlight is
		// undone rather than kept.
		host.Run("look 0 10 0", "run 30");
		Assert.Equal(6, welcome.position.z, 2);
		Assert.Equal(dim, Alpha("Welcome"), 2);
	}

	[Fact]
	public void TheMenuStartsRoundsOfCallQuestionAndAnswersUpToAFinaleThatRestarts()
	{
		// Holding Fire1 while gazing at Welcome and then Start picks Start, giving state 1 with
		// the phone unanswered and grown past half scale.
		var host = Play.Start("Quiz", "hold Fire1", Welcome, "run 30", Start, "run 60");
		var phone = Get<Phone>("Phone");
		Assert.Equal(1, Quiz.State);
		Assert.False(phone.phoneAnswered);
		Assert.True(phone.transform.localScale.x > .5f);

		// Looking at the phone answers it and fades in the question, but the answers stay closed
		// until state 2 arrives after more frames.
		host.Run(Call, "run 120");
		Assert.True(phone.phoneAnswered);
		Assert.True(Alpha("Question0/Text") > .9f);
		Assert.False(Open("A0"));
		host.Run("run 180");
		Assert.Equal(2, Quiz.State);
		Assert.True(new[] { "A0", "B0", "C0" }.All(Open));

		// Choosing A gives state 3 and lowers the green of the point light and the ambient
		// equator; A0 closes while C0 stays open for another choice.
		host.Run(A, "run 5");
		Assert.Equal(3, Quiz.State);
		Assert.True(Get<Light>("PointLight").color.g < .5f);
		Assert.True(RenderSettings.ambientEquatorColor.g < .5f);
		Assert.False(Open("A0"));
		Assert.True(Open("C0"));

		// Choosing C gives state 4, still in round 0; 90 frames later round 1 starts in state 1
		// with the phone unanswered again.
		host.Run(C, "run 60");
		Assert.Equal((4, 0), (Quiz.State, Quiz.Round));
		host.Run("run 90");
		Assert.Equal((1, 1), (Quiz.State, Quiz.Round));
		Assert.False(phone.phoneAnswered);

		// Two more rounds bring round 2 with the particles playing and Restart still closed; after
		// Fire1 is released and 240 frames pass, state 5 opens Restart.
		host.Run(Call, "run 300", C, "run 150", Call, "run 60");
		Assert.Equal((1, 2), (Quiz.State, Quiz.Round));
		Assert.True(Get<ParticleSystem>("Particles").isPlaying);
		Assert.False(Open("Restart"));
		host.Run("release Fire1", "run 240");
		Assert.Equal(5, Quiz.State);
		Assert.True(Open("Restart"));

		// Gazing at Restart and pressing Fire1 returns to state 0 and round 0, reopening Welcome
		// and closing Restart.
		host.Run(Restart, "run 120", "hold Fire1", "run 10");
		Assert.Equal((0, 0), (Quiz.State, Quiz.Round));
		Assert.True(Open("Welcome"));
		Assert.False(Open("Restart"));
	}

	[Fact]
	public void TheTriggerPassesOverClosedEntriesAndTheMenuRingsThePhoneUnseen()
	{
		// The trigger is held while Start is closed, so nothing is chosen and the cursor goes on
		// to the backdrop at depth 29.5.
		var host = Play.Start("Quiz", Start, "run 2", "hold Fire1", "run 30");
		Assert.Equal(0, Quiz.State);
		Assert.False(Open("Start"));
		Assert.Equal(29.5f, GameObject.Find("Cursor").transform.position.z, 2);

		// Gazing at Welcome opens Start, while the phone stays unanswered and shrunk below 0.01
		// scale.
		host.Run(Welcome, "run 30");
		Assert.Equal(0, Quiz.State);
		Assert.True(Open("Start"));
		Assert.False(Get<Phone>("Phone").phoneAnswered);
		Assert.True(Get<Phone>("Phone").transform.localScale.x < .01f);
	}

	[Fact]
	public void CameraBackdropLightsFadesLoopsAndAmbienceFollowTheState()
	{
		// After 240 frames on Welcome the menu look has settled: camera at z -4, backdrop _Black
		// 0, spot at 0.5, point light off, ambience at 0.3 volume.
		var host = Play.Start("Quiz", Welcome, "run 240");
		var camera = Camera.main.transform;
		var bubble = GameObject.Find("Bubble").transform;
		Assert.Equal(new Vector3(0, 0, -4), camera.position);
		Assert.Equal(0, Get<Renderer>("Backdrop").material.GetFloat("_Black"));
		Assert.Equal(.5f, Get<Light>("SpotA").intensity, 1);
		Assert.Equal(0, Get<Light>("PointLight").intensity, 2);
		Assert.True(Get<AudioSource>("Ambience").isPlaying);
		Assert.Equal(.3f, Get<AudioSource>("Ambience").volume, 2);
		Assert.True(Alpha("Title") > .9f);
		Assert.Equal(Alpha("Title"), Alpha("Subtitle"), 2);
		// The gazed entry fades its colour, and its hint shows; the rules wait for Start.
		Assert.Equal(global::Quiz.Chosen.b, Get<Renderer>("Welcome").material.GetColor("_TransColor").b, 2);
		Assert.True(Alpha("Hint") > .9f && Alpha("Rules") < .1f);
		// The bubble's scale and alpha are stored so it can be shown that both change once the
		// state moves on.
		float scale = bubble.localScale.x, alpha = Alpha("Bubble");

		// Start is chosen with Fire1 held, then Fire1 is released; 240 frames let the camera,
		// backdrop, lights and ambience reach the state 1 values asserted below.
		host.Run("hold Fire1", "run 5", Start, "run 30", "release Fire1", "run 240");
		Assert.Equal(1, Quiz.State);
		Assert.Equal(0, camera.position.z, 1);
		Assert.Equal(1, Get<Renderer>("Backdrop").material.GetFloat("_Black"), 2);
		Assert.Equal(3, Get<Light>("SpotA").intensity, 1);
		Assert.Equal(2, Get<Light>("PointLight").intensity, 2);
		Assert.Equal(.1f, Get<AudioSource>("Ambience").volume, 2);
		Assert.True(Alpha("Title") < .1f);
		Assert.Equal(Alpha("Title"), Alpha("Subtitle"), 2);
		Assert.True(Alpha("Hint") < .1f);
		Assert.NotEqual(scale, bubble.localScale.x);
		Assert.NotEqual(alpha, Alpha("Bubble"), 2);
		Assert.InRange(bubble.localScale.x, .5f, 1);
	}
}
