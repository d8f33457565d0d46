// Plays a scene: `dotnet run --project example -- SCENE`, then one command a line on standard input.
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		var host = new Host(args.Length > 0 ? args[0] : "Game_Menu");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (host.Execute(line) is string output) Console.WriteLine(output);
	}
}
