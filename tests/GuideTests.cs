/*
 * Plays through the tutorial, event pictures, keyboard focus and scene motion by pressing keys and
 * clicking, then checking the screen text that Session and Host return. Most tests start from
 * StartWithoutTutorial, which hides the tutorial so that a game runs with no window open. Child
 * returns a transform's first child, or its first child with a given name, for the motion checks.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial, the event pictures, keyboard control in the game and the scene's motion.
/// </summary>
public class GuideTests
{
	[Fact]
	public void TutorialBeginsAfterTheNenPictureStepsWithReturnOrItsButtonAndEndHidesIt()
	{
		// The tutorial starts on a new game. Return and Next both advance it, End ticks Hide
		// future tutorials, and the next Return closes the window.
		Session.NewGame();
		Assert.Contains("Welcome! This tutorial", Host.Screen());
		Assert.Contains("ultimate goal is to unlock the Integrated Network", Session.Key("Return"));
		Assert.Contains("consists of a Headquarters", Session.Click("Next"));
		Assert.Contains("[x] Hide future tutorials", Session.Key("End"));
		Assert.DoesNotContain("Hide future tutorials", Session.Key("Return"));
		// With no window open, 8.5 seconds of play must reach round 2.
		Host.Wait(8.5f);
		Assert.Contains("Round: 2", Host.Screen());
	}

	[Fact]
	public void ConditionNotMetKeepsThePromptUntilTwoClientsAreAccepted()
	{
		Tutorial tutorial = StartWithoutTutorial();
		// The Offers topic is shown directly. Pressing Return before two clients are accepted
		// keeps the prompt and adds Please accept more clients.
		tutorial.ShowTopic(Topics.Offers);
		Session.Frames();
		Assert.Contains("Go ahead and accept some clients.", Session.Click("Open the Offers screen"));
		string screen = Session.Key("Return");
		Assert.Contains("Go ahead and accept some clients.", screen);
		Assert.Contains("Please accept more clients", screen);
		Session.Click("Accept");
		Session.Click("Accept");
		screen = Session.Key("Return");
		Assert.DoesNotContain("Tutorial", screen);
		// The end function closed the Offers screen.
		Assert.DoesNotContain("[Close]", screen);
	}

	[Fact]
	public void PollsQueueTheirTopicAndHidingSkipsTheEndFunctionAndStopsPolls()
	{
		Session.NewGame();
		// Six Returns, two accepts, then six more Returns must leave no tutorial window open.
		for (int i = 0; i < 6; i++)
			Session.Key("Return");
		Session.Click("Accept");
		Session.Click("Accept");
		for (int i = 0; i < 6; i++)
			Session.Key("Return");
		Assert.DoesNotContain("Tutorial", Host.Screen());

		Ledger ledger = Session.Get<Ledger>("_GameManager");
		// A Credits income of 100 raises the ground station topic. Hiding it must not open the
		// Store, and a later Science income must raise no topic.
		ledger.NewTransaction(Currency.Credits, "Test", 100, TransactionType.Income);
		Assert.Contains("enough Credits for your second ground station", Session.Frames());
		string screen = Session.HideTutorial();
		Assert.DoesNotContain("Tutorial", screen);
		Assert.DoesNotContain("Store", screen);
		ledger.NewTransaction(Currency.Science, "Test", 100, TransactionType.Income);
		Assert.DoesNotContain("Tutorial", Session.Frames());
	}

	[Fact]
	public void EventPicturesStepWithOkOrSpaceAndVictoryReturnsToTheMenu()
	{
		Session.Menu();
		Host.Type("charname", "Alice");
		Session.Frames();
		// After a name is typed, Play! shows the welcome picture; Tab focuses OK and Space
		// activates it, and OK on the NEN picture starts the tutorial.
		Assert.Contains("Events/WelcomeScreen", Session.Click("Play!"));
		Assert.Contains(">[OK]", Session.Key("Tab"));
		Assert.Contains("Events/NENScreen", Session.Key("Space"));
		Assert.Contains("Welcome! This tutorial", Session.Click("OK"));

		// Purchasing in shows the win picture, whose OK returns to the main menu.
		Session.Purchase("in");
		Assert.Contains("Events/WinScreen", Session.Frames());
		Assert.Contains("Main Menu", Session.Click("OK"));
	}

	[Fact]
	public void QueuedEventsStepOneByOneAndTheLastOnesCallbackRunsOnOk()
	{
		StartWithoutTutorial();
		EventScreen events = Session.Get<EventScreen>("_Interface");
		// Three queued events must show one at a time, in order; the Failure picture appears while
		// still in round 1, and its OK leads to the main menu.
		events.ShowEvent(EventScreen.GameEvent.SN);
		events.ShowEvent(EventScreen.GameEvent.DSN);
		events.ShowEvent(EventScreen.GameEvent.Failure);
		Assert.Contains("Events/SNScreen", Session.Frames());
		Assert.Contains("Events/DSNScreen", Session.Click("OK"));
		string screen = Session.Click("OK");
		Assert.Contains("Events/FailureScreen", screen);
		Assert.Contains("Round: 1", screen);
		Assert.Contains("Main Menu", Session.Click("OK"));
	}

	[Fact]
	public void HotkeysOpenAndCloseEveryScreenAndTabArrowsAndSpaceWorkInThem()
	{
		StartWithoutTutorial();
		string[,] screens = {
			{"OffersScreen", "Offers"}, {"StoreScreen", "Store"}, {"LogScreen", "Log"},
			{"ManagementScreen", "Contract Management"}, {"UpgradeScreen", "Research"},
			{"RepairScreen", "Repairs"}, {"Help", "Help"}, {"Codex", "Codex"}
		};
		// Each row pairs a button object with its screen title. The first press must open a screen
		// that starts with the title, after carriage returns are removed; the second press must
		// close it, so [Close] is absent.
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			Assert.StartsWith(screens[i, 1] + "\n", Session.Button(screens[i, 0]).Replace("\r", ""));
			Assert.DoesNotContain("[Close]", Session.Button(screens[i, 0]));
		}

		Session.Button("OffersScreen");
		// After two Tabs, Space must activate the focused control and accept exactly one offer.
		Session.Key("Tab");
		Session.Key("Tab");
		Assert.Contains("Accepted!", Session.Key("Space"));
		Assert.Single(Session.Get<NearEarthNetwork>("_Networks").GetContracts());
		Assert.Contains("[Near Earth Network]  [SN]  [DSN]", Session.Button("StoreScreen"));
		// RightArrow must move the Store's selected network tab from the first one to the second.
		Assert.Contains("[NEN]  [Space Network]  [DSN]", Session.Key("RightArrow"));
		Session.Key("LeftShift+Tab");
		Assert.StartsWith("Research\n", Session.Key("Space").Replace("\r", ""));
	}

	[Fact]
	public void FocusCyclingWrapsBothWays()
	{
		StartWithoutTutorial();
		Session.Button("OffersScreen");
		// Focus wraps both ways: Shift+Tab reaches ClientOfferView2, Tab then reaches close, and a
		// second Tab from close wraps to ClientOfferView1.
		string[] steps = { "LeftShift+Tab", "Tab", "LeftShift+Tab", "Tab", "Tab" };
		string[] focused = { "ClientOfferView2", "close", "ClientOfferView2", "close", "ClientOfferView1" };
		for (int i = 0; i < steps.Length; i++)
		{
			Session.Key(steps[i]);
			Assert.Equal(focused[i], GUI.GetNameOfFocusedControl());
		}
	}

	[Fact]
	public void PlanetsAndSatellitesTurnLightsBlinkInTheCharactersColourAndHudPartsMove()
	{
		StartWithoutTutorial();
		Transform earth = GameObject.Find("Earth").transform;
		Transform moon = GameObject.Find("Moon").transform;
		Transform offered = Child(GameObject.Find("ClientOfferCamera1").transform);
		Light beacon = Child(GameObject.Find("MILA").transform, "Beacon").GetComponent<Light>();
		GUITexture roundBar = Session.Get<GUITexture>("RoundTimer");
		Quaternion earthTurn = earth.rotation;
		Vector3 moonAt = moon.position;
		Quaternion spin = offered.rotation;
		float light = beacon.intensity;
		float barWidth = roundBar.pixelInset.width;
		// Every value sampled above must change within one second, and the round bar must widen.
		Host.Wait(1);
		Assert.True(earth.rotation != earthTurn);
		Assert.True(moon.position != moonAt);
		Assert.True(offered.rotation != spin);
		Assert.NotEqual(light, beacon.intensity);
		Assert.True(beacon.color == new Color(1, 0.2f, 0.2f, 1));
		Assert.True(roundBar.pixelInset.width > barWidth);

		Session.Button("OffersScreen");
		Session.Click("Accept");
		Transform sat = Session.Get<NearEarthNetwork>("_Networks").GetContracts()[0].transform;
		Vector3 satAt = sat.position;
		GUITexture gauge = Session.Get<GUITexture>("CapacityBar");
		float gaugeHeight = gauge.pixelInset.height;
		Session.Frames(5);
		Assert.True(sat.position != satAt);
		Assert.True(gauge.pixelInset.height > gaugeHeight);

		Clickable store = Session.Get<Clickable>("ButtonStore");
		GUITexture storeBox = Session.Get<GUITexture>("ButtonStore");
		// Hovering must bring the Store button's alpha into 0.14 to 0.2 within half a second, and
		// leaving must fade it to zero or below. A click sets it to exactly 0.25 after one frame,
		// and it then decays.
		store.OnMouseEnter();
		Host.Wait(0.5f);
		Assert.InRange(storeBox.color.a, 0.14f, 0.2f);
		store.OnMouseExit();
		Host.Wait(0.5f);
		Assert.True(storeBox.color.a <= 0);
		Host.Hud("ButtonStore");
		Session.Frames(1);
		Assert.Equal(0.25f, storeBox.color.a);
		Session.Frames(5);
		Assert.True(storeBox.color.a < 0.25f);
	}

	/// <summary>
	/// A new game with the tutorial hidden at once: the game runs with no window open.
	/// </summary>
	static Tutorial StartWithoutTutorial()
	{
		Session.NewGame();
		// End ticks Hide future tutorials, and Return closes the tutorial window.
		Session.Key("End");
		Session.Key("Return");
		return Session.Get<Tutorial>("_Interface");
	}

	static Transform Child(Transform parent, string name = null)
	{
		// With name null, the first child is returned; otherwise the first child with that name is
		// returned, or null when no child matches.
		foreach (Transform t in parent)
			if (name == null || t.name == name)
				return t;
		return null;
	}
}
