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
	static StringWriter errors;

	public static void Start()
	{
		Host.Reset();
		Console.SetError(errors = new StringWriter());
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
		return Key("Space");
	}

	/// <summary>
	/// A new character's game, its intro and NEN pictures stepped through, so the tutorial is open.
	/// </summary>
	public static string NewGame(string name = "Alice", string profession = null)
	{
		Menu();
		return Create(name, profession);
	}

	/// <summary>
	/// From the menu: a character named and given a profession (the default if none), its game begun
	/// and the intro and NEN pictures stepped through.
	/// </summary>
	public static string Create(string name, string profession = null)
	{
		Host.Type("charname", name);
		if (profession != null)
			Host.Click(profession);
		Frames();
		Click("Play!");
		Click("OK");
		return Click("OK");
	}

	/// <summary>
	/// A new game with the tutorial hidden, so rounds pass and the HUD is free: 50 credits, MILA.
	/// </summary>
	public static string Play(string profession = null)
	{
		NewGame("Alice", profession);
		return HideTutorial();
	}

	/// <summary>
	/// Ticks "Hide future tutorials" and closes the tutorial.
	/// </summary>
	public static string HideTutorial()
	{
		Click("Hide future tutorials");
		return Click("Close Tutorial");
	}

	/// <summary>
	/// Clicks the caption and runs a few frames.
	/// </summary>
	public static string Click(string caption)
	{
		Host.Click(caption);
		return Frames();
	}

	/// <summary>
	/// Presses the key and runs a few frames.
	/// </summary>
	public static string Key(string name)
	{
		Host.Key(name);
		return Frames();
	}

	/// <summary>
	/// Presses the button (a hotkey, such as "StoreScreen") and runs a few frames.
	/// </summary>
	public static string Button(string name)
	{
		Host.Button(name);
		return Frames();
	}

	/// <summary>
	/// Clicks the HUD object (such as "ButtonOffers") and runs a few frames.
	/// </summary>
	public static string Hud(string objectName)
	{
		Host.Hud(objectName);
		return Frames();
	}

	/// <summary>
	/// Leaves the game through the Help screen's "Return to Main Menu".
	/// </summary>
	public static string ReturnToMenu()
	{
		Button("Help");
		return Click("Return to Main Menu");
	}

	/// <summary>
	/// Opens the offers, clicks Accept n times (each click takes the next offer) and closes them.
	/// </summary>
	public static Contract[] Accept(int n = 1)
	{
		Hud("ButtonOffers");
		for (int i = 0; i < n; i++)
			Click("Accept");
		Click("Close");
		return Get<NearEarthNetwork>("_Networks").GetContracts();
	}

	/// <summary>
	/// Buys the upgrades by key, in order, without the Research screen.
	/// </summary>
	public static void Purchase(params string[] keys)
	{
		UpgradeManager upgrades = Get<UpgradeManager>("_GameManager");
		foreach (string key in keys)
			upgrades.Purchase((Upgrade)upgrades.GetUpgrades()[key]);
	}

	/// <summary>
	/// What the scripts and the host wrote to standard error since the start.
	/// </summary>
	public static string Errors()
	{
		return errors.ToString();
	}

	public static T Get<T>(string objectName) where T : Component
	{
		return (T)GameObject.Find(objectName).GetComponent(typeof(T));
	}
}
