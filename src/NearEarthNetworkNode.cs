/*
 * Represents one ground station of the near-earth network as a clickable scene object. Its name,
 * location, description and tier come from static tables keyed by the NodeID name of nodeID, and
 * its capacity, cost and upkeep come from the tier table in Start. Activation registers it with
 * the NearEarthNetwork and switches on its child Receiver. A disaster cuts actual capacity through
 * Rules until Repair restores it, while GambleOnRepair raises the repair price on each failure.
 * Selection and highlight spawn indicator objects whose lights fade in through coroutines, and the
 * Selector is told when the display text changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class NearEarthNetworkNode : MonoBehaviour, Selectable {
    /// <summary>
    /// Start casts this to NodeID and uses the enum name as the key into nodes, so it must lie in 0
    /// to 11; for example, 4 gives "SvalSat". Any other value finds no entry, and Start then throws
    /// on the null lookup.
    /// </summary>
    public int nodeID; // a NodeID value
    public string nodeName;
    public Tier tier;
    public string loc; // location
    public string description;
    public Texture2D img1;
    public Texture2D img2;
    public Texture2D img3;
    /// <summary>
    /// Set from the tier table in Start; it is the base for all repair pricing.
    /// </summary>
    public int cost;
    /// <summary>
    /// Current repair price: reset to cost / 4 in Start, in Repair and on a successful gamble, and
    /// raised by each failed gamble.
    /// </summary>
    public int costToRepair;
    /// <summary>
    /// Tier capacity after the profession bonus from Rules; Activate, Disaster and Repair derive
    /// capacityActual from it.
    /// </summary>
    public int capacityNominal;
    public int upkeep;
    /// <summary>
    /// Equals nominal after activation or repair, and holds the attenuated value while disaster is
    /// set.
    /// </summary>
    public int capacityActual;
    public bool activated;
    public bool disaster;
    public string disasterDescription = string.Empty;
    public GameObject disasterPrefab;
    /// <summary>
    /// Marker spawned by Disaster and destroyed by Repair.
    /// </summary>
    GameObject disasterIndicator;

    	
    /// <summary>
    /// Shared by every node and filled once by the static constructor: per-station name, tier,
    /// location and description, keyed by the NodeID name.
    /// </summary>
    static Hashtable nodes;
    /// <summary>
    /// Per-tier capacity, cost and upkeep, keyed by Tier.
    /// </summary>
    static Hashtable tiers;
	
	NearEarthNetwork nen;
	Rules rules;
	TransientNotification notifier;
	Selector selector;
	
	public bool selected;
	GameObject detonatorPrefab;
	GameObject selectionIndicator;
	GameObject highlightIndicator;
	GameObject selectionPrefab;
	/// <summary>
	/// Cached in Start; Activate, Disaster, Select and Highlight all use it, so none of them may
	/// run before Start.
	/// </summary>
	Transform _transform;
	
	/// <summary>
	/// Order matters: Start casts nodeID to this enum, so each name's value is its position, from
	/// ASF at 0 to SAC at 11. Each name must also match a key in nodes.
	/// </summary>
	enum NodeID
	{
		ASF,
		MILA,
		MGS,
		WGS,
		SvalSat,
		Esrange,
		Inuvik,
		Santiago,
		SouthPoint,
		Dongara,
		Weilheim,
		SAC
	}
	
	static NearEarthNetworkNode()
	{
		nodes = new Hashtable
		{
			{"ASF", new Hashtable {
				{"name", "Alaska Satellite Facility"},
				{"tier", Tier.Tier1},
				{"loc", "Fairbanks, Alaska"},
				{"description", "The Alaska Satellite Facility (ASF) is part of NASA's Near Earth Network (NEN). ASF operates a Satellite Tracking Ground Station (STGS) with two antennas that primarily handle synthetic-aperture radar (SAR) data for scientific users. Antennas: 10 meter X-band; 11 meter X/S-band."}
			}},
			{"MILA", new Hashtable {
				{"name", "Merritt Island Launch Annex"},
				{"tier", Tier.Tier1},
				{"loc", "Merritt Island, Florida"},
				{"description", "The Merritt Island Launch Annex (MILA) is part of NASA's Near Earth Network (NEN). The name MILA is an acronym derived from the Merritt Island Launch Annex to Cape Canaveral, which was the previous name of the area that became Kennedy Space Center (KSC). Antennas: 9 meter S-band (2); 4.3 meter S-band; Array UHF (2)."}
			}},
			{"MGS", new Hashtable {
				{"name", "McMurdo Ground Station"},
				{"tier", Tier.Tier1},
				{"loc", "McMurdo Base, Antarctica"},
				{"description", "The McMurdo Ground Station (MGS) is part of NASA's Near Earth Network (NEN). Its Antarctic location allows MGS to support polar orbiting satellites. Antennas: 10 meter X/S-band."}
			}},
			{"WGS", new Hashtable {
				{"name", "Wallops Ground Station"},
				{"tier", Tier.Tier1},
				{"loc", "Wallops, Virginia"},
				{"description", "The Wallops Ground Station (WGS) is part of NASA's Near Earth Network (NEN). WGS is in a prime location to support low-inclination orbital missions. Antennas: 11 meter X/S-band; 5 meter S-band; VHF (2)."}
			}},
			{"SvalSat", new Hashtable {
				{"name", "Svalbard Satellite Station"},
				{"tier", Tier.Tier2},
				{"loc", "Svalbard Archipelago"},
				{"description", "Svalbard Satellite Station (SvalSat) is a part of NASA's Near Earth Network (NEN). SvalSat is the northernmost ground station in the world. Its location allows it to support polar orbiting satellites. Antennas: 11 meter X/S-band (2); 13 meter X/S-band (2)."}
			}},
			{"Esrange", new Hashtable {
				{"name", "Esrange Satellite Station"},
				{"tier", Tier.Tier2},
				{"loc", "Kiruna, Sweden"},
				{"description", "Esrange Satellite Station is a part of NASA's Near Earth Network (NEN). Its location above the Arctic Circle is particularly advantageous for accessing polar orbiting satellites. Esrange Satellite Station supports data acquisition and processing for remote sensing and scientific missions, as well as telemetry, tracking, and command (TT&C). Antennas: range from 3 to 13 meter S-band (6), S/X-band (6)."}
			}},
			{"Inuvik", new Hashtable {
				{"name", "Inuvik Satellite Station"},
				{"tier", Tier.Tier2},
				{"loc", "Inuvik, Canada"},
				{"description", "Inuvik Satellite Station is a part of NASA's Near Earth Network (NEN). Its location above the Arctic Circle allows it access to polar orbiting satellites. Inuvik Satellite Station's emphasis is on data acquisition and telemetry, tracking, and command (TT&C) support. Antennas: 13 meter S/X-band (2)."}
			}},
			{"Santiago", new Hashtable {
				{"name", "Santiago Satellite Station"},
				{"tier", Tier.Tier2},
				{"loc", "Santiago, Chile"},
				{"description", "The Santiago Satellite Station is a part of NASA's Near Earth Network (NEN). The foothills of the Andes mountains surrounding the station offer natural protection against man-made electromagnetic interference. Santiago Satellite Station provides telemetry, tracking, and command (TT&C), uplink, and downlink. Antennas: 9 meter S-band; 7 meter S-band; 12 meter S-band."}
			}},
			{"SouthPoint", new Hashtable {
				{"name", "South Point Satellite Station"},
				{"tier", Tier.Tier3},
				{"loc", "South Point, Hawaii"},
				{"description", "The South Point Satellite Station is a part of NASA's Near Earth Network (NEN). The station's equatorial location allows it access to low-inclination orbits. South Point Satellite Station provides telemetry, tracking, and command (TT&C) and data downlink services. Antennas: 13 meter S/X/Ku-band (2)."}
			}},
			{"Dongara", new Hashtable {
				{"name", "Dongara Satellite Station"},
				{"tier", Tier.Tier3},
				{"loc", "Dongara, Australia"},
				{"description", "The Dongara Satellite Station is a part of NASA's Near Earth Network (NEN). The station's location, about 29 degrees south of the equator, provides visibility to low-inclination orbits. Dongara Satellite Station provides telemetry, tracking, and command (TT&C) and data downlink services. Antennas: 13 meter S/X/Ku-band (2)."}
			}},
			{"Weilheim", new Hashtable {
				{"name", "Weilheim Ground Station"},
				{"tier", Tier.Tier3},
				{"loc", "Weilheim, Germany"},
				{"description", "The Weilheim Ground Station Complex is a part of NASA's Near Earth Network (NEN). The complex consists of several spacecraft tracking stations concentrated in a small area. The Weilheim Ground Station Complex provides support for space missions mainly in the S-band and Ku-band frequency ranges. Antennas: 4.5 meter S-band; 9 meter S-band; 11 meter Ku-band; 15 meter S-band (2)."}
			}},
			{"SAC", new Hashtable {
				{"name", "Satellite Applications Centre"},
				{"tier", Tier.Tier3},
				{"loc", "Hartebeesthoek, Africa"},
				{"description", "The Council for Scientific and Industrial Research (CSIR) Satellite Applications Centre (SAC) is a part of NASA's Near Earth Network (NEN). SAC is ideally positioned to provide tracking, telemetry, and command (TT&C) and data acquisition services to geosynchronous and polar orbiting satellites. Antennas: 12 meter S-band; 6.1 meter S-band; 10 meter S/X-band; 13.2 meter Ku-band; 13.2 meter Ka-band; 5.4 meter X-band; 11 meter C-band; 9 meter Ku-band."}
			}}
		};
		
		// Higher tiers trade price for capacity: Tier3 gives 200 capacity for a cost of 400 and
		// upkeep of 40, so its repairs start at 100.
		tiers = new Hashtable {
			{Tier.Tier1, new Hashtable {
				{"capacity", 100},
				{"cost", 100},
				{"upkeep", 10}
			}},
			{Tier.Tier2, new Hashtable {
				{"capacity", 150},
				{"cost", 200},
				{"upkeep", 20}
			}},
			{Tier.Tier3, new Hashtable {
				{"capacity", 200},
				{"cost", 400},
				{"upkeep", 40}
			}}
		};
	}
	
	/// <summary>
	/// Brings the node online with a construction explosion effect; ActivateQuiet does the same
	/// without the effect. Both reset actual capacity to nominal, activate the whole object
	/// hierarchy, register with the network and switch on the child Receiver, so a child TextMesh
	/// and a child Receiver must exist.
	/// </summary>
	public void Activate()
	{
		activated = true;
		capacityActual = capacityNominal;
		gameObject.SetActiveRecursively(true);
		nen.Install(this);
		var detonator = (GameObject)Instantiate(detonatorPrefab, _transform.position, Quaternion.identity);
		// Parenting makes the effect follow the node's transform.
		detonator.transform.parent = _transform;
		detonator.transform.localRotation = Quaternion.identity;
        ((TextMesh)gameObject.GetComponentInChildren(typeof(TextMesh))).text = nodeName;
		((Receiver)gameObject.GetComponentInChildren(typeof(Receiver))).activated = true;
	}
	
	public void ActivateQuiet()
	{
		activated = true;
		capacityActual = capacityNominal;
		gameObject.SetActiveRecursively(true);
		nen.Install(this);
        ((TextMesh)gameObject.GetComponentInChildren(typeof(TextMesh))).text = nodeName;
		((Receiver)gameObject.GetComponentInChildren(typeof(Receiver))).activated = true;
	}
	
	public void Disaster()
	{
		disaster = true;
		// Capacity is cut from nominal, not from the current value, so repeated disasters don't
		// compound: at the default 25 percent, nominal 150 gives 112 after integer division.
		capacityActual = rules.DisasterAttenuate(capacityNominal);
		disasterDescription = rules.PickDisasterDescription();
		notifier.Notify("Disaster has struck " + nodeName + "! " + disasterDescription, "RepairScreen", "ButtonRepairs");
		selector.UpdateSelectionDisplayText();
		
		disasterIndicator = (GameObject)Instantiate(disasterPrefab, _transform.position, _transform.rotation);
		disasterIndicator.transform.parent = _transform;
		// Lifts the marker 4 units along the node's local up axis.
		disasterIndicator.transform.localPosition += new Vector3(0, 4, 0);
	}
	
	public bool GambleOnRepair(int chance)
	{
		// Random.Range(0, 100) yields 0 to 99 and the check is inclusive, so a chance of 30
		// succeeds on 31 rolls in 100. Success only resets the price; clearing the disaster is
		// left to Repair.
		if (Random.Range(0, 100) <= chance)
		{
			costToRepair = cost / 4;
			return true;
		}
		else
		{
			// Each failure adds 15 percent of cost. For cost 100, the price runs 25, 40, 55, 70,
			// 85, 100, so the severe-damage message first appears on the fifth failure.
			costToRepair += Mathf.FloorToInt(cost * 0.15f);
            if (costToRepair >= cost)
                notifier.Notify("You have done severe damage to your ground station and will be unable to attempt further repairs yourself.");
            else
			    notifier.Notify("Your attempts to fix the problem have failed.");
			return false;
		}
	}
	
	public void Repair()
	{
		// Clears every disaster field and restores full capacity and the base repair price, then
		// refreshes the selection text so the new capacity shows.
		disaster = false;
		disasterDescription = string.Empty;
		capacityActual = capacityNominal;
		costToRepair = cost / 4;
		notifier.Notify(nodeName + " has been repaired and is now operating at full power.", "LogScreen");
		selector.UpdateSelectionDisplayText();
		
		if (disasterIndicator)
			Destroy(disasterIndicator);
	}

	public void Select()
	{	
		// Only activated, unselected nodes react, which keeps a repeat click from spawning a
		// second indicator. The Selector is told first, then the light fades in and
		// nen.HighlightNodes(true) is called.
		if (activated && !selected)
		{
			selected = true;
			selector.Select(this as Selectable);
			
			selectionIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
			selectionIndicator.transform.parent = _transform;
			StartCoroutine(AnimateSelection());
			
			nen.HighlightNodes(true);
		}
	}
	
	public void Deselect()
	{
		// Works whether or not an indicator exists, and always turns network highlighting off.
		if (selectionIndicator)
			Destroy(selectionIndicator);
		
		selected = false;
		nen.HighlightNodes(false);
	}
	
	public string GetSelectionDisplayText()
	{
        // Example: a damaged node with nominal 150 shows "Capacity: 112 (150) *" followed by the
        // repair note.
        string txt = nodeName + "\n" + loc + "\n\nNear Earth Network" + "\n\nCapacity: " + capacityActual + " (" + capacityNominal + ")";
		if (disaster)
            txt += " *\n\n* This ground station requires \nrepairs.";
		return txt;
	}
	
	public void OnMouseDown()
	{
		// Clicks reach this through the SphereCollider added in Awake.
		if (activated)
		{
			if (!selected)
				Select();
		}
	}
	
	public void Awake()
	{
		// Runs before Start: only the selector is found here, and the other managers are looked up
		// in Start.
		selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
		var sc = (SphereCollider)gameObject.AddComponent("SphereCollider");
		sc.radius = 4.0f;
	}
	
	public void Start()
	{
		nen = (NearEarthNetwork)GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork));
		rules = (Rules)GameObject.Find("_GameManager").GetComponent(typeof(Rules));
		notifier = (TransientNotification)GameObject.Find("_Interface").GetComponent(typeof(TransientNotification));
		
		// Fills identity and stats from the static tables; see nodeID for its valid range.
		var node = (Hashtable)nodes[((NodeID)nodeID).ToString()];
		nodeName = (string)node["name"];
		tier = (Tier)node["tier"];
		description = (string)node["description"];
		loc = (string)node["loc"];
		var t = (Hashtable)tiers[tier];
		capacityNominal = (int)t["capacity"];
		// Example: with the 20 percent bonus of profession 2, Tier1 capacity 100 becomes 120.
		capacityNominal = rules.GetProfAdjustedCapacity(capacityNominal);
		cost = (int)t["cost"];
		costToRepair = cost / 4;
		upkeep = (int)t["upkeep"];

		_transform = transform;
		detonatorPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-Construction");
		selectionPrefab = (GameObject)Resources.Load("NENNodeSelectionIndicator");
		// A prefab assigned in the inspector is kept; the loaded marker is used only when none is
		// set.
		disasterPrefab = disasterPrefab ? disasterPrefab : (GameObject)Resources.Load("DisasterMarker");
	}
	
	/// <summary>
	/// Fades the selection light from 0 to 2 at 2 per second, taking about one second. The loop
	/// also stops once Deselect destroys the indicator, because the destroyed light tests false.
	/// </summary>
	public IEnumerator AnimateSelection()
	{
        var l = selectionIndicator.light;
		l.intensity = 0.0f;
		while (l && l.intensity < 2.0f)
		{
			l.intensity += Time.deltaTime * 2;
			yield return null;
		}
	}
	
	/// <summary>
	/// Same fade for the highlight, but to 1 at 0.2 per second, which takes about five seconds.
	/// </summary>
	public IEnumerator AnimateHighlight()
	{
        var l = highlightIndicator.light;
		l.intensity = 0.0f;
		while (l && l.intensity < 1.0f)
		{
			l.intensity += Time.deltaTime * 0.2f;
			yield return null;
		}
	}
	
	public void Highlight(bool on)
	{
		// The highlight reuses the selection prefab; turning it off destroys the indicator only if
		// one exists.
		if (on)
		{
			highlightIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
			highlightIndicator.transform.parent = _transform;
			StartCoroutine(AnimateHighlight());
		}
		else if (highlightIndicator)
			Destroy(highlightIndicator);
	}
}
