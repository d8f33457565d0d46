// The VR quiz scene (Quiz), built as its scene file would set it up: a menu, two rounds of a phone
// call, a question and three answers, and a finale, all chosen by gaze and the trigger. Art is
// blank: renderers without meshes, clips that hold nothing.
using System.Linq;
using UnityEngine;

public static class Quiz
{
	/// <summary>Where the head is in the menu and in the quiz; each target sits around one of them.</summary>
	static readonly Vector3 MenuView = new Vector3(0, 0, -4), QuizView = Vector3.zero;

	/// <summary>What a chosen entry and a right answer fade their colour to.</summary>
	public static readonly Color Chosen = new Color(1, .8f, .2f), Right = new Color(.2f, .9f, .3f);

	public static void Register() => Engine.RegisterScene("Quiz", Build);

	static void Build()
	{
		var manager = Make.Node("Quiz_Manager");
		manager.With<States>();
		var stage = Make.Node("Stage", null, new Vector3(0, 0, 8)).transform;
		var globals = manager.With<globalVariables>(g =>
		{
			g.Speed = 2;
			g.In = 1;
			g.Out = 2;
			g.targetStage = stage;
		});
		globals.targetQIn = Make.Node("QuestionIn", null, new Vector3(-10, 3, 8)).transform;
		globals.targetQOut = Make.Node("QuestionOut", null, new Vector3(10, 3, 8)).transform;

		var spots = "ABC".Select((c, i) =>
		{
			var spot = Make.Node("Spot" + c, null, new Vector3(6 * i - 6, 6, 4));
			spot.With<Light>();
			spot.With<Light_Input>(l => l.StageTarget = stage);
			return spot;
		}).ToArray();
		var point = Make.Node("PointLight", null, new Vector3(0, 4, 0));
		point.With<Light>();
		point.With<Pointlight_Input>();
		Make.Node("ResetLights").With<ResetLights>(r => r.Equator = new Color(.4f, .4f, .4f));
		Make.Node("Lamp", null, spots[0].transform.position).With<LookUp>(l => l.MyLamp = spots[0].transform);

		// The phone stands behind the calls, which take turns at the same place.
		var phone = Make.Node("Phone", null, Quaternion.Euler(0, 30, 0) * new Vector3(0, 0, 9));
		phone.With<Phone>(p => p.Ring = Sound(phone));

		// Each entry shows its text while gazed at, and fades its colour once gazed at; Restart turns
		// the middle spot to itself.
		var title = Shown("Title", null, MenuView + new Vector3(0, 3, 10));
		Shown("Subtitle", null, MenuView + new Vector3(0, 2, 10)).With<Copy_Fade>(c => c.ToBeCopied = title);
		var rules = Shown("Rules", null, MenuView + new Vector3(-6, 3, 10));
		rules.GetComponent<Fade>().FadeMeOut = true;
		var start = Target("Start", 1, MenuView, 0, -20, 10, rules);
		var welcome = Target("Welcome", 0, MenuView, 0, 0, 10, title);
		welcome.Active = true;
		welcome.AndThis = start.gameObject;
		Fades(Chosen, start, welcome);
		// Shows only while Welcome fades its colour: from its first gaze until it is chosen.
		Shown("Hint", null, MenuView + new Vector3(0, -1.5f, 10)).With<Copy_Fade>(c =>
		{
			c.ToBeCopied = welcome.gameObject;
			c.Extra = true;
		});
		Target("Restart", 6, MenuView, 0, 20, 10, spots[1]);

		// Rounds 0 and 1, then the finale as round 2.
		for (int round = 0; round <= 2; round++)
		{
			bool final = round == 2;
			var question = Make.Node(final ? "Congrats" : "Question" + round,
				final ? Make.Node("Finale").transform : null, new Vector3(0, 3, 10));
			var call = Target("Call" + round, final ? 5 : 2, QuizView, 0, 30, 8, question);
			call.MyAudio = Sound(call.gameObject).gameObject;
			question.With<Timer>(t => t.Duration = 3);
			var asked = question.With<Question>(q =>
			{
				q.MyRound = round;
				q.MyCall = call.gameObject;
				q.RestartOption = final;
			});
			asked.MyQuestion = Shown("Text", question.transform);
			asked.MyAudioQ = Sound(Make.Node("AudioQ", question.transform)).gameObject;
			asked.MyAudioA = Sound(Make.Node("AudioA", question.transform)).gameObject;
			if (final) break;

			// A and B are wrong, C is right; each answer turns a spot light to itself. The right one
			// fades its colour and closes the round's call with the wrong answers.
			var answer = Make.Node("Answer" + round).With<Answer>(a => a.MyRound = round);
			var answers = "ABC".Select((c, i) => Target(c + round.ToString(), i < 2 ? 3 : 4, QuizView,
				15, 20 * i - 20, 8, spots[i], answer.transform)).ToArray();
			foreach (var a in answers) a.MyAudio = Sound(a.gameObject).gameObject;
			answers[2].gameObject.With<Timer>(t => t.Duration = 2);
			answers[2].AndThis = call.gameObject;
			Fades(Right, answers[2]);
			answer.AntwortA = answers[0].gameObject;
			answer.AntwortB = answers[1].gameObject;
			answer.AntwortC = answers[2].gameObject;
		}

		var confetti = Make.Node("Confetti");
		var particles = Make.Node("Particles", confetti.transform);
		particles.With<ParticleSystem>();
		particles.SetActive(false);
		confetti.With<Confetti_States>(c =>
		{
			c.Hidden = Make.Node("ConfettiHidden", null, new Vector3(0, 12, 8)).transform;
			c.OnTop = Make.Node("ConfettiOnTop", null, new Vector3(0, 6, 8)).transform;
		});
		confetti.With<Timer>(t => t.Duration = 2);
		confetti.With<Konfetti>(k => k.Confetti = particles);

		// Behind everything, so the cursor rests on it where no target is.
		var backdrop = Make.Node("Backdrop", null, new Vector3(0, 0, 30));
		backdrop.With<MeshRenderer>();
		backdrop.With<BoxCollider>(c => c.size = new Vector3(80, 60, 1));
		backdrop.With<Backdrop_States>();
		// The ambience plays on awake, for as long as the quiz goes on.
		var ambience = Make.Node("Ambience");
		ambience.With<AudioSource>(s => s.clip = AudioClip.Create("Ambience", 44100 * 600, 1, 44100, false));
		ambience.With<AmbientVolume>();
		var bubble = Make.Node("Bubble", null, new Vector3(-8, 2, 12));
		var tint = Make.Material("Bubble");
		tint.color = new Color(.6f, .8f, 1);
		bubble.With<SkinnedMeshRenderer>(r => r.sharedMaterial = tint);
		Loops(bubble, 2);
		bubble.With<Loop_Scale>(l =>
		{
			l.minimalScale = .5f;
			l.maximalScale = 1;
		});
		bubble.With<Loop_Transparency>(l => l.Pingpong = true);
		var blob = Make.Node("Blob", null, new Vector3(8, 2, 12));
		blob.With<SkinnedMeshRenderer>();
		Loops(blob, 3);
		blob.With<Loop_Morph>(l => l.Offset = .5f);

		// Built last, so each physics step the targets read the gaze of the step before and the
		// status shows the gazed one.
		var camera = Make.Node("Main Camera", null, MenuView);
		camera.tag = "MainCamera";
		camera.With<Camera>();
		camera.With<Camera_States>(c =>
		{
			c.Menue = Make.Node("MenuView", null, MenuView).transform;
			c.Quiz = Make.Node("QuizView", null, QuizView).transform;
		});
		var cursor = Make.Node("Cursor", camera.transform, new Vector3(0, 0, 2));
		Make.Node("Cursor_Geo", cursor.transform).With<MeshRenderer>();
		camera.With<GazeAt>(g =>
		{
			g.Cursor = cursor;
			g.Default = 1;
			g.GetInput = 1 << 8;
		});
	}

	static GameObject Shown(string name, Transform parent = null, Vector3 position = default)
	{
		var g = Make.Node(name, parent, position);
		g.With<MeshRenderer>();
		g.With<Fade>();
		return g;
	}

	/// <summary>These targets fade their colour from white to the given one.</summary>
	static void Fades(Color to, params GazeInput[] targets)
	{
		foreach (var fade in targets.Select(t => t.GetComponent<Fade>()))
		{
			fade.ChangeColor = true;
			fade.Default = Color.white;
			fade.ChangeColorTo = to;
		}
	}

	/// <summary>A timer of that many seconds, restarted each time it runs out.</summary>
	static void Loops(GameObject g, float duration)
	{
		g.With<Timer>(t =>
		{
			t.Duration = duration;
			t.Go = true;
		});
		g.With<Loop>();
	}

	/// <summary>A gaze target at these angles and distance from a view point, turned to face it, so
	/// that moving in and out keeps it on the same ray.</summary>
	static GazeInput Target(string name, int state, Vector3 view, float pitch, float yaw, float distance,
		GameObject triggerThis, Transform parent = null)
	{
		var turn = Quaternion.Euler(pitch, yaw, 0);
		var g = Shown(name, parent, view + turn * new Vector3(0, 0, distance));
		g.transform.rotation = turn;
		g.With<BoxCollider>();
		return g.With<GazeInput>(t =>
		{
			t.TargetState = state;
			t.TriggerThis = triggerThis;
		});
	}

	/// <summary>A sound that the scripts play when its time comes.</summary>
	static AudioSource Sound(GameObject g) => g.With<AudioSource>(s =>
	{
		s.clip = AudioClip.Create(g.name, 44100, 1, 44100, false);
		s.playOnAwake = false;
	});

	static Color Colour(GameObject g, string name) => g.GetComponent<Renderer>().sharedMaterials[0].GetColor(name);

	public static string Status()
	{
		var states = GameObject.Find("Quiz_Manager").GetComponent<States>();
		var targets = Object.FindObjectsOfType(typeof(GazeInput)).Cast<GazeInput>().ToArray();
		var lights = Object.FindObjectsOfType(typeof(Light)).Cast<Light>().ToArray();
		var active = string.Join(",", targets.Where(t => t.Active).Select(t => t.name).DefaultIfEmpty("-"));
		var answered = GameObject.Find("Phone").GetComponent<Phone>().phoneAnswered;
		// A wrong answer turns every light red and ResetLights turns them all back alike.
		var c = lights[0].color;
		// The texts and targets that show, the colours of those that fade theirs, and the bubble's alpha.
		var fades = Object.FindObjectsOfType(typeof(Fade)).Cast<Fade>().ToArray();
		var shown = string.Join(",", fades.Where(f => Colour(f.gameObject, "_Color").a > .5f).Select(f => f.name)
			.DefaultIfEmpty("-"));
		var tints = string.Join(" ", fades.Where(f => f.ChangeColor)
			.Select(f => f.name + Make.Rgb(Colour(f.gameObject, "_TransColor"))));
		return Make.Format($"state {states.State} round {states.Round} active {active} ")
			+ Make.Format($"gazed {targets.FirstOrDefault(t => t.GazedAt)?.name ?? "-"} ")
			+ Make.Format($"cursor {GameObject.Find("Cursor").transform.position} ")
			+ Make.Format($"phone {(answered ? "answered" : "ringing")} ")
			+ Make.Format($"lights {string.Join(" ", lights.Select(l => Make.Format($"{l.intensity:F1}")))} ")
			+ Make.Format($"colour ({c.r:F2}, {c.g:F2}, {c.b:F2}) camera {Camera.main.transform.position} ")
			+ Make.Format($"shown {shown} tints {tints} bubble {Colour(GameObject.Find("Bubble"), "_Color").a:F2}");
	}
}
