using System;

using UnityEngine;
using UnityRuntimeServices = UnityScript.Lang.UnityRuntimeServices;
using Array = UnityScript.Lang.Array;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

	/// <summary>
	/// A single transaction recorded in the ledger.
	/// </summary>
	[Serializable]
	public struct Entry {
		public Currency         currency;
		public string           name;
		public int              amount;
		public TransactionType  type;

		public Entry(Currency c, string id, int amt, TransactionType t) {
			currency   = c;
			name       = id;
			amount     = amt;
			type       = t;
		}

		public bool IsOutgo() {
			// Upkeep and Outgo are stored as positive amounts and made negative only when applied
			// or printed.
			return type == TransactionType.Upkeep || type == TransactionType.Outgo;
		}

		public bool IsIncome() {
			return type == TransactionType.Income || type == TransactionType.ContractBonus;
		}

		public string AmountIn() {
			return IsIncome() ? amount.ToString() : string.Empty;
		}

		public string AmountOut() {
			return IsOutgo() ? amount.ToString() : string.Empty;
		}

		public override string ToString() {
			int signedAmount = amount;
			if (IsOutgo()) signedAmount = -amount;
			// Name is left-aligned in 20 columns, the signed amount right-aligned in 6.
			return string.Format("{0,-20}{1,6:G}\t({2})", name + ":", signedAmount, type);
		}
	}

	[Serializable]
	/// <summary>
	/// Consult the logbook to get transaction information, past and present.
	/// </summary>
	public class Ledger : MonoBehaviour {
		private int          currentPage;

		private int[]        holdings;
		private int[]        expectedIncomes;
		private Array        expectedIncomeSources;

		private Array        ledger                    = new Array();
		private Array        page                      = new Array();
		private Interface    gui;
		
		/// <summary>
		/// Records a new transaction in the ledger and updates the holdings.
		/// </summary>
		/// <param name="currency">
		/// Which currency holdings to adjust.
		/// </param>
		/// <param name="id">
		/// The transaction's name or identifier.
		/// </param>
		/// <param name="amount">
		/// How much the holding changes by. Positive for income, negative for outgo.
		/// </param>
		/// <param name="type">
		/// The transaction type.
		/// </param>
		public void NewTransaction(Currency currency, string id, int amount, TransactionType type) {
			// Needs NewPage to have run first; otherwise the page has no array for the currency.
			Array    transactionsInCurrency   = (Array)page [(int)currency];
			Entry    entry   = new Entry(currency, id, amount, type);
							transactionsInCurrency.Add (entry);
			// Callers pass positive amounts for outgo types, and the sign is flipped here.
			if (entry.IsOutgo())  amount = -amount;
			holdings[(int)currency] += amount;
			gui.UpdateHoldings (currency, holdings[(int)currency], expectedIncomes[(int)currency]);
		}
		
		/// <summary>
		/// Refresh the ledger for a new round.
		/// </summary>
		/// <param name="id">
		/// The round number.
		/// </param>
		public void NewPage (int id) {
			// Round 0 means no page has been started yet, so there is nothing to archive.
			if (currentPage != 0) {
				// Don't put empty pages in the archives, DAMN IT!
				PreservePage (currentPage); // Store the node pointing to the last completed page.
			}

			currentPage            = id;
			page                   = new Array();

			foreach (object currency in Enum.GetValues (typeof (Currency))) {
				page[(int)currency]      = new Array();
			}
			// The ledger is indexed by round number, so round numbers serve directly as ledger
			// indices.
			ledger[currentPage]    = page;
		}
		
		/// <summary>
		/// Stores a previous round's transactions.
		/// </summary>
		/// <param name="id">
		/// The round number.
		/// </param>
		public void PreservePage (int id) {
			// Out-of-range rounds are skipped silently.
			if (id < 0 || id >= ledger.length) return;
			Array    pageToStore   = (Array)ledger[id];			
			Entry[]  transactions;

			foreach (object currency in Enum.GetValues (typeof (Currency))) {
				Array    transactionsInCurrency    = (Array)pageToStore[(int)currency];
				// Each currency's growable array is turned into a fixed Entry[] once its round is
				// closed.
				transactions         = (Entry[])transactionsInCurrency.ToBuiltin (typeof (Entry));
				pageToStore[(int)currency]  = transactions;
			}
		}
		
		/// <summary>
		/// Returns all transactions in a specific currency for a specific round.
		/// </summary>
		/// <returns>
		/// The transactions.
		/// </returns>
		/// <param name="currency">
		/// Which currency to retrieve transactions for.
		/// </param>
		/// <param name="pageNumber">
		/// The round for which to search.
		/// </param>
		public Entry[] GetTransactions (Currency currency, int pageNumber) {
			Array          requestedPage   = null;
			Entry[]        results       = null;
			// A missing round, or a page whose entries cannot be coerced, yields an empty array
			// instead of an error.
			try {
				requestedPage          = (Array)ledger[pageNumber];
				results              = (Entry[])RuntimeServices.Coerce (requestedPage[(int)currency], typeof (Entry[]));
			} catch (Exception) {
				results              = new Entry[0];
			}
			return results;
		}
		
		public void Awake() {
			int      currencyCount             = Enum.GetValues (typeof(Currency)).Length;
			int      sourceCount               = Enum.GetValues (typeof(Source)).Length;
			holdings                           = new int[currencyCount];
			expectedIncomes                    = new int[currencyCount];
			expectedIncomeSources              = new Array();

			gui    = (Interface)GameObject.Find ("_Interface").GetComponent (typeof (Interface));
			
			foreach (object currency in Enum.GetValues (typeof (Currency))) {
				// One slot per Source for each currency, so a new amount from a source replaces
				// its old one rather than adding to it.
				expectedIncomeSources[(int)currency] = new int[sourceCount];
				gui.UpdateHoldings ((Currency)currency, 
									 holdings[(int)currency], 
									 expectedIncomes[(int)currency]);
			}
		}
		
		/// <summary>
		/// Gets the current amount of credits or science.
		/// </summary>
		/// <returns>
		/// The holdings.
		/// </returns>
		/// <param name="currency">
		/// Which holdings to return.
		/// </param>
		public int GetHoldings (Currency currency) {
			return holdings[(int)currency];
		}
		
		/// <summary>
		/// Forces a holding to a specific value, for trade store.
		/// </summary>
		/// <param name="currency">
		/// Currency.
		/// </param>
		/// <param name="amt">
		/// Amount.
		/// </param>
		public void SetHoldings (Currency currency, int amt) {
			// Display text is not refreshed here; the shown value changes at the next update.
			holdings[(int)currency]  = amt;
		}
		
		/// <summary>
		/// Records the income expected from a source and updates the expected total
		/// shown next to the holdings.
		/// </summary>
		/// <param name="currency">
		/// Which type of currency to update.
		/// </param>
		/// <param name="amount">
		/// The amount gained but not gotten yet.
		/// </param>
		/// <param name="source">
		/// Whose contract this income is attributable to.
		/// </param>
		public void SetExpectedIncomeFromSource (Currency currency, int amount, Source source) {
			int[]       incomes 	= (int[])(expectedIncomeSources[(int)currency]);
						incomes[(int)source]	= amount;
						// The total is rebuilt from every source, so repeating a call with the
						// same amount leaves the total unchanged.
						expectedIncomes[(int)currency]	= 0;
						
			foreach (object eachSource in Enum.GetValues (typeof (Source))) {
				expectedIncomes[(int)currency] += incomes[(int)eachSource];
			}

			gui.UpdateHoldings (currency, 
								holdings[(int)currency], 
								expectedIncomes[(int)currency]);
		}
	}
