using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A client's contract, a component on the client's satellite. Its name is the satellite object's
/// name; NearEarthNetwork pays, progresses, saves and ends it each round.
/// </summary>
[Serializable]
public class Contract : MonoBehaviour
{
	public string description;
	public int creditsPerTurn;
	public int sciencePerTurn;
	public int capacityRequired;
	public int contractDuration;
	public int bonusAmount;
	public Currency bonusCurrency;
	public int turnsFlown;
	public Satellite sat;

	public void Awake()
	{
		sat = (Satellite)GetComponent(typeof(Satellite));
	}

	/// <summary>
	/// Draws the contract's numbers from the limits for tier t. The profession bonuses apply to the
	/// per-round income and to the bonus of the matching currency; capacity and duration are not
	/// adjusted.
	/// </summary>
	public virtual void Initialize(Tier t)
	{
		GameObject gm = GameObject.Find("_GameManager");
		ContractLimits limits = (ContractLimits)gm.GetComponent(typeof(ContractLimits));
		Rules rules = (Rules)gm.GetComponent(typeof(Rules));
		int i = (int)t;
		// The int overload of Random.Range excludes its maximum, so 1 is added to include it.
		creditsPerTurn = rules.GetProfAdjustedCredits(Random.Range(limits.creditsMin[i], limits.creditsMax[i] + 1));
		sciencePerTurn = rules.GetProfAdjustedScience(Random.Range(limits.scienceMin[i], limits.scienceMax[i] + 1));
		capacityRequired = Random.Range(limits.capacityMin[i], limits.capacityMax[i] + 1);
		contractDuration = Random.Range(limits.durationMin[i], limits.durationMax[i] + 1);
		// Either currency is equally likely.
		bonusCurrency = (Currency)Random.Range(0, 2);
		if (bonusCurrency == Currency.Credits)
			bonusAmount = rules.GetProfAdjustedCredits(Random.Range(limits.bonusCreditsMin[i], limits.bonusCreditsMax[i] + 1));
		else
			bonusAmount = rules.GetProfAdjustedScience(Random.Range(limits.bonusScienceMin[i], limits.bonusScienceMax[i] + 1));
		turnsFlown = 0;
	}

	/// <summary>
	/// Called by NearEarthNetwork.Enlist: the satellite takes this contract for its selection text
	/// and leaves its offer pose for an orbit around Earth.
	/// </summary>
	public virtual void Launch()
	{
		sat.SetContract(this);
		sat.StartCoroutine(sat.BeginOrbit());
	}

	/// <summary>
	/// Called by NearEarthNetwork.Terminate; the satellite plays out its end and destroys itself.
	/// </summary>
	public virtual void Terminate(Satellite.TerminationType t)
	{
		sat.StartCoroutine(sat.Terminate(t));
	}

	/// <summary>
	/// Counts one flown round; ReviewContracts completes the contract once turnsFlown reaches
	/// contractDuration.
	/// </summary>
	public virtual void UpdateProgress()
	{
		turnsFlown = checked(turnsFlown + 1);
	}

	/// <summary>
	/// The contract's text; full puts the description, which already begins with the name, in
	/// place of the name. A restored contract has no description and shows its name.
	/// </summary>
	public virtual string Display(bool full)
	{
		string txt = (full && !string.IsNullOrEmpty(description) ? description : name) + "\n";
		txt += "\nCredits per Round: " + creditsPerTurn
			+ "\nScience per Round: " + sciencePerTurn
			+ "\nCapacity: " + capacityRequired
			+ "\nDuration: " + contractDuration + " rounds"
			+ "\nBonus: " + bonusAmount + " " + bonusCurrency;
		return txt;
	}
}
