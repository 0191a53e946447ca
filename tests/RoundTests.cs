/*
 * Drives the passing of rounds, the log, saving and resuming, the end screens, the Ledger on its
 * own, client income while over capacity, and SaveLoad. A round passes after 8 seconds of
 * Host.Wait once the tutorial is hidden, and most tests wait 8.5 seconds to pass exactly one. The
 * Ledger test builds its objects by hand after Host.Reset and loads no level. The rest start from
 * Session.Play and reach components through Session.Get.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void NewGameStartsAtRoundOneAndARoundPassesAfterEightSeconds()
	{
		string screen = Session.NewGame();
		Assert.Contains("Round: 1", screen);
		Host.Wait(8.5f);
		// While the tutorial is open, the round doesn't advance.
		Assert.Contains("Round: 1", Host.Screen());
		Session.HideTutorial();
		Host.Wait(8.5f);
		// Once the tutorial is hidden, the same 8.5 seconds move the game to round 2.
		Assert.Contains("Round: 2", Host.Screen());
	}

	[Fact]
	public void LogShowsEachRoundsEntriesAndPagesBetweenRounds()
	{
		Session.Play();
		Host.Wait(8.5f);
		// The log opens on the newest round. Previous and Next page between rounds, and round 1
		// has income but no upkeep.
		string page2 = Session.Button("LogScreen");
		Assert.Contains("Report for Round 2", page2);
		Assert.Contains("Near Earth Network Upkeep", page2);
		Assert.Contains("[Previous]", page2);
		string page1 = Session.Click("Previous");
		Assert.Contains("Report for Round 1", page1);
		Assert.Contains("Government Income", page1);
		Assert.DoesNotContain("Upkeep", page1);
		Assert.Contains("No Science Transactions", page1);
		Assert.Contains("Report for Round 2", Session.Click("Next"));
		// The open log holds the round.
		Host.Wait(8.5f);
		Assert.Contains("Round: 2", Host.Screen());
	}

	[Fact]
	public void ResumedGameHasTheSavedRoundHoldingsStationsClientsAndResearch()
	{
		Session.Play();
		// One contract, 300 of each holding, r1 bought and a second station (WGS) online give the
		// save something of every kind.
		Session.Accept();
		Ledger ledger = Session.Get<Ledger>("_GameManager");
		ledger.SetHoldings(Currency.Credits, 300);
		ledger.SetHoldings(Currency.Science, 300);
		Session.Purchase("r1");
		Session.Get<NearEarthNetworkNode>("WGS").ActivateQuiet();
		// Every roll strikes, so one of the two stations is damaged when the round is saved.
		Session.Get<Rules>("_GameManager").baseDisasterChance = 100;
		Host.Wait(8.5f);
		NearEarthNetwork nen = Session.Get<NearEarthNetwork>("_Networks");
		// These values are read after the round's end, which is when the save is written, and
		// compared after reloading.
		int credits = ledger.GetHoldings(Currency.Credits), science = ledger.GetHoldings(Currency.Science);
		int capacity = nen.GetCapacityActual();
		Contract c = nen.GetContracts()[0];
		string client = c.name;
		int flown = c.turnsFlown;

		// Loading the menu level directly leaves the game without going through Help.
		Application.LoadLevel("MainMenu");
		Session.Frames();
		// Read back from the file, as a restart would.
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Session.Click("Alice");
		string screen = Session.Click("Resume!");

		Assert.Contains("Round: 2", screen);
		Assert.DoesNotContain("Events/", screen);
		ledger = Session.Get<Ledger>("_GameManager");
		nen = Session.Get<NearEarthNetwork>("_Networks");
		UpgradeManager um = Session.Get<UpgradeManager>("_GameManager");
		// Holdings, both stations, the one damaged station, the capacity, the client with its
		// turns flown, and r1 all come back as saved.
		Assert.Equal(new[] { credits, science }, new[] { ledger.GetHoldings(Currency.Credits), ledger.GetHoldings(Currency.Science) });
		Assert.Equal(2, nen.GetActiveNodes().Length);
		Assert.Single(nen.GetDisasters());
		Assert.Equal(capacity, nen.GetCapacityActual());
		Assert.Equal(client, nen.GetContracts().Single().name);
		Assert.Equal(flown, nen.GetContracts()[0].turnsFlown);
		Assert.True(((Upgrade)um.GetUpgrades()["r1"]).active);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void VictoryOrFailureShowsItsPictureThenTheMenuOffersANewGame(bool victory)
	{
		Session.Play();
		Host.Wait(8.5f);
		if (victory)
			Session.Purchase("in");
		else
			// Upkeep of 10 takes the credits below the floor at the round's end.
			Session.Get<Ledger>("_GameManager").SetHoldings(Currency.Credits, Session.Get<Rules>("_GameManager").minCredits + 5);
		Host.Wait(8.5f);
		Assert.Contains(victory ? "Events/WinScreen" : "Events/FailureScreen", Host.Screen());
		Assert.Contains("Main Menu", Session.Click("OK"));
		string profile = Session.Click("Alice");
		Assert.Contains("[Start new game!]", profile);
		// Only a victory adds a star to the profile.
		Assert.Equal(victory, profile.Contains("Victories: ★"));
	}

	[Fact]
	public void LedgerKeepsHoldingsPagesAndExpectedIncome()
	{
		Host.Reset();
		// The Ledger writes its holdings line into the Interface's GUITexts, so both must exist
		// before it runs.
		Interface gui = new GameObject("_Interface").AddComponent<Interface>();
		gui.creditsCount = new GameObject("Credits").AddComponent<GUIText>();
		gui.scienceCount = new GameObject("Science").AddComponent<GUIText>();
		Ledger ledger = new GameObject("_GameManager").AddComponent<Ledger>();

		// Each NewPage starts a round's list of transactions. Income adds and upkeep and outgo
		// subtract, so credits are 50 - 10 - 25 + 40 = 55.
		ledger.NewPage(1);
		ledger.NewTransaction(Currency.Credits, "Government Income", 50, TransactionType.Income);
		ledger.NewTransaction(Currency.Credits, "Upkeep", 10, TransactionType.Upkeep);
		ledger.NewTransaction(Currency.Science, "Sat", 6, TransactionType.Income);
		ledger.NewPage(2);
		ledger.NewTransaction(Currency.Credits, "Station", 25, TransactionType.Outgo);
		ledger.NewTransaction(Currency.Credits, "Sat", 40, TransactionType.ContractBonus);

		Assert.Equal(55, ledger.GetHoldings(Currency.Credits));
		Assert.Equal(6, ledger.GetHoldings(Currency.Science));
		Assert.Equal(new[] { "Government Income", "Upkeep" }, ledger.GetTransactions(Currency.Credits, 1).Select(e => e.name));
		// Outgo is kept positive and signed when printed.
		Assert.Equal(10, ledger.GetTransactions(Currency.Credits, 1)[1].amount);
		Assert.StartsWith("Upkeep:", ledger.GetTransactions(Currency.Credits, 1)[1].ToString());
		Assert.Contains("-10", ledger.GetTransactions(Currency.Credits, 1)[1].ToString());
		Assert.Equal(new[] { "Station", "Sat" }, ledger.GetTransactions(Currency.Credits, 2).Select(e => e.name));
		Assert.Empty(ledger.GetTransactions(Currency.Science, 2));
		// A page never opened gives an empty list.
		Assert.Empty(ledger.GetTransactions(Currency.Credits, 7));

		// One amount per source: a new amount replaces the source's old one, sources add up.
		ledger.SetExpectedIncomeFromSource(Currency.Credits, 5, Source.NEN);
		ledger.SetExpectedIncomeFromSource(Currency.Credits, -10, Source.NEN);
		// NEN's -10 replaced its earlier 5. Adding 12 from another source makes the total +2.
		Assert.Equal("Credits: 55 (-10)", gui.creditsCount.text);
		ledger.SetExpectedIncomeFromSource(Currency.Credits, 12, Source.StandardNetwork);
		Assert.Equal("Credits: 55 (+2)", gui.creditsCount.text);
	}

	[Fact]
	public void NoClientIncomeOrBonusWhileOverCapacity()
	{
		Session.Play();
		Session.Accept();
		NearEarthNetwork nen = Session.Get<NearEarthNetwork>("_Networks");
		Ledger ledger = Session.Get<Ledger>("_GameManager");
		NearEarthNetworkNode mila = Session.Get<NearEarthNetworkNode>("MILA");
		Contract c = nen.GetContracts().Single();
		// The one contract's required capacity is all that is in use.
		Assert.Equal(c.capacityRequired, nen.GetCapacityUsed());

		// Usage equal to capacity is within it.
		mila.capacityActual = c.capacityRequired;
		nen.CalcCapacity();
		Assert.Equal(0, nen.GetCapacityFree());
		int credits = ledger.GetHoldings(Currency.Credits);
		nen.RecordClientIncome();
		// At zero free capacity, the client still pays its credits per turn.
		Assert.Equal(credits + c.creditsPerTurn, ledger.GetHoldings(Currency.Credits));

		// One unit below the requirement puts the network over capacity.
		mila.capacityActual = c.capacityRequired - 1;
		nen.CalcCapacity();
		credits = ledger.GetHoldings(Currency.Credits);
		// The expected change is the upkeep alone.
		string screen = Session.Frames();
		Assert.Contains("over capacity", screen);
		Assert.Contains("Credits: " + credits + " (-10)", screen);
		int science = ledger.GetHoldings(Currency.Science);
		nen.RecordClientIncome();
		// Setting turns flown to the duration lets ReviewContracts complete the contract. Holdings
		// stay unchanged through both calls.
		c.turnsFlown = c.contractDuration;
		nen.ReviewContracts();
		Assert.Equal(new[] { credits, science }, new[] { ledger.GetHoldings(Currency.Credits), ledger.GetHoldings(Currency.Science) });
		// Each client still gets its (zero) entry, and the completed contract leaves.
		Assert.Equal(0, ledger.GetTransactions(Currency.Credits, 1).Last(e => e.name == c.name).amount);
		Assert.Equal(0, ledger.GetTransactions(c.bonusCurrency, 1).Single(e => e.type == TransactionType.ContractBonus).amount);
		Assert.Empty(nen.GetContracts());
	}

	[Fact]
	public void SaveLoadTurnsAwayEmptyOrBrokenSaves()
	{
		Session.Play();
		SaveLoad saveLoad = Session.Get<SaveLoad>("_GameManager");
		// Load returns false for a missing key, for a three-byte Base64 value, and for a key
		// removed by Clear. Save writes a non-empty string under its key.
		Assert.False(saveLoad.Load("missing"));
		PlayerPrefs.SetString("broken", Convert.ToBase64String(new byte[] { 1, 2, 3 }));
		Assert.False(saveLoad.Load("broken"));
		saveLoad.Save("kept");
		Assert.NotEmpty(PlayerPrefs.GetString("kept"));
		saveLoad.Clear("kept");
		Assert.False(saveLoad.Load("kept"));
	}
}
