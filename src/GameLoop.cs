using System;
using UnityEngine;

/// <summary>
/// Runs the game on _GameManager: begins the level (a saved game, or a new network), then ends a
/// round every roundLength seconds that pass while no screen, event picture or tutorial is open,
/// and ends the game on failure or victory.
/// </summary>
[Serializable]
public class GameLoop : MonoBehaviour
{
	// Read by RoundTimer in its Awake, so it has its value before this component's Awake runs.
	private float roundLength = 8.0f;
	// Unpaused seconds of the current round so far.
	private float roundTime;
	private int turn = 1;
	private Tier networkTier = Tier.Tier1;
	// Set by the open screens (EventScreen included) and by the tutorial; each has one flag, so a
	// Hide on a screen that is already hidden does no harm.
	private bool screenPaused;
	private bool tutorialPaused;
	// False until the level has begun and again once the game is won or lost, so no round passes
	// and nothing is saved after the end.
	private bool playing;
	private bool begun;

	private string charKey;
	private string saveKey;

	private Rules rules;
	private Character character;
	private Ledger ledger;
	private SaveLoad saveLoad;
	private Interface gui;
	private ClientOfferScreen offerScreen;
	private EventScreen eventScreen;
	private NearEarthNetwork nen;
	private RoundTimer roundTimer;

	/// <summary>
	/// The profession is set here because the stations read it in their Start.
	/// </summary>
	public void Awake()
	{
		rules = (Rules)GetComponent(typeof(Rules));
		character = (Character)GetComponent(typeof(Character));
		charKey = character.GetCharkey();
		saveKey = character.GetSavekey(charKey);
		rules.profession = character.GetProf(charKey);
	}

	public void Start()
	{
		ledger = (Ledger)GetComponent(typeof(Ledger));
		saveLoad = (SaveLoad)GetComponent(typeof(SaveLoad));
		GameObject interfaceObject = GameObject.Find("_Interface");
		gui = (Interface)interfaceObject.GetComponent(typeof(Interface));
		offerScreen = (ClientOfferScreen)interfaceObject.GetComponent(typeof(ClientOfferScreen));
		eventScreen = (EventScreen)interfaceObject.GetComponent(typeof(EventScreen));
		nen = (NearEarthNetwork)GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork));
		roundTimer = (RoundTimer)GameObject.Find("RoundTimer").GetComponent(typeof(RoundTimer));
	}

	public void Update()
	{
		// The level begins on the first frame, once every network and station has run its Start.
		if (!begun)
		{
			begun = true;
			BeginLevel();
			return;
		}
		if (GetRoundTimerPaused())
			return;
		roundTime += Time.deltaTime;
		if (roundTime >= roundLength)
		{
			roundTime = 0;
			EndRound();
		}
	}

	/// <summary>
	/// Resumes the character's saved game, or starts a new network: MILA, the government's
	/// starting credits, and the intro and NEN pictures, whose OK begins the tutorial.
	/// </summary>
	private void BeginLevel()
	{
		// Load sets the round, tier, holdings, upgrades, stations and clients; it makes no
		// transactions, so the first page can follow it and take the loaded round number.
		bool resumed = saveLoad.Load(saveKey);
		ledger.NewPage(turn);
		gui.UpdateTurn(turn);
		if (!resumed)
		{
			((NearEarthNetworkNode)GameObject.Find("MILA").GetComponent(typeof(NearEarthNetworkNode))).ActivateQuiet();
			// With MILA's upkeep of 10 this shows "Credits: 50 (-10)".
			ledger.NewTransaction(Currency.Credits, "Government Income", rules.governmentIncome, TransactionType.Income);
			eventScreen.ShowEvent(EventScreen.GameEvent.Intro);
			eventScreen.ShowEvent(EventScreen.GameEvent.NEN);
		}
		offerScreen.CreateOffer(networkTier);
		roundTimer.ResetBarLength();
		playing = true;
	}

	/// <summary>
	/// Opens the next round's ledger page, then settles the round on it: the Log opens on the
	/// current round, and the "Contract Completed" notice opens the Log, so the new page shows the
	/// upkeep, income and bonuses just recorded, and then the round's purchases.
	/// </summary>
	private void EndRound()
	{
		turn = checked(turn + 1);
		ledger.NewPage(turn);
		gui.UpdateTurn(turn);
		nen.RecordUpkeep();
		nen.RecordClientIncome();
		nen.UpdateClients();
		nen.ReviewContracts();
		if (ledger.GetHoldings(Currency.Credits) < rules.minCredits)
		{
			EndGame(EventScreen.GameEvent.Failure);
			return;
		}
		nen.CheckForDisaster();
		nen.CheckForSolarStorm();
		offerScreen.CreateOffer(networkTier);
		roundTimer.ResetBarLength();
		saveLoad.Save(saveKey);
		character.Touch(charKey);
	}

	/// <summary>
	/// Stops the rounds and clears the save, so the menu offers "Start new game!" for this
	/// character; the picture's OK returns to the main menu.
	/// </summary>
	private void EndGame(EventScreen.GameEvent ending)
	{
		playing = false;
		saveLoad.Clear(saveKey);
		eventScreen.ShowEvent(ending);
	}

	/// <summary>
	/// The Integrated Network upgrade's effect: the game is won.
	/// </summary>
	public void UnlockIntegratedNetwork()
	{
		character.SetVictoryCount(charKey, checked(character.GetVictoryCount(charKey) + 1));
		EndGame(EventScreen.GameEvent.Victory);
	}

	public int GetTurnNumber()
	{
		return turn;
	}

	public void SetTurnNumber(int turnNumber)
	{
		turn = turnNumber;
	}

	public Tier GetNetworkTier()
	{
		return networkTier;
	}

	public void SetNetworkTier(Tier tier)
	{
		networkTier = tier;
	}

	public float GetRoundLength()
	{
		return roundLength;
	}

	/// <summary>
	/// True while the round clock stands still; RoundTimer stops its bar on the same test.
	/// </summary>
	public bool GetRoundTimerPaused()
	{
		return !playing || screenPaused || tutorialPaused;
	}

	public void PauseForScreen()
	{
		screenPaused = true;
	}

	public void UnpauseForScreen()
	{
		screenPaused = false;
	}

	public void PauseForTutorial()
	{
		tutorialPaused = true;
	}

	public void UnpauseForTutorial()
	{
		tutorialPaused = false;
	}
}
