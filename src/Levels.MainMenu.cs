using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// The main menu level: the camera and the menu object, whose MainMenu reads the saved
	/// characters through the Character beside it.
	/// </summary>
	static void BuildMainMenu()
	{
		MainCamera(new Vector3(0, 0, -10));

		GameObject menu = Make("MainMenu", null, Vector3.zero);
		menu.AddComponent<Character>();
		menu.AddComponent<MainMenu>().skin = Skin("Skins/NetworkKingNew");
	}
}
