using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Loads the title level, runs frames, reads one input
/// command a line (from standard input, or from the file given as first argument), applies it
/// through the host and prints what the screen shows after it.
/// </summary>
public static class Program
{
	// Frames run after each command, so input given for the next frame, a mouse release the
	// frame after, and a level load it asks for have all taken effect before the screen is shown.
	const int FramesPerCommand = 3;

	public static int Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS");
		PlayerPrefs.FilePath = string.IsNullOrEmpty(prefs) ? "playerprefs.txt" : prefs;

		Levels.Register();
		Application.LoadLevel(0);
		Host.Frame();

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
				continue;
			if (line == "quit")
				break;
			if (!Apply(line))
			{
				Console.WriteLine("Unknown command: " + line);
				continue;
			}
			Console.WriteLine("==== " + line + " ====");
			Console.WriteLine(Host.Screen());
		}
		return 0;
	}

	/// <summary>
	/// Applies one command; false when it is not a known command.
	/// </summary>
	static bool Apply(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "click":
				Host.Click(rest);
				break;
			case "type":
				// The control name is the first word, the typed text all that follows (may be empty).
				int s = rest.IndexOf(' ');
				Host.Type(s < 0 ? rest : rest.Substring(0, s), s < 0 ? string.Empty : rest.Substring(s + 1));
				break;
			case "key":
				Host.Key(rest);
				break;
			case "button":
				Host.Button(rest);
				break;
			case "hud":
				Host.Hud(rest);
				break;
			case "pick":
				Host.Pick(rest);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					return false;
				Host.Wait(seconds);
				return true;
			case "show":
				return true;
			default:
				return false;
		}
		for (int i = 0; i < FramesPerCommand && !Host.QuitRequested; i++)
			Host.Frame();
		return true;
	}
}
