/*
 * Drives the store, the research tree, upgrade availability and effects, disasters and repairs,
 * and the network unlock pictures, each test starting from Session.Play. Three helpers set state
 * without the screens. Hold overwrites both holdings on the Ledger. Own brings stations online
 * quietly by object name. IsAvailable returns the UpgradeManager's reason string for an upgrade
 * key, which is empty when the upgrade can be bought. Checks read the drawn text for captions,
 * holdings with their expected change, and capacity shown as used over total.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static void Hold(int credits, int science)
	{
		// SetHoldings replaces a balance rather than adding to it. For example, Hold(150, 0) and a
		// 100-credit station leave "Credits: 50".
		Ledger ledger = Session.Get<Ledger>("_GameManager");
		ledger.SetHoldings(Currency.Credits, credits);
		ledger.SetHoldings(Currency.Science, science);
	}

	// Brings stations online without buying them.
	static void Own(params string[] stations)
	{
		foreach (string s in stations)
		{
			// A name whose object has no NearEarthNetworkNode is taken as a Deep Space Network
			// node, found again through Session.Get.
			Component node = GameObject.Find(s).GetComponent<NearEarthNetworkNode>();
			if (node) ((NearEarthNetworkNode)node).ActivateQuiet();
			else Session.Get<DeepSpaceNetworkNode>(s).ActivateQuiet();
		}
	}

	static string IsAvailable(string upgrade)
	{
		UpgradeManager upgrades = Session.Get<UpgradeManager>("_GameManager");
		// Upgrades are looked up by key and cast to Upgrade. The reason returned is one string,
		// with a newline between its two lines.
		return upgrades.IsAvailable((Upgrade)upgrades.GetUpgrades()[upgrade]);
	}

	[Fact]
	public void StoreSellsUnlockedStationsAndRefusesLockedOrUnaffordableOnes()
	{
		Session.Play();
		string nen = Session.Button("StoreScreen");
		Assert.Contains("Alaska Satellite Facility", nen);
		// At the start, ASF is listed as locked with no capacity and no buy button, only its
		// 100-credit requirement.
		Assert.Contains("LOCKED  LOCKED  Capacity: ---", nen);
		Assert.Contains("Requires 100 Credits", nen);
		Assert.DoesNotContain("[100 Credits]", nen);
		Assert.Contains("This network node is currently locked.", Session.Click("SN"));
		Assert.Contains("[Go to the Research screen]", Session.Click("DSN"));
		Session.Click("NEN");
		Hold(150, 0);
		string bought = Session.Click("100 Credits");
		Assert.Contains("Purchased", bought);
		// With 150 credits, buying ASF leaves 50. The expected change doubles to -20, against the
		// -10 upkeep of MILA alone. Capacity grows to 200 from MILA's 100.
		Assert.Contains("Credits: 50 (-20)", bought);
		Assert.Contains("0 /\n200", bought);
		Session.Click("Close");

		// Setting Tier2 directly opens the SN tab. White Sands costs 800, and Guam needs White
		// Sands first.
		Session.Get<GameLoop>("_GameManager").SetNetworkTier(Tier.Tier2);
		Session.Button("StoreScreen");
		Assert.Contains("Requires 800 Credits", Session.Click("SN"));
		Assert.Contains("This node requires White Sands Complex.", Session.Click("Guam Remote Ground Terminal"));
		// From a focused purchase the keys move to a node that can't be bought yet; Space then does nothing.
		Hold(1000, 0);
		Session.Click("White Sands Complex");
		Session.Key("Tab");
		// The second Tab puts focus on White Sands' purchase button, shown as ">[800 Credits]".
		Assert.Contains(">[800 Credits]", Session.Key("Tab"));
		Assert.Contains("This node requires White Sands Complex.", Session.Key("DownArrow"));
		Assert.Contains("This node requires White Sands Complex.", Session.Key("Space"));
		// Pressing Space on a node that can't be bought writes nothing containing "Error:" to
		// standard error.
		Assert.DoesNotContain("Error:", Session.Errors());
	}

	[Fact]
	public void ResearchScreenSaysWhyAnUpgradeIsUnavailableAndBuysIt()
	{
		Session.Play();
		Session.Button("UpgradeScreen");
		// The tree starts at Ka-band (column 1, row 1); Antenna Arrays is below it.
		Assert.Contains("Antenna Arrays", Session.Key("DownArrow"));
		Assert.Contains("Missing prerequisites", Host.Screen());
		// Back on Ka-band, the only failing check is cost, since 50 starting credits are too few.
		Assert.Contains("Insufficient resources", Session.Key("UpArrow"));
		Session.Key("DownArrow");
		Session.Key("RightArrow");
		// One DownArrow and two RightArrows reach Detector Development, which needs more NEN
		// nodes.
		string detector = Session.Key("RightArrow");
		Assert.Contains("Detector Development", detector);
		Assert.Contains("Insufficient infrastructure\nBuild more NEN nodes", detector);
		// With ASF online, plus 50 credits and 100 Science, the upgrade can be bought.
		Own("ASF");
		Hold(50, 100);
		Assert.Contains("[Purchase]", Session.Frames());
		string done = Session.Click("Purchase");
		Assert.Contains("Already Researched", done);
		// The purchase costs 20 credits (50 to 30) and 60 Science (100 to 40). Capacity rises from
		// the 200 of two stations to 240.
		Assert.Contains("Credits: 30", done);
		Assert.Contains("Science: 40", done);
		Assert.Contains("0 /\n240", done);
	}

	[Fact]
	public void AvailabilityReportsTheLastFailingCheckPrerequisitesOverInfrastructureOverCost()
	{
		Session.Play();
		// Only cost fails for r2, only infrastructure for o1, and r3 lacks prerequisites. Where
		// several fail, the reason reported is the prerequisite one, checked last.
		Assert.Equal("Insufficient resources", IsAvailable("r2"));
		Assert.Equal("Insufficient infrastructure\nBuild more NEN nodes", IsAvailable("o1"));
		Assert.Equal("Missing prerequisites", IsAvailable("r3"));
		// After these three stations, o3 reports SN nodes as the shortfall.
		Own("ASF", "MGS", "WGS");
		Assert.Equal("Insufficient infrastructure\nBuild more SN nodes", IsAvailable("o3"));
		// After four more stations, i4 still reports too few DSN nodes.
		Own("SvalSat", "Esrange", "Inuvik", "Santiago");
		Assert.Equal("Insufficient infrastructure\nBuild more DSN nodes", IsAvailable("i4"));
		Hold(1000, 1000);
		// With 1000 of each, r2 has nothing failing, but r3 still lacks r1.
		Assert.Equal(string.Empty, IsAvailable("r2"));
		Assert.Equal("Missing prerequisites", IsAvailable("r3"));
		Session.Purchase("r1");
		Assert.Equal(string.Empty, IsAvailable("r3"));
		// r1 costs 20 credits, so 1000 becomes 980.
		Assert.Equal(980, Session.Get<Ledger>("_GameManager").GetHoldings(Currency.Credits));
	}

	[Fact]
	public void UpgradeEffectsScaleLimitsRaiseTheTierUnlockMissionsAndPayTheAutonomousBonus()
	{
		Session.Play();
		GameLoop loop = Session.Get<GameLoop>("_GameManager");
		ContractLimits limits = Session.Get<ContractLimits>("_GameManager");
		// After r1 and r3, the contract limit arrays hold these per-entry values.
		Session.Purchase("r1", "r3");
		Assert.Equal(new[] { 24, 48, 96 }, limits.bonusCreditsMin);
		Assert.Equal(new[] { 16, 24, 32 }, limits.capacityMin);
		Assert.Equal(Tier.Tier1, loop.GetNetworkTier());
		Assert.False(Session.Get<Mission>("MissionISS").activated);
		// p3 raises the tier to Tier2 and activates the ISS mission. r2 afterwards leaves the tier
		// unchanged.
		Session.Purchase("p3");
		Assert.Equal(Tier.Tier2, loop.GetNetworkTier());
		Assert.True(Session.Get<Mission>("MissionISS").activated);
		Session.Purchase("r2");
		Assert.Equal(Tier.Tier2, loop.GetNetworkTier());

		// One accepted contract gives RecordClientIncome a client. After p4, that call logs an
		// "Autonomous Systems Bonus" of 2 credits in the current turn.
		Session.Accept();
		Session.Purchase("p4");
		Assert.Equal(Tier.Tier3, loop.GetNetworkTier());
		Assert.True(Session.Get<Mission>("MissionMRO").activated);
		Session.Get<NearEarthNetwork>("_Networks").RecordClientIncome();
		Entry bonus = Session.Get<Ledger>("_GameManager").GetTransactions(Currency.Credits, loop.GetTurnNumber())
			.Single(e => e.name == "Autonomous Systems Bonus");
		Assert.Equal(2, bonus.amount);
	}

	[Fact]
	public void DisasterLowersAStationsCapacityAndTheRepairScreenPaysForItsRepair()
	{
		Session.Play();
		// With a disaster chance of 100, the round's end damages MILA to 75 of 100. The 0% repair
		// chance follows from 0 Science for a Scientist.
		Session.Get<Rules>("_GameManager").baseDisasterChance = 100;
		Host.Wait(8.5f);
		Assert.Contains("Round: 2", Host.Screen());
		Assert.Contains("0 /\n75", Host.Screen());
		Assert.Contains("Merritt Island Launch Annex  Merritt Island, Florida  Capacity: 75 / 100", Session.Hud("ButtonRepairs"));
		string options = Session.Click("Merritt Island Launch Annex");
		Assert.Contains("Cost: 25 Credits", options);
		Assert.Contains("Chance: 0%", options);
		string repaired = Session.Click("Pay for Repair");
		Assert.Contains("There are no affected ground stations at this time.", repaired);
		// 50 credits less the round's upkeep of 10 is 40, and the 25-credit repair leaves 15.
		Assert.Contains("Credits: 15", repaired);
		Assert.Contains("0 /\n100", repaired);
	}

	[Fact]
	public void DisastersStrikeUndamagedStationsAndFailedGamblesRaiseTheRepairCostUntilNoAttemptIsLeft()
	{
		Session.Play("Technologist");
		Rules rules = Session.Get<Rules>("_GameManager");
		NearEarthNetwork nen = Session.Get<NearEarthNetwork>("_Networks");
		NearEarthNetworkNode mila = Session.Get<NearEarthNetworkNode>("MILA");
		// With both chance terms at zero, no disaster happens.
		rules.baseDisasterChance = 0;
		rules.complexityDisasterChanceScalar = 0;
		nen.CheckForDisaster();
		Assert.Empty(nen.GetDisasters());
		rules.baseDisasterChance = 100;
		// Two checks at 100 damage MILA only once. Being the only station, it is already damaged
		// at the second check.
		nen.CheckForDisaster();
		nen.CheckForDisaster();
		Assert.Same(mila, nen.GetDisasters().Single());
		Assert.Equal(75, nen.GetCapacityActual());

		// The chance is a twentieth of the Science plus the Technologist's 50, shown capped at 95.
		Session.Button("RepairScreen");
		// The chance with 0 Science is 0/20 + 50 = 50%.
		Assert.Contains("Chance: 50%", Session.Click("Merritt Island Launch Annex"));
		Session.Click("Close");
		// Each failed gamble adds 15 to the cost: 25, 40, 55, 70, 85, 100.
		foreach (int cost in new[] { 40, 55, 70, 85, 100 })
		{
			Assert.False(mila.GambleOnRepair(-1));
			Assert.Equal(cost, mila.costToRepair);
		}
		string spent = Session.Button("RepairScreen");
		// At a cost of 100 with 50 credits, the repair screen refuses an attempt.
		Assert.Contains("Unable to attempt", spent);
		Assert.Contains("You do not have enough credits for the repair.", spent);
		Session.Click("Close");

		// A gamble with 100 succeeds and resets the cost to 25.
		Assert.True(mila.GambleOnRepair(100));
		Assert.Equal(25, mila.costToRepair);
		// At the 95 shown an attempt now and then fails: the draw is 0 to 99.
		Hold(50, 1000);
		// 1000 Science gives 1000/20 + 50 = 100, which is shown capped at 95.
		Assert.Contains("Chance: 95%", Session.Button("RepairScreen"));
		Session.Click("Close");
		// The loop stops at the first failed attempt, which raises the cost to 40. MILA is damaged
		// again before each try. The chance of 400 successes in a row is 0.95^400, about one in a
		// billion.
		for (int i = 0; i < 400 && mila.costToRepair == 25; i++)
		{
			if (!mila.disaster)
				nen.CheckForDisaster();
			Session.Button("RepairScreen");
			Session.Click("Merritt Island Launch Annex");
			if (Session.Click("Attempt to Fix").Contains("There are no affected ground stations at this time."))
				Assert.Equal(100, nen.GetCapacityActual());
			Session.Click("Close");
		}
		Assert.Equal(40, mila.costToRepair);
		// Attempts to fix, unlike Pay for Repair, leave the 50 credits as they were.
		Assert.Equal(50, Session.Get<Ledger>("_GameManager").GetHoldings(Currency.Credits));
	}

	[Fact]
	public void NetworkUnlockPicturesShowOnceAndDeepSpaceStationsAreSoldCountedAndKeptOnResume()
	{
		Session.Play();
		// Seven stations and 5000 of each let o2 through o4 be bought in turn.
		Own("ASF", "MGS", "WGS", "SvalSat", "Esrange", "Inuvik", "Santiago");
		Hold(5000, 5000);
		Session.Purchase("o2");
		string sn = Session.Frames();
		Assert.Contains("Events/SNScreen", sn);
		Assert.Contains("You have unlocked the Space", sn);
		// After OK, the SN picture doesn't come back. The same holds below for the DSN picture.
		Assert.DoesNotContain("Events/", Session.Click("OK"));
		Session.Purchase("o3", "o4");
		Assert.Contains("Events/DSNScreen", Session.Frames());
		Assert.DoesNotContain("Events/", Session.Click("OK"));

		Session.Button("StoreScreen");
		Assert.Contains("Goldstone Deep Space Communications Complex", Session.Click("DSN"));
		Assert.Contains("Purchased", Session.Click("1000 Credits"));
		Session.Click("Close");
		// One bought DSN station is too few for i4, and two more make it buyable.
		Assert.Equal("Insufficient infrastructure\nBuild more DSN nodes", IsAvailable("i4"));
		Own("Madrid", "Canberra");
		Assert.Equal(string.Empty, IsAvailable("i4"));
		Session.Purchase("i4");
		Session.Button("Codex");
		Session.Click("Missions");
		Assert.Contains("Network: Deep Space Network", Session.Click("Kepler"));
		// After i4, Kepler is marked as selected.
		Assert.True(Session.Get<Mission>("MissionKepler").selected);
		Session.Click("Close");

		// One round passes, so the DSN stations and tier are saved.
		Host.Wait(8.5f);
		Session.ReturnToMenu();
		Assert.Contains("Deep Space Network: 100%", Session.Click("Alice"));
		// Resuming shows no unlock picture again, and keeps three DSN nodes and Tier3.
		Assert.DoesNotContain("Events/", Session.Click("Resume!"));
		Assert.DoesNotContain("Events/", Session.Frames());
		Assert.Equal(3, Session.Get<DeepSpaceNetwork>("_Networks").GetActiveNodes().Length);
		Assert.Equal(Tier.Tier3, Session.Get<GameLoop>("_GameManager").GetNetworkTier());
	}
}
