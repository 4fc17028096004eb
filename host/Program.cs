// The start: plays the engine's part for the game. It starts the game server stand-in (on its state file), loads the first screen,
// runs the frame loop and hands on the player's input from standard input, a line each:
//   click <object path>   clicks the object, as the UI library does (GameObject.Find path)
//   key <KeyCode>         presses the key during the next frame
//   wait <seconds>        runs frames for that long
//   quit                  ends the game (also at the end of input)
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;

internal static class Program
{
	private const float FrameTime = 1f / 30f;
	private const string GameServerHost = "game-server.example";

	private static int Main()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")))
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", SavePath());
		using (var server = new LocalGameServer(ServerStatePath()))
		{
			server.Start();
			Environment.SetEnvironmentVariable("WWW_HOST_MAP", GameServerHost + "=" + server.BaseUrl);

			// The game's scripts, as the engine loads them before the first screen.
			Assembly.Load(new AssemblyName("LorbeLia"));
			string[] levels = ContentLoader.Install(Path.Combine(AppContext.BaseDirectory, "Resources"));
			if (Array.IndexOf(levels, "Main") < 0)
				System.Console.WriteLine("Host: Main can't be loaded as a screen: there is no Resources/Scenes/Main.json.");
			else
				Application.LoadLevel("Main");
			Engine.Step(FrameTime);

			string line;
			while ((line = System.Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				string argument = words.Length > 1 ? words[1].Trim() : "";
				if (words[0] == "quit") break;
				switch (words[0])
				{
					case "click":
						GameObject target = GameObject.Find(argument);
						if (target == null) System.Console.WriteLine("Host: no active object at " + argument);
						else UICamera.Click(target);
						Engine.Step(FrameTime);
						break;
					case "key":
						if (Enum.TryParse(argument, out KeyCode key)) { Input.SetKeyDown(key); Engine.Step(FrameTime); }
						else System.Console.WriteLine("Host: no key named " + argument);
						break;
					case "wait":
						if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
							for (float t = 0; t < seconds; t += FrameTime) Engine.Step(FrameTime);
						else System.Console.WriteLine("Host: wait takes a number of seconds, not " + argument);
						break;
					default:
						System.Console.WriteLine("Host: commands are click <object path>, key <KeyCode>, wait <seconds>, quit");
						break;
				}
			}
			Engine.ApplicationQuit();
			server.Stop();
		}
		return 0;
	}

	// The save stays where a second run finds it: under the user's local app data, else the working folder.
	private static string SavePath()
	{
		string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		if (string.IsNullOrEmpty(folder)) folder = Directory.GetCurrentDirectory();
		return Path.Combine(folder, "LorbeLia", "playerprefs.txt");
	}

	// The game server's players, scores, games and challenges stay in GAMESERVER_STATE_PATH, by default
	// gameserver.json beside the save, so that the saves of one folder meet the same server run after run.
	private static string ServerStatePath()
	{
		string path = Environment.GetEnvironmentVariable("GAMESERVER_STATE_PATH");
		if (!string.IsNullOrEmpty(path)) return path;
		return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"))), "gameserver.json");
	}
}
