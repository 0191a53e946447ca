/*
 * Tests client contracts end to end in a game driven by the Session and Host helpers. They cover
 * accepting offers, sorting and decommissioning in the contract list, picking scene objects,
 * notices, and how terminated satellites are removed. Assertions compare the NearEarthNetwork's
 * accepted contracts and used capacity with the text that Host.Screen returns. Other tests call
 * Host.Reset and build Contract components on their own GameObjects, with no game running, to
 * check ContractComparer ordering and the value ranges Contract.Initialize draws.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClientTests
{
	static NearEarthNetwork Nen()
	{
		// Tests read the accepted contracts and the used capacity from the NearEarthNetwork
		// component on the object named _Networks.
		return Session.Get<NearEarthNetwork>("_Networks");
	}

	// Runs frames until the screen shows text, at most that many seconds.
	static string WaitFor(string text, float seconds)
	{
		// The frame budget assumes 0.02 seconds per Host.Frame, so 10 seconds allows at most 500
		// frames. The loop stops early once the text appears, and the final screen is returned
		// either way, so the caller's assertion decides pass or fail.
		for (int i = 0; i < seconds / 0.02f && !Host.Screen().Contains(text); i++)
			Host.Frame();
		return Host.Screen();
	}

	static bool LinkShown(string objectName)
	{
		// A link counts as drawn when the named object's LineRenderer is enabled.
		return Session.Get<LineRenderer>(objectName).enabled;
	}

	[Fact]
	public void AcceptedOfferOrbitsEarthCountsCapacityAndVisionProcessingAddsAThirdOffer()
	{
		Session.Play();
		// Before any purchase the Offers screen has two offer views; the third one is expected
		// only after p2 is purchased at the end.
		string offers = Session.Hud("ButtonOffers");
		Assert.Contains("ClientOfferView2", offers);
		Assert.DoesNotContain("ClientOfferView3", offers);
		Assert.Contains("Accepted!", Session.Click("Accept"));
		Session.Click("Close");

		// Single throws unless exactly one contract exists, so this also checks that Accept added
		// one and only one.
		Contract c = Nen().GetContracts().Single();
		Assert.Equal("Earth Influence", c.transform.parent.name);
		// With a single contract, its capacityRequired alone must equal the used capacity, and the
		// HUD must show it before the slash.
		Assert.Equal(c.capacityRequired, Nen().GetCapacityUsed());
		Assert.Contains(c.capacityRequired + " /", Host.Screen());
		// The launched copy, not the offer original of the same name, is the one clicked.
		Host.Pick(c.name);
		Assert.Contains("Credits per Round: " + c.creditsPerTurn, Session.Frames());

		Session.Purchase("p2");
		Assert.Contains("ClientOfferView3", Session.Hud("ButtonOffers"));
	}

	[Fact]
	public void ContractListSortsByEachColumnSelectsAndDecommissions()
	{
		Session.Play();
		// Two contracts are enough, because each column check only compares which of the two names
		// appears first on screen.
		Contract[] contracts = Session.Accept(2);
		Session.Hud("ButtonContracts");
		// The Bonus key puts currency first: a Credits bonus of 90 gives 0 * 100000 + 90 = 90,
		// while a Science bonus of 10 gives 100010. The Name key maps every contract to 0, so the
		// ThenBy on name alone decides that order.
		var columns = new (string caption, Func<Contract, int> key)[] {
			("Capacity", c => c.capacityRequired), ("Credits/Rnd", c => c.creditsPerTurn),
			("Science/Rnd", c => c.sciencePerTurn), ("Bonus", c => (int)c.bonusCurrency * 100000 + c.bonusAmount),
			("Rounds Left", c => c.contractDuration - c.turnsFlown), ("Name", c => 0)
		};
		foreach (var column in columns)
		{
			string screen = Session.Click(column.caption);
			string[] expected = contracts.OrderBy(column.key).ThenBy(c => c.name).Select(c => c.name).ToArray();
			// Contract names appear in brackets; the first expected name must occur earlier in the
			// screen text, and the caption serves as the failure message.
			Assert.True(screen.IndexOf("[" + expected[0] + "]") < screen.IndexOf("[" + expected[1] + "]"), column.caption);
		}

		// The second contract is captured before the first is decommissioned, so it must then be
		// the only contract and the only source of used capacity.
		Contract kept = Nen().GetContracts()[1];
		// Clicking a contract's name selects it and shows a Decommission button; after
		// decommissioning, that button must be gone.
		Assert.Contains("[Decommission]", Session.Click(Nen().GetContracts()[0].name));
		Session.Click("Decommission");
		Assert.Equal(new[] { kept }, Nen().GetContracts());
		Assert.Equal(kept.capacityRequired, Nen().GetCapacityUsed());
		Assert.DoesNotContain("[Decommission]", Host.Screen());
	}

	[Fact]
	public void PickingShowsEachKindsTextAndSpaceNodesAndMissionsDrawTheirLinks()
	{
		Session.Play();
		Host.Pick("Headquarters");
		Assert.Contains("Base of operations", Session.Frames());
		Host.Pick("MILA");
		Assert.Contains("Merritt Island Launch Annex", Session.Frames());

		// Both space nodes are activated with ActivateQuiet before TDRS5 is picked, and picking
		// TDRS5 must enable its link line.
		Session.Get<SpaceNetworkNode>("WhiteSands").ActivateQuiet();
		Session.Get<SpaceNetworkNode>("TDRS5").ActivateQuiet();
		Host.Pick("TDRS5");
		Assert.Contains("TDRS 5", Session.Frames());
		Assert.True(LinkShown("TDRS5"));

		// After r4 is purchased, picking MissionICESat replaces the TDRS 5 text and moves the
		// drawn link from TDRS5 to the mission.
		Session.Purchase("r4");
		Host.Pick("MissionICESat");
		string screen = Session.Frames();
		Assert.Contains("ICESat", screen);
		Assert.DoesNotContain("TDRS 5", screen);
		Assert.False(LinkShown("TDRS5"));
		Assert.True(LinkShown("MissionICESat"));
	}

	[Fact]
	public void NoticesShowInTurnAndClickingOneOpensItsScreenWithItsButtonHighlighted()
	{
		Session.Play();
		// With baseDisasterChance at 100, the test expects a Disaster has struck notice within the
		// ten seconds waited below.
		Session.Get<Rules>("_GameManager").baseDisasterChance = 100;
		Session.Purchase("r1", "r2");
		// Two purchases produce two research notices. At first only the Research Completed one is
		// shown, and the Ka-band one must follow within ten seconds.
		string screen = Session.Frames();
		Assert.Contains("Research Completed", screen);
		Assert.DoesNotContain("Ka-band", screen);
		Assert.Contains("Ka-band", WaitFor("Ka-band", 10));

		WaitFor("Disaster has struck", 10);
		Session.Frames(5);
		// The disaster notice must raise the Repairs button's alpha above zero, while the Store
		// button's alpha stays at exactly zero.
		Assert.True(Session.Get<GUITexture>("ButtonRepairs").color.a > 0);
		Assert.Equal(0, Session.Get<GUITexture>("ButtonStore").color.a);
		Assert.Contains("Repairs", Session.Click("Disaster has struck"));
	}

	// A contract on an object of its own, outside a game.
	static Contract MakeContract(string name, int capacity, int credits, int science, int duration, int flown, int bonus, Currency currency)
	{
		// Each contract gets its own GameObject, and every value the comparer or tests read is set
		// explicitly.
		Contract c = new GameObject(name).AddComponent<Contract>();
		c.capacityRequired = capacity;
		c.creditsPerTurn = credits;
		c.sciencePerTurn = science;
		c.contractDuration = duration;
		c.turnsFlown = flown;
		c.bonusAmount = bonus;
		c.bonusCurrency = currency;
		return c;
	}

	[Theory]
	[InlineData("name", 1)]
	[InlineData("capacity", -1)]
	[InlineData("credits", -1)]
	[InlineData("science", -1)]
	[InlineData("bonus", -1)]
	[InlineData("turns", -1)]
	[InlineData("nonsense", 1)]
	public void ComparerOrdersByItsColumnBothWaysAndBreaksTiesByName(string column, int sign)
	{
		// The scene is reset first, because these contracts are built without a game.
		Host.Reset();
		// Zulu is lower on every column but the name; it has 3 rounds left against 4, though it has
		// flown more rounds of a longer contract.
		Contract low = MakeContract("Zulu", 20, 5, 2, 10, 7, 10, Currency.Credits);
		Contract high = MakeContract("Alpha", 30, 9, 6, 5, 1, 40, Currency.Credits);
		Contract tie = MakeContract("Bravo", 20, 5, 2, 10, 7, 10, Currency.Credits);
		// A sign of 1 means Zulu sorts after Alpha, which is expected for the name column and for
		// an unknown column name. Every other column puts the lower values first and gives -1.
		ContractComparer comparer = new ContractComparer(column);
		Assert.Equal(sign, Math.Sign(comparer.Compare(low, high)));
		Assert.Equal(-sign, Math.Sign(comparer.Compare(high, low)));
		// Bravo matches Zulu on every value except its name, so Bravo coming first shows that ties
		// are broken by ascending name.
		Assert.True(comparer.Compare(tie, low) < 0);
	}

	[Fact]
	public void BonusSortsCreditsBeforeScienceAndOnlyContractsCompare()
	{
		Host.Reset();
		Contract credits = MakeContract("Zulu", 20, 5, 2, 10, 0, 90, Currency.Credits);
		Contract science = MakeContract("Alpha", 20, 5, 2, 10, 0, 10, Currency.Science);
		// A Credits bonus of 90 sorts before a Science bonus of 10, so currency outranks amount.
		Assert.True(new ContractComparer("bonus").Compare(credits, science) < 0);
		// Assert.Throws requires exactly System.Exception, so comparing a Contract with a string
		// must throw that type and not a subclass.
		Assert.Throws<Exception>(() => new ContractComparer("name").Compare(credits, "Alpha"));
	}

	[Theory]
	[InlineData(Tier.Tier1, 0)]
	[InlineData(Tier.Tier2, 3)]
	[InlineData(Tier.Tier3, 1)]
	public void InitializeDrawsEachValueFromItsTiersRangeWithTheProfessionBonus(Tier tier, int profession)
	{
		Host.Reset();
		GameObject gm = new GameObject("_GameManager");
		ContractLimits l = gm.AddComponent<ContractLimits>();
		Rules rules = gm.AddComponent<Rules>();
		rules.profession = profession;
		Contract c = new GameObject("Client").AddComponent<Contract>();
		// The tier's enum value indexes every ContractLimits array. Credits and science bounds
		// pass through the profession adjustment, while capacity and duration use the raw limits.
		int t = (int)tier;
		bool[] currencies = new bool[2];
		// Over 300 draws, both bonus currencies must appear at least once; the bool array is
		// indexed by the enum values 0 and 1.
		for (int i = 0; i < 300; i++)
		{
			c.Initialize(tier);
			Assert.InRange(c.creditsPerTurn, rules.GetProfAdjustedCredits(l.creditsMin[t]), rules.GetProfAdjustedCredits(l.creditsMax[t]));
			Assert.InRange(c.sciencePerTurn, rules.GetProfAdjustedScience(l.scienceMin[t]), rules.GetProfAdjustedScience(l.scienceMax[t]));
			Assert.InRange(c.capacityRequired, l.capacityMin[t], l.capacityMax[t]);
			Assert.InRange(c.contractDuration, l.durationMin[t], l.durationMax[t]);
			if (c.bonusCurrency == Currency.Credits)
				Assert.InRange(c.bonusAmount, rules.GetProfAdjustedCredits(l.bonusCreditsMin[t]), rules.GetProfAdjustedCredits(l.bonusCreditsMax[t]));
			else
				Assert.InRange(c.bonusAmount, rules.GetProfAdjustedScience(l.bonusScienceMin[t]), rules.GetProfAdjustedScience(l.bonusScienceMax[t]));
			currencies[(int)c.bonusCurrency] = true;
		}
		Assert.All(currencies, Assert.True);
	}

	[Theory]
	[InlineData(Satellite.TerminationType.Complete)]
	[InlineData(Satellite.TerminationType.Decommission)]
	public void CompletedSatellitesVanishAtOnceAndDecommissionedOnesDriftOutFirst(Satellite.TerminationType type)
	{
		Session.Play();
		Contract c = Session.Accept()[0];
		Host.Pick(c.name);
		Host.Wait(1.5f);
		// The distance from the parent is recorded 1.5 seconds after picking and serves as the
		// baseline for the drift check.
		float height = c.transform.localPosition.magnitude;
		Nen().Terminate(c, type);
		Assert.Empty(Nen().GetContracts());
		Assert.Equal(0, Nen().GetCapacityUsed());

		Host.Wait(1);
		bool shown = c.GetComponentsInChildren(typeof(MeshRenderer)).All(r => ((Renderer)r).enabled);
		Assert.Equal(type == Satellite.TerminationType.Decommission, shown);
		// One second later, a decommissioned satellite is still visible and farther than 1.5 times
		// the recorded distance, while a completed one is hidden.
		Assert.Equal(type == Satellite.TerminationType.Decommission, c.transform.localPosition.magnitude > height * 1.5f);
		// A completed satellite is deselected at once, a decommissioned one when it vanishes.
		Assert.Equal(type == Satellite.TerminationType.Decommission, Host.Screen().Contains(c.name));
		Host.Wait(5.5f);
		// A destroyed UnityEngine.Object converts to false, so after 5.5 more seconds both kinds
		// must be destroyed.
		Assert.False(c);
		Assert.DoesNotContain(c.name, Host.Screen());
	}
}
