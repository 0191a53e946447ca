/*
 * Holds the tunable game rules and turns raw numbers into adjusted ones: disaster chances,
 * capacity lost in a disaster, random disaster texts, and bonuses looked up by the chosen
 * profession.
 */
using UnityEngine;
using System;

public class Rules : MonoBehaviour
{		
	public bool debug;
	
	public int governmentIncome = 50;
	public int minCredits = -500;
	
	public int baseDisasterChance = 10;
	public int complexityDisasterChanceScalar = 2;
	public int disasterAttenuationPercent = 25;
	
	public int baseSolarStormChance = 5;
	
	/// <summary>
	/// Indexes every prof* array, each of which has four entries, so it must be 0 to 3.
	/// </summary>
	public int profession;
	int[] profRepairBonuses = new int[4] {0, 50, 0, 0};
	float[] profCapacityBonuses = new float[4] {0.0f, 0.0f, 0.2f, 0.0f};
	float[] profScienceBonuses = new float[4] {0.5f, 0.0f, 0.0f, 0.0f};
	float[] profCreditsBonuses = new float[4] {0.0f, 0.0f, 0.0f, 0.5f};
	
	string[] disasterDescriptions = new string[18] {
		"Gears have failed and the antenna can't be turned.",
		"Gears are slipping, affecting the antenna's stability.",
		"The antenna is slightly out of alignment.",
		"The antenna needs to be recalibrated.",
		"The power supply unit (PSU) has failed.",
		"The transmitter has failed.",
		"The receiver has failed.",
		"One of the components has failed.",
		"There is a bug in the controller code.",
		"A buffer overflow caused a segmentation fault.",
		"The scheduling software threw a null reference exception.",
		"There was a kernel panic in one of the auxiliary systems.",
		"A family of sparrows has settled in the dish.",
		"A pair of raccoons is messing with the wiring.",
		"A gang of ravens has moved in.",
		"A bear is poking around and causing trouble.",
		"The antenna is really dirty!",
		"What the heck is wrong with this thing?"
	};

	/// <summary>
	/// Chance grows linearly with network size: 6 nodes give 12 at the default scalar.
	/// </summary>
	public int GetComplexityDisasterChance(int numberOfNodes) {
		return numberOfNodes * complexityDisasterChanceScalar;	
	}
	
	public int GetBaseDisasterChance() {
		return baseDisasterChance;
	}
	
	public int DisasterAttenuate(int cap) {
		// Keeps (100 - percent) percent using integer division: 150 at 25 percent gives 11250 /
		// 100 = 112.
		return (cap * (100 - disasterAttenuationPercent)) / 100;
	}
	
	public string PickDisasterDescription() {
		return Pick(disasterDescriptions);
	}
	
	public int GetSolarStormChance() {
		return baseSolarStormChance;
	}
	
	string Pick(string[] choices) {
		// With int bounds, Random.Range excludes the maximum, so every index from 0 to Length - 1
		// can be picked.
		return choices[UnityEngine.Random.Range(0, choices.Length)];
	}
	
	public int GetProfRepairBonus() {
		return profRepairBonuses[profession];
	}
	
	public int GetProfAdjustedCapacity(int cap) {
		// The result is truncated: 150 at profession 2 gives 150 + 30 = 180.
		return (int)(cap + (cap * profCapacityBonuses[profession]));
	}
	
	public int GetProfAdjustedScience(int sci) {
		// The bonus is rounded rather than truncated: profession 0 turns 10 science into 10 + 5 =
		// 15.
		return sci + Mathf.RoundToInt(sci * profScienceBonuses[profession]);
	}
	
	public int GetProfAdjustedCredits(int credits) {
		return credits + Mathf.RoundToInt(credits * profCreditsBonuses[profession]);
	}
}
