using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleFadesInAnyKeyOpensTheMenuAndQuitOrHeldEscapeEndsTheGame()
	{
		Session.Start();
		Assert.DoesNotContain("title_text", Host.Screen());
		Host.Wait(2);
		Assert.Contains("Pictures: title_text", Host.Screen());
		Assert.DoesNotContain("continue_text", Host.Screen());
		Host.Wait(4);
		Assert.Contains("title_text  scan_logo  lorvavex_logo  continue_text", Host.Screen());
		Host.Key("Space");
		Assert.Contains("Main Menu", Session.Frames());
		Host.Click("Quit");
		Session.Frames();
		Assert.True(Host.QuitRequested);

		Session.Menu();
		Assert.False(Host.QuitRequested);
		Host.Key("Escape");
		Session.Frames();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NewGameRefusesEmptyOrPunctuatedNamesAndPlayStartsWithTheChosenProfession()
	{
		Session.Menu();
		Host.Type("charname", "");
		Assert.Contains("Character name may not be empty.", Session.Frames());
		Assert.DoesNotContain("[Play!]", Host.Screen());
		Host.Type("charname", "Bob.Smith");
		Assert.Contains("Character name may not contain punctuation.", Session.Frames());
		Host.Type("charname", "Bob;");
		Assert.Contains("Character name may not contain punctuation.", Session.Frames());
		Host.Type("charname", "Bob");
		Host.Click("Engineer");
		Assert.Contains("*[Engineer]", Session.Frames());
		Host.Click("Play!");
		Assert.Contains("Events/WelcomeScreen", Session.Frames());
		Character character = Session.Get<Character>("_GameManager");
		Assert.Equal("Bob", character.GetName(character.GetCharkey()));
		Assert.Equal(2, character.GetProf(character.GetCharkey()));
	}

	[Fact]
	public void SavedGamesAreListedByNameWithTheirProfileAndResume()
	{
		Session.NewGame("Alice");
		Host.Click("Hide future tutorials");
		Session.Frames();
		Host.Click("Close Tutorial");
		Session.Frames();
		Host.Wait(8.5f);
		Character character = Session.Get<Character>("_GameManager");
		character.SetVictoryCount(character.GetCharkey(), 2);
		Host.Button("Help");
		Session.Frames();
		Host.Click("Return to Main Menu");
		Session.Frames();
		Host.Type("charname", "Bob");
		Host.Click("Mathematician");
		Session.Frames();
		Host.Click("Play!");
		Session.Frames();
		Host.Click("OK");
		Session.Frames();
		Host.Click("OK");
		Session.Frames();
		Host.Button("Help");
		Session.Frames();
		Host.Click("Return to Main Menu");
		Assert.Contains("[Alice]\n[Bob]", Session.Frames());

		Host.Click("Bob");
		string bob = Session.Frames();
		Assert.Contains("Profession: Mathematician", bob);
		Assert.DoesNotContain("Victories", bob);
		Assert.Contains("[Start new game!]", bob);
		Host.Click("Alice");
		string alice = Session.Frames();
		Assert.Contains("Character name: Alice", alice);
		Assert.Contains("Profession: Scientist", alice);
		Assert.Contains("Creation time: ", alice);
		Assert.Contains("Last played: ", alice);
		Assert.Contains("Near Earth Network: 8%", alice);
		Assert.Contains("Research completed: 0%", alice);
		Assert.Contains("Victories: ★ ★ ", alice);
		Host.Click("Resume!");
		Assert.Contains("Round: 2", Session.Frames());
	}

	[Fact]
	public void DeleteRemovesTheSelectedSavedGameByMouseOrKeyboard()
	{
		Session.Start();
		Character character = new GameObject("Characters").AddComponent<Character>();
		character.CreateChar("Alice", 0, Color.red);
		character.CreateChar("Bob", 1, Color.blue);
		Host.Wait(6);
		Host.Key("Space");
		Session.Frames();
		Host.Click("Bob");
		Session.Frames();
		Host.Click("Delete");
		string screen = Session.Frames();
		Assert.Contains("[Alice]", screen);
		Assert.DoesNotContain("Bob", screen);
		Assert.Single(character.Charlist());

		Host.Key("DownArrow");
		Assert.Contains("Character name: Alice", Session.Frames());
		Host.Key("Tab");
		Session.Frames();
		Host.Key("Tab");
		Session.Frames();
		Host.Key("Space");
		Assert.Contains("There are no saved games.", Session.Frames());
	}

	[Fact]
	public void MenuKeysCycleFocusChangeProfessionAndColourAndPlay()
	{
		Session.Menu();
		Host.Type("charname", "Bob");
		Session.Frames();
		// Tab twice: the profession; Space steps it.
		Host.Key("Tab");
		Session.Frames();
		Host.Key("Tab");
		Session.Frames();
		Host.Key("Space");
		Assert.Contains("*[Technologist]", Session.Frames());
		// Tab: the red slider; the left arrow lowers it.
		Host.Key("Tab");
		Session.Frames();
		Host.Key("LeftArrow");
		Assert.Contains("<sliderR: 0.9>", Session.Frames());
		// Shift+Tab three times wraps past the first control to Play!.
		for (int i = 0; i < 3; i++)
		{
			Host.Key("LeftShift+Tab");
			Session.Frames();
		}
		Host.Key("Space");
		Assert.Contains("Events/WelcomeScreen", Session.Frames());
		Character character = Session.Get<Character>("_GameManager");
		Assert.Equal(1, character.GetProf(character.GetCharkey()));
		Assert.Equal(0.9f, character.GetColor(character.GetCharkey()).r, 3);
	}

	[Fact]
	public void HelpShowsControlsAndTopicsSwitchesFullScreenOpensTheCodexAndReturnsToTheMenu()
	{
		Session.NewGame();
		Host.Button("Help");
		string help = Session.Frames();
		Assert.Contains("Keyboard Controls", help);
		Assert.Contains("Tutorial Topics", help);
		Host.Click("Full Screen");
		Assert.Contains("[Windowed]", Session.Frames());
		Assert.True(Screen.fullScreen);
		Host.Click("Windowed");
		Assert.Contains("[Full Screen]", Session.Frames());
		Assert.False(Screen.fullScreen);
		Host.Click("Capacity");
		Assert.Contains("The capacity gauge will rise and fall", Session.Frames());
		Host.Click("Open the Codex");
		Assert.Contains("Codex", Session.Frames());
		Host.Button("Help");
		Session.Frames();
		Host.Click("Return to Main Menu");
		string menu = Session.Frames();
		Assert.Contains("Main Menu", menu);
		Assert.Contains("[Alice]", menu);
	}

	[Fact]
	public void CodexDescribesTheStationsOfEachNetworkAndTheMissions()
	{
		Session.NewGame();
		Host.Button("Codex");
		Assert.Contains("The Near Earth Network (NEN) provides", Session.Frames());
		Host.Click("Wallops Ground Station");
		Assert.Contains("Location: Wallops, Virginia", Session.Frames());
		Host.Click("SN");
		string sn = Session.Frames();
		Assert.Contains("Location: White Sands, New Mexico", sn);
		Assert.Contains("The Space Network (SN) provides", sn);
		Host.Click("DSN");
		string dsn = Session.Frames();
		Assert.Contains("Location: Mojave Desert, California", dsn);
		Assert.Contains("The Deep Space Network (DSN) provides", dsn);
		Host.Click("Missions");
		Session.Frames();
		Host.Click("Kepler");
		string kepler = Session.Frames();
		Assert.Contains("Network: Deep Space Network", kepler);
		Assert.Contains("The Kepler space telescope", kepler);
	}

	[Fact]
	public void CharacterListCreatesRefusesPunctuationLoadsAndDeletes()
	{
		Host.Reset();
		PlayerPrefs.FilePath = Path.GetTempFileName();
		Character c = new GameObject("Characters").AddComponent<Character>();
		Assert.Empty(c.Charlist());
		c.CreateChar("Alice", 3, new Color(0.5f, 0.4f, 0.3f));
		c.CreateChar("Bo.b", 0, Color.white);
		c.CreateChar("Bo;b", 0, Color.white);
		c.CreateChar("Bob", 1, Color.white);
		string[] keys = c.Charlist();
		Assert.Equal(2, keys.Length);
		Assert.Equal("Alice", c.GetName(keys[0]));
		Assert.Equal("Bob", c.GetName(keys[1]));
		Assert.Equal(keys[1], c.GetCharkey());
		Assert.Equal(3, c.GetProf(keys[0]));
		Assert.Equal(0.4f, c.GetColor(keys[0]).g, 3);
		Assert.Equal(8, c.GetNENPercent(keys[0]));

		c.LoadChar(keys[0]);
		Assert.Equal(keys[0], c.GetCharkey());
		c.LoadChar("nobody");
		Assert.Equal("", c.GetCharkey());
		c.LoadChar(keys[0]);
		c.LogOut();
		Assert.Equal("", c.GetCharkey());

		c.LoadChar(keys[0]);
		c.DeleteChar(keys[1]);
		Assert.Equal(new string[] { keys[0] }, c.Charlist());
		Assert.False(c.CharkeyExists(keys[1]));
		Assert.Equal("", c.GetName(keys[1]));
		Assert.Equal("", c.GetCharkey());
	}
}
