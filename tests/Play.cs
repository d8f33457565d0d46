// Starts a scene as the host example does, from a fresh device and empty preferences, and finds
// what the dogfight tests look at.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static readonly StringWriter Log = new StringWriter();

	public static GameObject Player => GameManager.Player1;
	public static GameObject[] Team(string tag) => GameObject.FindGameObjectsWithTag(tag);
	public static GameObject Find(string name) => GameObject.Find(name);

	public static Host Start(string scene, params string[] commands)
	{
		Engine.Log = Log;
		Log.GetStringBuilder().Clear();
		PlayerPrefs.DeleteAll();
		Input.ResetDevice();
		Time.timeScale = 1;
		Engine.QuitRequested = false;
		var host = new Host(scene);
		Run(host, commands);
		return host;
	}

	/// <summary>Plays the menu's commands (a pad first, then the plane's choice and its settings) and
	/// starts the game.</summary>
	public static Host FromMenu(params string[] commands) =>
		Start("Game_Menu", commands.Concat(new[] { "click Start", "run 2" }).ToArray());

	public static string Run(this Host host, params string[] commands)
	{
		string last = null;
		foreach (var c in commands) last = host.Execute(c) ?? last;
		return last;
	}
}
