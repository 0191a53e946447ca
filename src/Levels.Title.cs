using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// The title level: the four title pictures TitleScreen fades in, and TitleScreen, which goes
	/// on to the main menu on any key.
	/// </summary>
	static void BuildTitle()
	{
		int w = Screen.width;
		int h = Screen.height;
		TitleScreen title = Make("TitleScreen", null, Vector3.zero).AddComponent<TitleScreen>();
		title.title_text = HudTexture("title_text", new Rect(w / 2 - 256, h - 200, 512, 128));
		title.scan_logo = HudTexture("scan_logo", new Rect(w / 2 - 266, h / 2 - 128, 256, 256));
		title.lorvavex_logo = HudTexture("lorvavex_logo", new Rect(w / 2 + 10, h / 2 - 128, 256, 256));
		title.continue_text = HudTexture("continue_text", new Rect(w / 2 - 256, 60, 512, 64));
	}
}
