/*
 * Drives the title screen, the main menu, character creation, the saved-game list, the Help and
 * Codex screens and the Character store through the static Session and Host helpers. Most tests
 * begin with Session.Start, Menu, NewGame or Play, which reset the host and point PlayerPrefs at a
 * fresh temporary file, so no test sees another's characters. The last test does that reset by
 * hand and loads no level. Screens are read back as text, and the assertions match substrings such
 * as a bracketed caption for a button, with markers like "*" or ">" in front of it. Stored state
 * is then checked directly on the Character component of "_GameManager".
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleFadesInAnyKeyOpensTheMenuAndQuitOrHeldEscapeEndsTheGame()
	{
		// Start loads level 0 and runs one frame, so nothing of the title shows yet. After 2
		// seconds only the title picture is listed. By 6 seconds in all, the two logos and the
		// continue prompt follow it in that order.
		Session.Start();
		Assert.DoesNotContain("title_text", Host.Screen());
		Host.Wait(2);
		Assert.Contains("Pictures: title_text", Host.Screen());
		Assert.DoesNotContain("continue_text", Host.Screen());
		Host.Wait(4);
		Assert.Contains("title_text  scan_logo  lorvavex_logo  continue_text", Host.Screen());
		// Key runs three frames after the press, so the string it returns already shows the menu
		// that any key opens.
		Assert.Contains("Main Menu", Session.Key("Space"));
		Session.Click("Quit");
		Assert.True(Host.QuitRequested);

		// Menu restarts the session, and the quit flag reads false again, so the Escape press
		// below is what sets it.
		Session.Menu();
		Assert.False(Host.QuitRequested);
		Session.Key("Escape");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NewGameRefusesEmptyOrPunctuatedNamesAndPlayStartsWithTheChosenProfession()
	{
		Session.Menu();
		// The messages show up only after Type's frames have run. While the name is empty, no
		// Play! button is drawn at all.
		Host.Type("charname", "");
		Assert.Contains("Character name may not be empty.", Session.Frames());
		Assert.DoesNotContain("[Play!]", Host.Screen());
		Host.Type("charname", "Bob.Smith");
		Assert.Contains("Character name may not contain punctuation.", Session.Frames());
		Host.Type("charname", "Bob;");
		Assert.Contains("Character name may not contain punctuation.", Session.Frames());
		// Nor does Play! reached with the keys.
		for (int i = 0; i < 6; i++)
			Session.Key("Tab");
		// Six Tabs put the keyboard on Play!, and Space there still only repeats the punctuation
		// message.
		Assert.Contains("Character name may not contain punctuation.", Session.Key("Space"));
		Host.Type("charname", "Bob");
		// The asterisk marks Engineer as the chosen profession before Play! is clicked.
		Assert.Contains("*[Engineer]", Session.Click("Engineer"));
		Assert.Contains("Events/WelcomeScreen", Session.Click("Play!"));
		Character character = Session.Get<Character>("_GameManager");
		Assert.Equal("Bob", character.GetName(character.GetCharkey()));
		// Engineer is stored as profession 2. In the keyboard test, Technologist comes back as 1.
		Assert.Equal(2, character.GetProf(character.GetCharkey()));
	}

	[Fact]
	public void SavedGamesAreListedByNameWithTheirProfileAndResume()
	{
		// Play makes Alice, a Scientist by default, and hides the tutorial. The 8.5-second wait
		// passes one round, so her save is at round 2, as Resume! shows.
		Session.Play();
		Host.Wait(8.5f);
		Character character = Session.Get<Character>("_GameManager");
		// Two victories print as "★ ★ " in Alice's profile. Bob, with none, gets no Victories
		// line.
		character.SetVictoryCount(character.GetCharkey(), 2);
		Session.ReturnToMenu();
		Session.Create("Bob", "Mathematician");
		// Saved games are listed as bracketed name captions, with Alice ahead of Bob.
		Assert.Contains("[Alice]\n[Bob]", Session.ReturnToMenu());

		string bob = Session.Click("Bob");
		Assert.Contains("Profession: Mathematician", bob);
		Assert.DoesNotContain("Victories", bob);
		Assert.Contains("[Start new game!]", bob);
		string alice = Session.Click("Alice");
		Assert.Contains("Character name: Alice", alice);
		Assert.Contains("Profession: Scientist", alice);
		Assert.Contains("Creation time: ", alice);
		Assert.Contains("Last played: ", alice);
		// The 8% matches what GetNENPercent gives a newly created character in the last test of
		// this class.
		Assert.Contains("Near Earth Network: 8%", alice);
		Assert.Contains("Research completed: 0%", alice);
		Assert.Contains("Victories: ★ ★ ", alice);
		Assert.Contains("Round: 2", Session.Click("Resume!"));
	}

	[Fact]
	public void DeleteRemovesTheSelectedSavedGameByMouseOrKeyboard()
	{
		Session.Start();
		// The characters are written into the session's fresh PlayerPrefs file before the menu
		// opens, so the menu lists both.
		Character character = new GameObject("Characters").AddComponent<Character>();
		character.CreateChar("Alice", 0, Color.red);
		character.CreateChar("Bob", 1, Color.blue);
		Host.Wait(6);
		Session.Key("Space");
		Session.Click("Bob");
		string screen = Session.Click("Delete");
		Assert.Contains("[Alice]", screen);
		Assert.DoesNotContain("Bob", screen);
		// Delete takes Bob out of both the screen and Charlist.
		Assert.Single(character.Charlist());

		// DownArrow selects Alice, the only saved game left.
		Assert.Contains("Character name: Alice", Session.Key("DownArrow"));
		// After a click on New game the keys move through the new-game form, not Delete.
		Session.Click("New game");
		Session.Key("Tab");
		Session.Key("Tab");
		// After the click on New game, the same two Tabs and Space step the profession to
		// Technologist. Alice is still saved.
		Assert.Contains("*[Technologist]", Session.Key("Space"));
		Assert.Single(character.Charlist());
		// Back on the saved-game list, the same keys now reach Delete and remove Alice, which
		// leaves no saved games.
		Session.Key("DownArrow");
		Session.Key("Tab");
		Session.Key("Tab");
		Assert.Contains("There are no saved games.", Session.Key("Space"));
	}

	[Fact]
	public void MenuKeysCycleFocusChangeProfessionAndColourAndPlay()
	{
		Session.Menu();
		Host.Type("charname", "Bob");
		// These frames let the typed name take effect before the keys start moving focus.
		Session.Frames();
		// Tab twice: the profession; Space steps it.
		Session.Key("Tab");
		Session.Key("Tab");
		Assert.Contains("*[Technologist]", Session.Key("Space"));
		// Tab: the red slider; the left arrow lowers it.
		Session.Key("Tab");
		// One LeftArrow press leaves the red slider at 0.9. That value is what GetColor returns as
		// the red part after Play!.
		Assert.Contains("<sliderR: 0.9>", Session.Key("LeftArrow"));
		// Shift+Tab three times wraps past the first control to Play!.
		for (int i = 0; i < 3; i++)
			Session.Key("LeftShift+Tab");
		Assert.Contains("Events/WelcomeScreen", Session.Key("Space"));
		Character character = Session.Get<Character>("_GameManager");
		// Technologist is stored as profession 1.
		Assert.Equal(1, character.GetProf(character.GetCharkey()));
		Assert.Equal(0.9f, character.GetColor(character.GetCharkey()).r, 3);
	}

	[Fact]
	public void HelpShowsControlsAndTopicsSwitchesFullScreenOpensTheCodexAndReturnsToTheMenu()
	{
		Session.NewGame();
		string help = Session.Button("Help");
		Assert.Contains("Keyboard Controls", help);
		Assert.Contains("Tutorial Topics", help);
		// Full Screen sets the screen to full screen at width 640, and the button's caption turns
		// to Windowed.
		Assert.Contains("[Windowed]", Session.Click("Full Screen"));
		Assert.True(Screen.fullScreen);
		Assert.Equal(640, Screen.width);
		Assert.Contains("[Full Screen]", Session.Click("Windowed"));
		Assert.False(Screen.fullScreen);
		// The keyboard takes the same lowest full-screen resolution as the button.
		Session.Key("Tab");
		Session.Key("Tab");
		// Two Tabs reach the same toggle, and Space switches back to full screen at the same
		// width.
		Assert.Contains(">[Windowed]", Session.Key("Space"));
		Assert.Equal(640, Screen.width);
		Assert.Contains("The capacity gauge will rise and fall", Session.Click("Capacity"));
		Assert.Contains("Codex", Session.Click("Open the Codex"));
		// Leaving through Help keeps Alice's game, so the menu lists her.
		string menu = Session.ReturnToMenu();
		Assert.Contains("Main Menu", menu);
		Assert.Contains("[Alice]", menu);
	}

	[Fact]
	public void CodexDescribesTheStationsOfEachNetworkAndTheMissions()
	{
		Session.NewGame();
		// The Codex opens on the NEN description. Clicking a station shows its location, and the
		// SN and DSN tabs each open on their own description and a station's location.
		Assert.Contains("The Near Earth Network (NEN) provides", Session.Button("Codex"));
		Assert.Contains("Location: Wallops, Virginia", Session.Click("Wallops Ground Station"));
		string sn = Session.Click("SN");
		Assert.Contains("Location: White Sands, New Mexico", sn);
		Assert.Contains("The Space Network (SN) provides", sn);
		string dsn = Session.Click("DSN");
		Assert.Contains("Location: Mojave Desert, California", dsn);
		Assert.Contains("The Deep Space Network (DSN) provides", dsn);
		Session.Click("Missions");
		// Kepler is listed under Missions as a Deep Space Network mission.
		string kepler = Session.Click("Kepler");
		Assert.Contains("Network: Deep Space Network", kepler);
		Assert.Contains("The Kepler space telescope", kepler);
	}

	[Fact]
	public void CharacterListCreatesRefusesPunctuationLoadsAndDeletes()
	{
		// The host is reset and given an empty PlayerPrefs file with no level loaded, so only this
		// Character component reads and writes it.
		Host.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
		Character c = new GameObject("Characters").AddComponent<Character>();
		Assert.Empty(c.Charlist());
		c.CreateChar("Alice", 3, new Color(0.5f, 0.4f, 0.3f));
		// Names with "." or ";" are refused without any error, so only Alice and Bob get keys.
		c.CreateChar("Bo.b", 0, Color.white);
		c.CreateChar("Bo;b", 0, Color.white);
		c.CreateChar("Bob", 1, Color.white);
		string[] keys = c.Charlist();
		Assert.Equal(2, keys.Length);
		Assert.Equal("Alice", c.GetName(keys[0]));
		Assert.Equal("Bob", c.GetName(keys[1]));
		// CreateChar leaves the character created last as the current one.
		Assert.Equal(keys[1], c.GetCharkey());
		Assert.Equal(3, c.GetProf(keys[0]));
		Assert.Equal(0.4f, c.GetColor(keys[0]).g, 3);
		Assert.Equal(8, c.GetNENPercent(keys[0]));

		c.LoadChar(keys[0]);
		Assert.Equal(keys[0], c.GetCharkey());
		c.LoadChar("nobody");
		// Loading an unknown key clears the current key to "" rather than keeping Alice's.
		Assert.Equal("", c.GetCharkey());
		c.LoadChar(keys[0]);
		c.LogOut();
		Assert.Equal("", c.GetCharkey());

		c.LoadChar(keys[0]);
		// Deleting Bob while Alice is loaded still clears the current key, and Bob's name then
		// reads "".
		c.DeleteChar(keys[1]);
		Assert.Equal(new string[] { keys[0] }, c.Charlist());
		Assert.False(c.CharkeyExists(keys[1]));
		Assert.Equal("", c.GetName(keys[1]));
		Assert.Equal("", c.GetCharkey());
	}
}
