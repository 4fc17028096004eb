// The start: plays the engine's part for the game. It starts the game server stand-in (on its state file), loads the first screen,
// runs the frame loop and hands on the player's input from standard input, a line each:
//   click <object path>   clicks the object, as the UI library does (a path from a root object, as GameObject.Find
//                         takes it; "Name[n]" in it is the n-th active object of that name among its siblings, from 1)
//   drag <dx> <dy> <object path>  presses the object, moves the pointer by dx, dy screen pixels and lets go (a slider
//                         takes the value where the pointer is)
//   type <text>           types the text into the input last clicked, then presses Return (which submits it)
//   key <KeyCode>         presses the key during the next frame
//   wait <seconds>        runs frames for that long (none while the app is paused)
//   pause, resume         the app goes to the background and comes back (OnApplicationPause(true), then (false))
//   answer <button>       presses that button of the system alert on the screen
//   quit                  ends the game (also at the end of input, and when the game calls Application.Quit)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
			if (levels.Length == 0)
				System.Console.WriteLine("Host: no screen can be loaded: there is no Resources/Scenes/*.json.");
			else
				Application.LoadLevel(0);
			Engine.Step(FrameTime);

			string line;
			bool paused = false;
			while (!Application.quitRequested && (line = System.Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				string argument = words.Length > 1 ? words[1].Trim() : "";
				if (words[0] == "quit") break;
				switch (words[0])
				{
					case "click":
						GameObject target = Find(argument);
						if (target == null) System.Console.WriteLine("Host: no active object at " + argument);
						else UICamera.Click(target);
						Engine.Step(FrameTime);
						break;
					case "drag":
						string[] drag = argument.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
						if (drag.Length < 3 || !float.TryParse(drag[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
							|| !float.TryParse(drag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
							System.Console.WriteLine("Host: drag takes <dx> <dy> <object path>, not " + argument);
						else if ((target = Find(drag[2])) == null) System.Console.WriteLine("Host: no active object at " + drag[2]);
						else { UICamera.Drag(target, new Vector2(dx, dy)); Engine.Step(FrameTime); }
						break;
					case "type":
						if (UIInput.selection == null) System.Console.WriteLine("Host: no input is selected; click one first");
						else { Input.SetInputString(argument); Input.SetKeyDown(KeyCode.Return); Engine.Step(FrameTime); }
						break;
					case "pause":
					case "resume":
						if (paused == (words[0] == "pause")) break;
						paused = !paused;
						Engine.ApplicationPause(paused);
						if (!paused) Engine.Step(FrameTime);
						break;
					case "answer":
						if (!EtceteraAndroid.AnswerAlert(argument)) System.Console.WriteLine("Host: no system alert has a button " + argument);
						Engine.Step(FrameTime);
						break;
					case "key":
						if (Enum.TryParse(argument, out KeyCode key)) { Input.SetKeyDown(key); Engine.Step(FrameTime); }
						else System.Console.WriteLine("Host: no key named " + argument);
						break;
					case "wait":
						if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
							for (float t = 0; t < seconds && !paused && !Application.quitRequested; t += FrameTime) Engine.Step(FrameTime);
						else System.Console.WriteLine("Host: wait takes a number of seconds, not " + argument);
						break;
					default:
						System.Console.WriteLine("Host: commands are click <object path>, drag <dx> <dy> <object path>, type <text>, "
							+ "key <KeyCode>, wait <seconds>, pause, resume, answer <button>, quit");
						break;
				}
			}
			Engine.ApplicationQuit();
			server.Stop();
		}
		return 0;
	}

	// The object at a path from a root object; "Name[n]" is the n-th active one of that name among its siblings (from 1).
	private static GameObject Find(string path)
	{
		if (!path.Contains("/") && !path.EndsWith("]")) return GameObject.Find(path);
		IEnumerable<Transform> level = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
		Transform found = null;
		foreach (string part in path.Trim('/').Split('/'))
		{
			Match indexed = Regex.Match(part, @"^(.+)\[(\d+)\]$");
			string name = indexed.Success ? indexed.Groups[1].Value : part;
			int n = indexed.Success ? int.Parse(indexed.Groups[2].Value) : 1;
			found = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).ElementAtOrDefault(n - 1);
			if (found == null) return null;
			level = found.Cast<Transform>();
		}
		return found.gameObject;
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
