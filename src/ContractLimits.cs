using UnityEngine;

/// <summary>
/// The ranges client contracts are drawn from, one entry per Tier (indexed by (int)Tier, so each
/// array holds three values). Both ends are inclusive. UpgradeManager scales them as research
/// completes, so they only shape contracts offered afterwards.
/// </summary>
public class ContractLimits : MonoBehaviour
{
	// Per-round income. A Tier1 station costs 10 upkeep and holds about three Tier1 clients, so
	// a first network earns a little over its upkeep.
	public int[] creditsMin = new int[3] {4, 8, 14};
	public int[] creditsMax = new int[3] {10, 16, 26};
	public int[] scienceMin = new int[3] {2, 5, 8};
	public int[] scienceMax = new int[3] {6, 10, 16};
	
	// Completion bonus, paid once in the contract's bonus currency.
	public int[] bonusCreditsMin = new int[3] {20, 40, 80};
	public int[] bonusCreditsMax = new int[3] {50, 90, 160};
	public int[] bonusScienceMin = new int[3] {10, 25, 50};
	public int[] bonusScienceMax = new int[3] {30, 55, 100};
	
	// Capacity used while flying, against stations of 100, 150 and 200 capacity.
	public int[] capacityMin = new int[3] {20, 30, 40};
	public int[] capacityMax = new int[3] {45, 60, 80};
	
	// Contract length in rounds; no research changes it.
	public int[] durationMin = new int[3] {5, 6, 8};
	public int[] durationMax = new int[3] {10, 12, 15};
}
