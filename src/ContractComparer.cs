using System;
using System.Collections;

/// <summary>
/// Sorts Contract objects for Array.Sort by the field named in the constructor; ties on a numeric
/// field fall back to name, so the order is always total and repeatable.
/// </summary>
[System.Serializable]
public class ContractComparer : IComparer
{
	// The field we are currently sorting upon. Values can be:
	// name, credits, science, capacity, turns, bonus
	private string sort;

	public ContractComparer(string s)
	{
		sort = "name";
		// The "name" default is overwritten at once; an unknown key still ends in the name sort at
		// the bottom of Compare.
		sort = s;
	}
	public virtual int Compare(Object x, Object y)
	{
		// Anything that is not a Contract, null included, throws rather than sorting to one end.
		if (! (x is Contract) || ! (y is Contract))
			throw new Exception("ContractComparer only compares Contracts");
		 // Both arguments are already known to be Contracts here, so the coercion only changes the
		 // static type.
		 var a = (Contract) Boo.Lang.Runtime.RuntimeServices.Coerce(x, typeof (Contract));
		 var b = (Contract) Boo.Lang.Runtime.RuntimeServices.Coerce(y, typeof (Contract));
		 var r = 0; // comparison result;
		if (sort == "name")
			r = a.name.CompareTo(b.name);
		else if (sort == "credits")	
		{ // By creditsPerTurn
			if (a.creditsPerTurn == b.creditsPerTurn)
				r = a.name.CompareTo(b.name); // then alphabetically:nested tie
			else
				r = a.creditsPerTurn.CompareTo(b.creditsPerTurn);
		}
		else if (sort == "science")
		{ // By sciencePerTurn
			if (a.sciencePerTurn == b.sciencePerTurn)
				r = a.name.CompareTo(b.name); // then alphabetically:nested tie
			else
				r = a.sciencePerTurn.CompareTo(b.sciencePerTurn);
		}
		else if (sort == "turns")
		{	// Turns remaining
			// Sorts by turns remaining, not turns flown: duration 10 with 7 flown ranks before
			// duration 5 with 1 flown, since 3 is less than 4.
			if ((a.contractDuration - a.turnsFlown) == (b.contractDuration - b.turnsFlown))
				r = a.name.CompareTo(b.name); // then alphabetically:nested tie
			else
				r = (a.contractDuration - a.turnsFlown).CompareTo((b.contractDuration - b.turnsFlown));
		}
		else if (sort == "capacity")
		{ // capacityRequired
			if (a.capacityRequired == b.capacityRequired)
				r = a.name.CompareTo(b.name); // then alphabetically:nested tie
			else
				r = a.capacityRequired.CompareTo(b.capacityRequired);
		}
		else if (sort == "bonus")
		{ // First by currency type
			// Bonus sort is three levels: currency enum value, then amount, then name.
			if (a.bonusCurrency == b.bonusCurrency)
			{
				 // second by amount
				if (a.bonusAmount != b.bonusAmount)
					r = a.bonusAmount.CompareTo(b.bonusAmount);
				 // and finally by name
				else
					r = a.name.CompareTo(b.name);
			}
			else
				r = a.bonusCurrency.CompareTo(b.bonusCurrency);
		}
		else
			// In any other case, we sort by name. This means that if you call
			// Array.Sort(array, new ContractComparer("nonsense")) you will get a sort by name
			r = a.name.CompareTo(b.name);
		return r;
	}
}
