using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// The main menu level: the menu object, whose MainMenu reads the saved characters through
	/// the Character beside it.
	/// </summary>
	static void BuildMainMenu()
	{
		GameObject menu = Make("MainMenu", null, Vector3.zero);
		menu.AddComponent<Character>();
		menu.AddComponent<MainMenu>().skin = Skin("Skins/NetworkKingNew");
	}
}
