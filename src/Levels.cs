using UnityEngine;

/// <summary>
/// The project's levels in their plainest code form, and its placeholder art. Register is called
/// once by the start and by the tests, before Application.LoadLevel(0).
/// </summary>
public static partial class Levels
{
	/// <summary>
	/// Registers the art the scripts load by path, then the three levels; the order gives their
	/// index: "Title" 0, "MainMenu" 1, "SCaN" 2.
	/// </summary>
	public static void Register()
	{
		RegisterArt();
		Host.RegisterLevel("Title", BuildTitle);
		Host.RegisterLevel("MainMenu", BuildMainMenu);
		Host.RegisterLevel("SCaN", BuildSCaN);
	}

	/// <summary>
	/// Every path the scripts pass to Resources.Load, each a blank placeholder named after its
	/// path, so the text screen names the picture an event shows.
	/// </summary>
	static void RegisterArt()
	{
		string[] pictures = {
			"Events/WelcomeScreen", "Events/NENScreen", "Events/SNScreen", "Events/DSNScreen",
			"Events/WinScreen", "Events/FailureScreen"
		};
		foreach (string path in pictures)
			Resources.Register(path, Art(path));

		foreach (string path in new string[] { "Skins/NetworkKing", "Skins/NetworkKingNew" })
		{
			GUISkin skin = new GUISkin();
			skin.name = path;
			Resources.Register(path, skin);
		}

		string[] effects = {
			"ExplosionPrefabs/Detonator-Sat", "ExplosionPrefabs/Detonator-SatComplete",
			"ExplosionPrefabs/Detonator-NewOrbit", "ExplosionPrefabs/Detonator-Construction",
			"DisasterMarker"
		};
		foreach (string path in effects)
			Resources.Register(path, Host.Prefab(path));

		// The selection and highlight scripts fade this prefab's light in.
		GameObject indicator = Host.Prefab("NENNodeSelectionIndicator");
		indicator.AddComponent<Light>();
		Resources.Register("NENNodeSelectionIndicator", indicator);
	}

	/// <summary>
	/// A blank picture named after its path (or, for art a level hands to a field, its field).
	/// </summary>
	static Texture2D Art(string name)
	{
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	static GUISkin Skin(string path)
	{
		return (GUISkin)Resources.Load(path);
	}

	/// <summary>
	/// A scene object at a position (world, or local to parent when one is given).
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// The camera the HUD and GUI are drawn by; Camera.main and Interface's GUILayer.HitTest use it.
	/// </summary>
	static GameObject MainCamera(Vector3 position)
	{
		GameObject cam = Make("Main Camera", null, position);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<GUILayer>();
		return cam;
	}

	/// <summary>
	/// An on-screen text; position is in screen fractions from the bottom left.
	/// </summary>
	static GUIText HudText(string name, float x, float y)
	{
		return Make(name, null, new Vector3(x, y, 0)).AddComponent<GUIText>();
	}

	/// <summary>
	/// An on-screen picture placed by its pixel inset (from the bottom left of the screen).
	/// </summary>
	static GUITexture HudTexture(string name, Rect inset)
	{
		GUITexture t = Make(name, null, Vector3.zero).AddComponent<GUITexture>();
		t.texture = Art(name);
		t.pixelInset = inset;
		return t;
	}
}
