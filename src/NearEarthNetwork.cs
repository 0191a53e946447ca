using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// Near Earth Network API
///
/// This API is used to control the Near Earth Network in the game
/// Dynamic Satellite Networks. This is the network that is maintained
/// by the player and contains all the satellites.
///
/// There are a lot of functions defined in this API that are not intended
/// to be called by other game objects. Those are either helper functions or
/// functions intended to be used exclusively on the _GameManager object.
/// In general, any game object can get connected to the
/// Near Earth Network by calling GetComponent("NearEarthNetwork") (this is
/// Unity Battery, Baby) and then using the public functions defined in this
/// API.

[System.Serializable]
public class NearEarthNetwork : MonoBehaviour
{
	private NearEarthNetworkNode[] components;
	private Contract[] contracts;
	private string contractsSort;
	private NearEarthNetworkNode[] disasters;
	private NearEarthNetworkNode[] activeNodes;
	private int capacityNominal;
	private int capacityActual;
	private int capacityUsed;
	private bool overCapacity;

	// Near Earth Network Depends on:
	private Ledger ledger;
	private Rules rules;
	private TransientNotification notifier;

	// message displayed when transitioning to undercap condition
	private string underCapMsg;
	// message displayed when transitioning to overcap condition
	private string overCapMsg;
	// is ASU upgrade enabled?
	private bool autonomousSystemsUpgrade;
	// how much money does ASU give per client
	private int autoSysCreditsBonus;
	// how much science does ASU give per client
	private int autoSysScienceBonus;

	/// <summary>
	/// Holds components that get an OnNENCapacityUpdated message after every capacity or usage
	/// recalculation.
	/// </summary>
	private UnityScript.Lang.Array registered; // Players call RegisterForNotifications to get notifications of capacity change;

	public NearEarthNetwork()
	{
		contractsSort = "name";
		underCapMsg = "Nice: You are are once again meeting your network's commitments. Try to keep a handle on this.";
		// Shown when usage first exceeds actual capacity; income really does drop to zero while
		// over, in RecordClientIncome, CalcExpectedIncome and the completion bonus.
		overCapMsg = "Warning: You are over capacity and are not meeting your network's commitments. You will not receive any income from the satellites on your network while you remain over capacity.";
		autoSysCreditsBonus = 2;
		autoSysScienceBonus = 1;
		registered = new UnityScript.Lang.Array();
	}
	// Recalculate the network's nominal and actual capacities
	public virtual void CalcCapacity()
	{
		int nominal = 0;
		int actual = 0;
		NearEarthNetworkNode node;
		for (int i = 0, len = this.activeNodes.Length; i < len; i++)
		{
			node = this.activeNodes[i];
			// Nominal is what the nodes would give with no damage; actual is what they give now,
			// so a disaster lowers only the actual sum.
			nominal = checked(nominal + node.capacityNominal);
			actual = checked(actual + node.capacityActual);
		}
		this.capacityNominal = nominal;
		this.capacityActual = actual;
		// Assess must run before observers are notified, so they see the updated overCapacity
		// flag.
		AssessCapacityUsage();
		NotifyOfCapacityChange();
	}

	public virtual void CalcCapacityUsed()
	{
		var used = 0;
		Contract contract;
		for (int i = 0, len = this.contracts.Length; i < len; i++)
		{
			contract = this.contracts[i];
			// Usage is the sum of each client's capacityRequired; an empty contract list gives 0.
			used = checked(used + contract.capacityRequired);
		}
		this.capacityUsed = used;
		AssessCapacityUsage();
		NotifyOfCapacityChange();
	}

	public virtual NearEarthNetworkNode[] GetComponents()
	{
		return components;
	}
	public virtual NearEarthNetworkNode[] GetDisasters()
	{
		return disasters;
	}
	public virtual Contract[] GetContracts()
	{
		return contracts;
	}
	public virtual void LoadContracts(Contract[] c)
	{
		contracts = c;
	}

	public virtual int GetCapacityNominal()
	{
		return capacityNominal;
	}
	public virtual int GetCapacityActual()
	{
		return capacityActual;
	}
	public virtual int GetCapacityUsed()
	{
		return capacityUsed;
	}
	public virtual int GetCapacityFree()
	{
		// Goes negative when over capacity, for example 10 actual and 14 used gives -4.
		return checked(capacityActual - capacityUsed);
	}
	// Returns a value between 0.00 and 100.00
	public virtual float GetCapacityUsePercentage()
	{
		 // With zero actual capacity this float division gives infinity or NaN instead of
		 // throwing.
		 var r = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityBuiltins.parseFloat(capacityUsed)) / Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityBuiltins.parseFloat(capacityActual)) * 100;
		return r;
	}
	public virtual NearEarthNetworkNode[] GetActiveNodes()
	{
		return activeNodes;
	}

	// private method that returns an array of active
	// nodes that are non-disastered
	private NearEarthNetworkNode[] CalcGetDisasterableComponents()
	{
		var r = new UnityScript.Lang.Array();
		NearEarthNetworkNode node;
		
		for (int i = 0, len = this.activeNodes.Length; i < len; i++)
		{
			node = this.activeNodes[i];
			if (! node.disaster)
				r.Push(node);
		}
		// Only nodes not already hit are returned, so one node is never struck twice before it is
		// repaired.
		return (NearEarthNetworkNode[]) r.ToBuiltin(typeof (NearEarthNetworkNode));
	}

	////////////////
	// Actions
	////////////////

	// Install a network node
	public virtual void Install(NearEarthNetworkNode n)
	{
		var r = new UnityScript.Lang.Array(activeNodes); r.Add(n);
		activeNodes = (NearEarthNetworkNode[]) r.ToBuiltin(typeof (NearEarthNetworkNode));
		this.CalcCapacity();
		this.CalcExpectedIncome();
	}
	// Enter a contract
	public virtual void Enlist(Contract c)
	{
		var r = new UnityScript.Lang.Array(contracts); r.Add(c);
		contracts = (Contract[]) r.ToBuiltin(typeof (Contract));
		// Re-sorting with the saved key keeps the list in the order the player last chose.
		System.Array.Sort(contracts, new ContractComparer(contractsSort));
		// Launch runs after the contract is in the array and before usage is recalculated.
		c.Launch();
		this.CalcCapacityUsed();
		// If this enlistment pushed the network over, AssessCapacityUsage already recalculated
		// income; otherwise nothing did, so it is done here.
		if (! overCapacity) // we can't un-regress back through AssessCapacity so do it by hand
			this.CalcExpectedIncome();
	}
	// Terminate a contract
	public virtual void Terminate(Contract c, Satellite.TerminationType t)
	{
		var r = new UnityScript.Lang.Array();
		// Every entry equal to c is dropped and terminated; the others keep their order.
		for (var i = 0; i < contracts.Length; i = checked(i + 1))
			if (contracts[i] == c)
				c.Terminate(t);
			else
				r.Push(contracts[i]);
		contracts = (Contract[]) r.ToBuiltin(typeof (Contract));
		this.CalcCapacityUsed();
		if (! overCapacity) // we can't un-regress back through AssessCapacity so do it by hand
			this.CalcExpectedIncome();
	}

	//////////////////
	// Random Actions
	//////////////////

	public virtual void CheckForSolarStorm()
	{
		var chance = rules.GetSolarStormChance();
		if (UnityEngine.Random.Range(0, 100) < chance && contracts.Length > 0)
		{}
	}
	public virtual void CheckForDisaster()
	{
		// Chance grows with the number of active nodes; Range(0,100) gives 0 to 99, so a total of
		// 100 or more always triggers.
		if (UnityEngine.Random.Range(0, 100) < (rules.GetBaseDisasterChance() + rules.GetComplexityDisasterChance(activeNodes.Length)))
		{
			var vulnerable = CalcGetDisasterableComponents();
			if (vulnerable.Length > 0)
			{
				// The int overload of Random.Range excludes the maximum, so any index from 0 to
				// Length-1 can be chosen.
				var disaster = vulnerable[UnityEngine.Random.Range(0, vulnerable.Length)];
				disaster.Disaster();
				var r = new UnityScript.Lang.Array();
				if (disasters != null)
					r = new UnityScript.Lang.Array(disasters);
				r.Push(disaster);
				disasters = (NearEarthNetworkNode[])r.ToBuiltin(typeof(NearEarthNetworkNode));
			}
			// Runs whenever a disaster is rolled, even when every node is already damaged.
			this.CalcCapacity();
		}
	}
	public virtual void Repair(NearEarthNetworkNode node)
	{
		node.Repair();
		// Capacity is recalculated after Repair so the restored node counts again and can clear
		// the over-capacity state.
		this.CalcCapacity();
		var stillDamaged = new UnityScript.Lang.Array();
		// find and remove the now-repaired node in the disasters array
		for (var i = 0; i < disasters.Length; i = checked(i + 1))
			if (disasters[i] != node)
				stillDamaged.Push(disasters[i]);
		disasters = (NearEarthNetworkNode[]) stillDamaged.ToBuiltin(typeof (NearEarthNetworkNode));
	}

	///////////
	// Networking
	///////////

	public virtual void RecordUpkeep()
	{
		var n = 0; // sum amount of upkeep costs
		NearEarthNetworkNode node;
		for (int i = 0, len = this.activeNodes.Length; i < len; i++)
		{
			node = this.activeNodes[i];
			n = checked(n + node.upkeep);
		}
		ledger.NewTransaction(Currency.Credits, "Near Earth Network Upkeep", n, TransactionType.Upkeep);
	}
	public virtual void RecordClientIncome()
	{
		Contract contract;
		for (int i = 0, len = this.contracts.Length; i < len; i++)
		{
			contract = this.contracts[i];
			// While over capacity each client still gets a zero transaction, so ledger entries
			// stay per client.
			var cpt = ! overCapacity ? contract.creditsPerTurn : 0;
			var spt = ! overCapacity ? contract.sciencePerTurn : 0;
			// pay base contract income
			ledger.NewTransaction(Currency.Credits, contract.name, cpt, TransactionType.Income);
			ledger.NewTransaction(Currency.Science, contract.name, spt, TransactionType.Income);
		}
		// pay autonomous systems bonus
		if (this.autonomousSystemsUpgrade)
		{
			// The bonus is per contract and is paid even while over capacity.
			var c = checked(contracts.Length * autoSysCreditsBonus);
			var s = checked(contracts.Length * autoSysScienceBonus);
			ledger.NewTransaction(Currency.Credits, "Autonomous Systems Bonus", c, TransactionType.Income);
			ledger.NewTransaction(Currency.Science, "Autonomous Systems Bonus", s, TransactionType.Income);
		}

	}
	public virtual void ReviewContracts()
	{
		// Captured once so every completion in this pass uses the same capacity state.
		var wasOverCapacity = overCapacity;
		Contract contract;
		var bonus = 0;
		var contractsToReview = this.contracts;
		for (int i = 0, len = contractsToReview.Length; i < len; i++)
		{
			contract = contractsToReview[i];
			if (contract.turnsFlown >= contract.contractDuration)
			{
				bonus = ! wasOverCapacity ? contract.bonusAmount : 0; // only pay out bonuses if we're not over capacity
				ledger.NewTransaction(contract.bonusCurrency, contract.name, bonus, TransactionType.ContractBonus);
				notifier.Notify("Contract Completed: " + contract.name, "LogScreen");
				// Terminate replaces this.contracts, but the loop walks the array captured in
				// contractsToReview, so every original contract is still visited.
				this.Terminate(contract, Satellite.TerminationType.Complete);
			}
		}
	}
	public virtual void SortContracts(string s)
	{
		// Saved so that Enlist sorts later additions with the same key.
		contractsSort = s; // we save the state so that newly added contracts are also sorted correctly
		System.Array.Sort(contracts, new ContractComparer(contractsSort));	
	}

	public virtual void UpdateClients()
	{
		Contract contract;
		for (int i = 0, len = this.contracts.Length; i < len; i++)
		{
			contract = this.contracts[i];
			contract.UpdateProgress();
		}
	}

	////////////
	// Helpers
	////////////


public virtual void Start()
	{
		contracts = new Contract[0];
		// Every network node in the scene, sorted, so LoadNodes can find nodes by ID; activeNodes
		// begins empty.
		components = (NearEarthNetworkNode[])UnityEngine.Object.FindObjectsOfType(typeof(NearEarthNetworkNode));
		System.Array.Sort(components, new ComponentComparer());
		var chief = GameObject.Find("_GameManager");
		ledger = (Ledger)chief.GetComponent(typeof(Ledger));
		rules = (Rules)chief.GetComponent(typeof(Rules));
		notifier = (TransientNotification)GameObject.Find("_Interface").GetComponent(typeof(TransientNotification));
		// Arrays start empty rather than null so the loops and Length checks work before anything
		// is installed.
		activeNodes = new NearEarthNetworkNode[0];
		disasters = new NearEarthNetworkNode[0];
	}


	public virtual void AssessCapacityUsage()
	{
		// Only a transition changes state, recalculates income and notifies; staying on the same
		// side does nothing. Equal usage and capacity counts as within capacity.
		if (overCapacity)
		{
			if (capacityUsed <= capacityActual)
			{
				overCapacity = false;
				CalcExpectedIncome();
				notifier.Notify(underCapMsg);
			}
		}
		else
		{
			if (capacityUsed > capacityActual)
			{
				overCapacity = true;
				CalcExpectedIncome();
				notifier.Notify(overCapMsg, "ContractManagementScreen");
			}
		}
	}


	/// <summary>
	///    Calculate the expected credit and science income for the networks current
	///    state and update the current ledger with it (using existing source if exists).
	/// </summary>
	public virtual void CalcExpectedIncome()
	{
		var ci = 0; // sum of clients' revenue
		var si = 0;
		Contract contract;
		NearEarthNetworkNode node;
		for (int i = 0, len = this.contracts.Length; i < len; i++)
		{
			contract = this.contracts[i];
			ci = checked(ci + (! overCapacity ? contract.creditsPerTurn : 0));
			si = checked(si + (! overCapacity ? contract.sciencePerTurn : 0));
		}
		// network's upkeep
		for (int j = 0, nodeCount = this.activeNodes.Length; j < nodeCount; j++)
		{
			node = this.activeNodes[j];
			// Upkeep is always subtracted, even when client income is zeroed, so the expected
			// credits can be negative.
			ci = checked(ci - node.upkeep);
		}
		// apply autonomous systems bonus
		if (autonomousSystemsUpgrade)
		{
			ci = checked(ci + (contracts.Length * autoSysCreditsBonus));
			si = checked(si + (contracts.Length * autoSysScienceBonus));
		}

		ledger.SetExpectedIncomeFromSource(Currency.Credits, ci, Source.NEN);
		ledger.SetExpectedIncomeFromSource(Currency.Science, si, Source.NEN);
	}

	////////////
	// UPGRADES
	////////////

	/// <summary>
	///    Start recording a bonus income (per turn) for the client satellites on the current network.
	/// </summary>
	/// <param name="c">The amount of credits per satellite.</param>
	/// <param name="s">The amount of science per satellite.</param>
	public virtual void ActivateAutonomousSystemsUpgrade(int c, int s)
	{
		autoSysCreditsBonus = c;
		autoSysScienceBonus = s;
		autonomousSystemsUpgrade = true;
		CalcExpectedIncome();
	}

	////////////
	// Game Saving
	////////////

	/// <summary>
	///  Returns an associative array of NearEarthNetworkNodes' IDs onto their save state.
	///  Technically the return is a Hashtable so that we can call containsKey, rather
	///  than os.
	/// </summary>
	public virtual System.Collections.Hashtable SaveNodes()
	{
		var r = new System.Collections.Hashtable();
		NearEarthNetworkNode node;
		int[] state;
		for (int i = 0, len = this.activeNodes.Length; i < len; i++)
		{
			node = this.activeNodes[i];
			// Save format: {0} for a working node, {1, costToRepair} for a damaged one, keyed by
			// the node ID as a string.
			state = ! node.disaster
				? new int[] { 0 }
				: new int[] { 1, node.costToRepair };
			r.Add(node.nodeID.ToString(), state);
		}
		return r;
	}

	/// <summary>
	///   Given an associative array of NearEarthNetworkNodes' IDs onto their last save state,
	///   this function loads that save state onto the Near Earth Network. Note: this assumes
	///   that the components are all deactivated to start.
	/// </summary>
	public virtual void LoadNodes(System.Collections.Hashtable nodes)
	{
		var dis = new UnityScript.Lang.Array(disasters);
		string k;
		NearEarthNetworkNode node;
		int[] state;
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(nodes.Keys);
		while (enumerator.MoveNext())
		{
			k = (System.String)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(string));
			for (int i = 0, len = this.components.Length; i < len; i++)
			{
				node = this.components[i];
				// IDs are compared as strings because the save keys are strings.
				if (node.nodeID.ToString() == k)
				{
					if (! node.activated)
						node.ActivateQuiet();
					state = (int[])Boo.Lang.Runtime.RuntimeServices.Coerce(nodes[k], typeof(int[]));
					UnityRuntimeServices.Update(enumerator, k);
					// A node already damaged is not hit again or added twice to disasters.
					if (state[0] != 0 && ! node.disaster) // second condition shouldn't happen
					{
						node.Disaster();
						node.costToRepair = state[1];
						dis.Push(node);
					}
					break;
				}
			}
		}
		// Capacity is recalculated only after all damage is applied, so one recalculation covers
		// the whole load.
		disasters = (NearEarthNetworkNode[]) dis.ToBuiltin(typeof(NearEarthNetworkNode));
		CalcCapacity();
		CalcExpectedIncome();
	}
	/// <summary>
	///  Returns an associative array of the current clients of Near Earth Network onto their stored
	///  properties, allowing the clients to be reconstructed.
	/// </summary>
	public virtual System.Collections.Hashtable SaveClients()
	{
		var r = new System.Collections.Hashtable();
		Contract contract;
		var bonusCurrencyValue = 0; // bonustype as int
		int[] state; // save state array
		for (int i = 0, len = this.contracts.Length; i < len; i++)
		{
			contract = this.contracts[i];
			bonusCurrencyValue = (int) contract.bonusCurrency;
			// Save order: credits, science, duration, bonus amount, bonus currency as int,
			// capacity, turns flown; ClientGenerator.Restore receives the same array.
			state = new int[] {contract.creditsPerTurn, contract.sciencePerTurn, contract.contractDuration, contract.bonusAmount, bonusCurrencyValue, contract.capacityRequired, contract.turnsFlown};
			// Keyed by contract name, so two clients with the same name make Hashtable.Add throw.
			r.Add(contract.name, state);
		}
		return r;
	}

	/// <summary>
	/// Load a collection of clients, given as a Hashtable to this method, onto the Near Earth Network.
	/// </summary>
	///<param name="clients">Clients to load.</param>
	public virtual void LoadClients(System.Collections.Hashtable clients)
	{
		var g = (ClientGenerator)GameObject.Find("_GameManager").GetComponent(typeof(ClientGenerator));
		System.String k;
		int[] state;
		GameObject client;
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(clients.Keys);
		while (enumerator.MoveNext())
		{
			k = (String) Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof (string));
			state = (int[]) Boo.Lang.Runtime.RuntimeServices.Coerce(clients[k], typeof (int[]));
			UnityRuntimeServices.Update(enumerator, k);
			client = g.Restore(state);
			// The key becomes the GameObject name before enlisting, so the comparer's name sort
			// uses it.
			client.name = k;
			UnityRuntimeServices.Update(enumerator, k);
			// Each Enlist re-sorts and recalculates usage one client at a time, so over-capacity
			// messages can fire partway through a load.
			this.Enlist((Contract) client.GetComponent(typeof (Contract)));
		}
		CalcCapacity();
		CalcExpectedIncome();
	}

	/// <summary>
	///   Returns an integer between 0 and 100 (inclusive) where the value is the
	///   percentage of the Near Earth Network nodes that are on.
	/// </summary>
	public virtual int GetPercent()
	{
		// Counted against 12 nodes, so 6 active nodes gives 50; more than 12 would go over 100.
		return UnityEngine.Mathf.RoundToInt(100 * (activeNodes.Length / 12f));
	}

	/// <summary>
	///   notify all registers that the capacity of the network has changed;
	/// </summary>
	public virtual void NotifyOfCapacityChange()
	{
		Component listener;
		System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(registered);
		while (enumerator.MoveNext())
		{
			listener = (Component)Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof(Component));
			listener.SendMessage("OnNENCapacityUpdated");
			UnityRuntimeServices.Update(enumerator, listener);
		}
	}

	/// <summary>
	///   registered componenets will call OnNENCapacityUpdated if the capacity of 
	///   NearEarthNetwork changed. This is useful in cases where the game objects abilities
	///   depend on nen.
	/// </summary>
	public virtual void RegisterForNotifications(Component c)
	{
		// Appends without checking for duplicates, so a component registered twice gets the
		// message twice.
		registered[registered.length] = c;
	}


	/// <summary>
	/// Highlights the active NENNodes.
	/// Pass false to remove highlighting, which you should do after any mouseup or mouseout
	/// event that called when highlighted.
	/// </summary>
	public virtual void HighlightNodes(bool highlight)
	{
		NearEarthNetworkNode node;
		for (int i = 0, len = this.activeNodes.Length; i < len; i++)
		{
			node = this.activeNodes[i];
			if (highlight)
				node.Highlight(true);
			else
				node.Highlight(false);
			}
	}
	public virtual void Main()
	{}

}
