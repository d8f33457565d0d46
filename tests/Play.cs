// Starts a scene as the host example does, from a fresh device and empty preferences.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static readonly StringWriter Log = new StringWriter();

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

	public static string Run(this Host host, params string[] commands)
	{
		string last = null;
		foreach (var c in commands) last = host.Execute(c) ?? last;
		return last;
	}
}
