using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start program does: the project's levels registered once, a fresh
/// PlayerPrefs file, the title level loaded, then input given through the host a frame at a time.
/// </summary>
public static class Session
{
	static bool registered;

	public static void Start()
	{
		Host.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
		if (!registered)
		{
			Levels.Register();
			registered = true;
		}
		Application.LoadLevel(0);
		Host.Frame();
	}

	/// <summary>
	/// Runs a few frames, as the start program does after each command, and returns the screen.
	/// </summary>
	public static string Frames(int n = 3)
	{
		for (int i = 0; i < n; i++)
			Host.Frame();
		return Host.Screen();
	}

	public static string Menu()
	{
		Start();
		Host.Wait(6);
		Host.Key("Space");
		return Frames();
	}

	/// <summary>
	/// A new character's game, its intro and NEN pictures stepped through, so the tutorial is open.
	/// </summary>
	public static string NewGame(string name = "Alice")
	{
		Menu();
		Host.Type("charname", name);
		Frames();
		Host.Click("Play!");
		Frames();
		Host.Click("OK");
		Frames();
		Host.Click("OK");
		return Frames();
	}

	public static T Get<T>(string objectName) where T : Component
	{
		return (T)GameObject.Find(objectName).GetComponent(typeof(T));
	}
}
