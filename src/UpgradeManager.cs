/*
 * Builds the research tree when the component wakes and applies bought upgrades to shared game
 * state. Awake finds sibling components and the network objects, then fills a Hashtable keyed by
 * short codes with Upgrade objects whose effect lambdas call the private Scale helpers, unlock
 * missions or change Rules fields. IsAvailable checks holdings, active node counts and
 * prerequisite keys, and Purchase charges the ledger, activates the upgrade, notifies the player
 * and raises the network tier. Save returns the keys of active upgrades and Load reactivates them
 * by key, so Awake must run before either. The Scale helpers rewrite ContractLimits arrays and NEN
 * nodes from their current values, so every multiplier compounds with earlier ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public partial class UpgradeManager : MonoBehaviour {
 // On-screen images for upgrades
  public Texture2D rImgDim;
  /// <summary>
  /// Each research line shares one dim image (its ImgDim field) and gives each upgrade its own full
  /// image; Awake copies both into the Upgrade objects.
  /// </summary>
  public Texture2D r1Img;
  public Texture2D r2Img;
  public Texture2D r3Img;
  public Texture2D r4Img;

  public Texture2D oImgDim;
  public Texture2D o1Img;
  public Texture2D o2Img;
  public Texture2D o3Img;
  public Texture2D o4Img;

  public Texture2D pImgDim;
  public Texture2D p1Img;
  public Texture2D p2Img;
  public Texture2D p3Img;
  public Texture2D p4Img;

  public Texture2D iImgDim;
  public Texture2D i1Img;
  public Texture2D i2Img;
  public Texture2D i3Img;
  public Texture2D i4Img;

  public Texture2D inImgDim;
  public Texture2D inImg;

// INSTANCE VARS
 private Ledger ledger;
 private GameLoop gameLoop;

 /// <summary>
 /// Keys are "r1" to "r4", "o1" to "o4", "p1" to "p4", "i1" to "i4" and "in", seventeen in all. The
 /// reqs arrays, Save and Load all use these same strings.
 /// </summary>
 private Hashtable upgrades;
 /// <summary>
 /// Only the NEN reference is changed by upgrade effects; sn and dsn are read only for their active
 /// node counts in IsAvailable.
 /// </summary>
 private NearEarthNetwork nen;
 private SpaceNetwork sn;
 private DeepSpaceNetwork dsn;
 /// <summary>
 /// Holds the per-turn, bonus and capacity ranges for clients; the Scale helpers replace these
 /// arrays with rescaled copies.
 /// </summary>
 private ContractLimits limits;
 private Rules rules;
 private TransientNotification notifier;
 /// <summary>
 /// Used only by Save to record how much of the research tree is complete.
 /// </summary>
 private Character character;

// DESCRIPTIONS
private string r1desc = "A software radio changes its function with mission phase and requirements, doing the job of multiple radios and making clients cheaper and lighter. As a result, contract completion bonuses will grant more credits.";
private string r2desc = "Switching to the higher-frequency Ka-band will increase network throughput by giving clients a faster connection to the ground. This upgrade gives a minor increase to Science per round from network clients.";
private string r3desc = "Low Density Parity Coding allows clients to more efficiently use network bandwidth. This upgrade will decrease the capacity requirements of network clients.";
private string r4desc = "Replace large antennas with multiple smaller antennas. This upgrade lowers the chance that disasters will affect your ground stations.";

private string o1desc = "Improving photon-counting detectors enables the widespread deployment of optical communication receivers in space and on the ground. This upgrade grants a minor increase in the capacity of your network's ground stations.";
private string o2desc = "Development of virtual large apertures improves reception of weak optical signals. In addition, space-based large aperture optics enable higher uplink rates to spacecraft. With this upgrade contract completion bonuses generate more science.";
private string o3desc = "Improving the amplifiers of space-based lasers will enable higher power operation and extend the lifetime of the terminals. This upgrade will reduce the upkeep cost of ground stations.";
private string o4desc = "Improving stabilization systems and developing beaconless pointing capabilities will allow the use of optical communications technology throughout the solar system. As a result, your network's clients will generate more Science than before.";

private string p1desc = "Development of high-resolution sensors and data processing algorithms will enable missions of greater complexity and scope. As a result, clients on your network will provide more Credits each round.";
private string p2desc = "The ability to analyze computer vision data in real time is critical for advanced functions such as precision formation flying and autonomous approach and landing.";
private string p3desc = "Research into autonomous navigation and maneuvering systems will reduce the need for ground-based navigational support. As a result, clients on your network will use less capacity.";
private string p4desc = "Research into autonomous systems includes technologies such collaborative sensor fusion, pattern recognition, and hazard search and detection. As a result, clients on your network become more effective at working together.";

private string i1desc = "Modern cryptography is required to support secure communications and sensitive missions. This upgrade gives a slight increase to Credits per round from network clients.";
private string i2desc = "Developing robust ad hoc and mesh networking technology enables multiple satellites to coordinate to complete missions with less reliance on communication with the ground. This upgrade reduces the effects of disasters on your network.";
private string i3desc = "Disruption Tolerant Networking reduces a satellite's dependence on a continuous network connection by using new techniques to ensure reliable data transmission over unreliable networks. As a result, satellites on your network generate more Science each round.";
private string i4desc = "Adopting shared transmission protocols will eventually allow inter-network communication and international interoperability while reducing software maintenance overhead. This upgrade will reduce the upkeep cost of ground stations.";

private string inDesc = "The Integrated Network is the ultimate goal of your office. This upgrade will combine your networks into a single, unified space communications and navigation architecture to provide solar system-wide coverage and full connectivity for Earth, Moon, and Mars.";

// Control upgrade data and logic
public void Awake () {
  // Ledger, GameLoop, ContractLimits and Rules are expected on this same GameObject; GetComponent
  // returns null if one is absent, and the first later use of that field then throws.
  ledger = gameObject.GetComponent<Ledger>();
  gameLoop = gameObject.GetComponent<GameLoop>();

  // GameObject.Find returns null when no active object has this name, so the GetComponent calls
  // after it would throw.
  GameObject networks = GameObject.Find("_Networks");
  nen = networks.GetComponent<NearEarthNetwork>();
  sn = networks.GetComponent<SpaceNetwork>();
  dsn = networks.GetComponent<DeepSpaceNetwork>();

  limits = gameObject.GetComponent<ContractLimits>();
  rules = gameObject.GetComponent<Rules>();

  notifier = GameObject.Find("_Interface").GetComponent<TransientNotification>();
  // gameLoop sits on this GameObject, so Character is looked up on this object too.
  character = gameLoop.GetComponent<Character>();

 // NEN Upgrades
 upgrades = new Hashtable();
 Upgrade up = null;

 up = new Upgrade ("Software Defined Radio", 20, 20, Tier.Tier1, 1, 2);
 up.description = r1desc;
 up.img = r1Img;
 up.imgDim = rImgDim;
 // Bonus ranges are multiplied and then truncated, so a bonus range of 10 to 25 becomes 12 to 30,
 // and a value of 7 becomes 8, not 8.4.
 up.effect = () => { ScaleCreditsBonusByDecimalPercent(1.2f); };
 up.effectDesc = "Contract completion bonuses of Credits increase by 20 percent.";
 upgrades["r1"] = up;

 up = new Upgrade ("Ka-band Solid State Power Amplifier", 60, 0, Tier.Tier1, 1, 1);
 up.description = r2desc;
 up.img = r2Img;
 up.imgDim = rImgDim;
 up.effect = () => { ScaleSciencePerTurnByDecimalPercent(1.2f); };
 up.effectDesc = "Network clients generate an additional 20 percent Science per round.";
 upgrades["r2"] = up;

 up = new Upgrade ("Low Density Parity Coding", 40, 40, Tier.Tier1, 2, 2);
 up.description = r3desc;
 up.img = r3Img;
 up.imgDim = rImgDim;
 // Each key in reqs must exist in this table; an unknown key makes IsAvailable cast null and read
 // active on it.
 up.reqs = new string[] { "r1" };
 up.effect = () => { ScaleClientCapacityByDecimalPercent(0.8f); };
 up.effectDesc = "Network clients require 20 percent less capacity.";
 // infraReqs gives the minimum active node counts in the order NEN, SN, DSN, matching the three
 // checks in IsAvailable.
 up.infraReqs = new int[] {2, 0, 0};
 upgrades["r3"] = up;

 up = new Upgrade ("Antenna Arrays", 40, 20, Tier.Tier1, 2, 1);
 up.description = r4desc;
 up.img = r4Img;
 up.imgDim = rImgDim;
 up.reqs = new string[] { "r2" };
 // The effect subtracts from a Rules field and unlocks a mission by scene object name. Running it
 // twice would subtract twice, which is why Load skips upgrades already active.
 up.effect = () => { rules.complexityDisasterChanceScalar -= 1; 
  Mission m = GameObject.Find("MissionICESat").GetComponent<Mission>();
  m.Unlock(); };
 up.effectDesc = "Disasters are less likely to affect ground stations.";
 up.unlockText = "★ Unlocks ICESat.";
up.infraReqs = new int[] {2, 0, 0};
 upgrades["r4"] = up;

 // SN Upgrades
 up = new Upgrade ("Detector Development", 20, 60, Tier.Tier1, 2, 3);
 up.description = o1desc;
 up.img = o1Img;
 up.imgDim = oImgDim;
 // The 1.2 multiplier applies only to NEN nodes; SN and DSN node capacities are left as they are.
 up.effect = () => { ScaleGroundCapacityByDecimalPercent(1.2f); };
 up.effectDesc = "Ground station capacity is increased by 20 percent.";
 up.infraReqs = new int[] {2, 0, 0};
 upgrades["o1"] = up;

 up = new Upgrade ("Large Apertures", 140, 80, Tier.Tier2, 3, 3);
 up.description = o2desc;
 up.img = o2Img;
 up.imgDim = oImgDim;
 up.reqs = new string[] { "o1" };
 up.effect = () => { ScaleScienceBonusByDecimalPercent(1.2f); 
  // This runs before Purchase raises the tier to Tier2, so the event and notice appear only
  // while the tier is still below Tier2, when the Space Network is first unlocked.
  // SaveLoad restores the saved tier before Load activates upgrades, so a resume skips it.
  if (gameLoop.GetNetworkTier() < Tier.Tier2) { 
   EventScreen e = GameObject.Find("_Interface").GetComponent<EventScreen>(); 
   e.ShowEvent(EventScreen.GameEvent.SN); 
   notifier.Notify("You have unlocked the Space Network. New ground stations are available for purchase.", "StoreScreen", "ButtonStore"); 
  } };
 up.effectDesc = "Contract completion bonuses of Science increase by 20 percent.";
 up.unlockText = "✪ Unlocks the Space Network.\n\n✪ Allows the purchase of additional NEN ground stations: Esrange Satellite Station, Inuvik Satellite Station, Santiago Satellite Station, Svalbard Satellite Station.";
 upgrades["o2"] = up;

 up = new Upgrade ("Laser Improvements", 60, 300, Tier.Tier2, 4, 4);
 up.description = o3desc;
 up.img = o3Img;
 up.imgDim = oImgDim;
 up.effect = () => { ScaleUpkeepByDecimalPercent(0.8f); };
 up.effectDesc = "Upkeep cost per station is reduced by 20 percent.";
 up.infraReqs = new int[] {4, 4, 0};
 upgrades["o3"] = up;

 up = new Upgrade ("Acquisition and Tracking", 340, 200, Tier.Tier3, 5, 4);
 up.description = o4desc;
 up.img = o4Img;
 up.imgDim = oImgDim;
 up.reqs = new string[] { "o2", "o3" };
 up.effect = () => { ScaleSciencePerTurnByDecimalPercent(1.2f);
  // This runs before Purchase raises the tier to Tier3, so the event and notice appear only
  // while the tier is still below Tier3, when the Deep Space Network is first unlocked.
  // SaveLoad restores the saved tier before Load activates upgrades, so a resume skips it.
  if (gameLoop.GetNetworkTier() < Tier.Tier3) { 
   EventScreen e = GameObject.Find("_Interface").GetComponent<EventScreen>(); 
   e.ShowEvent(EventScreen.GameEvent.DSN); 
   notifier.Notify("You have unlocked the Deep Space Network. New ground stations are available for purchase.", "StoreScreen", "ButtonStore"); 
  } };
 up.effectDesc = "Network clients generate an additional 20 percent Science per round.";
 up.unlockText = "✪ Unlocks the Deep Space Network.\n\n✪ Allows the purchase of additional NEN ground stations: Dongara Satellite Station, Satellite Applications Centre, South Point Satellite Station, Weilheim Ground Station.";
 upgrades["o4"] = up;

 // INFO-COMM Upgrades
 up = new Upgrade ("Sensor Technology", 60, 0, Tier.Tier1, 2, 5);
 up.description = p1desc;
 up.img = p1Img;
 up.imgDim = pImgDim;
 up.effect = () => { ScaleCreditsPerTurnByDecimalPercent(1.2f); };
 up.effectDesc = "Network clients generate an additional 20 percent Credits per round.";
 up.infraReqs = new int[] {2, 0, 0};
 upgrades["p1"] = up;

 up = new Upgrade ("Vision Processing", 40, 160, Tier.Tier2, 3, 5);
 up.description = p2desc;
 up.img = p2Img;
 up.imgDim = pImgDim;
 // Requires one upgrade from this line and one from the optical line, so it joins the two
 // branches.
 up.reqs = new string[] { "p1", "o2" };
 up.effect = () => { 
  ClientOfferScreen o = GameObject.Find("_Interface").GetComponent<ClientOfferScreen>();
  // Sets the offer count to three outright instead of adding to it.
  o.UpdateNumOffers(3);
  Mission m = GameObject.Find("MissionShuttle").GetComponent<Mission>();
  m.Unlock();
  };
 up.effectDesc = "Three client offers are shown each round instead of two.";
 up.unlockText = "★ Unlocks the Space Shuttle.";
 up.infraReqs = new int[] {4, 4, 0};
 upgrades["p2"] = up;

 up = new Upgrade ("Auto-navigation and Maneuver Tech", 100, 400, Tier.Tier2, 4, 5);
 up.description = p3desc;
 up.img = p3Img;
 up.imgDim = pImgDim;
 up.reqs = new string[] { "p2" };
 up.effect = () => { ScaleClientCapacityByDecimalPercent(0.8f);
  Mission m = GameObject.Find("MissionISS").GetComponent<Mission>();
  m.Unlock();
   };
 up.effectDesc = "Network clients require 20 percent less capacity.";
 up.unlockText = "★ Unlocks the International Space Station.";
 up.infraReqs = new int[] {4, 4, 0};
 upgrades["p3"] = up;

 up = new Upgrade ("Autonomous Systems", 140, 360, Tier.Tier3, 6, 5);
 up.description = p4desc;
 up.img = p4Img;
 up.imgDim = pImgDim;
 up.reqs = new string[] { "p3", "o4" };
 // The per-client amounts of 2 Credits and 1 Science are passed to NEN, matching the effect text
 // below.
 up.effect = () => { nen.ActivateAutonomousSystemsUpgrade(2, 1); 
  Mission m = GameObject.Find("MissionMRO").GetComponent<Mission>();
  m.Unlock();
  };
 up.effectDesc = "Each round you receive an additional 2 Credits and 1 Science per client on your network.";
 up.unlockText = "★ Unlocks the Mars Reconnaissance Orbiter.";
 up.infraReqs = new int[] {8, 0, 3};
 upgrades["p4"] = up;

 up = new Upgrade ("Modern Cryptography Systems", 0, 40, Tier.Tier1, 1, 7);
 up.description = i1desc;
 up.img = i1Img;
 up.imgDim = iImgDim;
 up.reqs = new string[] { "r1" };
 up.effect = () => { ScaleCreditsPerTurnByDecimalPercent(1.2f); };
 up.effectDesc = "Network clients generate an additional 20 percent Credits per round.";
 upgrades["i1"] = up;

 up = new Upgrade ("Adaptive Network Topology", 40, 150, Tier.Tier2, 4, 6);
 up.description = i2desc;
 up.img = i2Img;
 up.imgDim = iImgDim;
 // This is a flat subtraction from a Rules field, not a multiplier like the Scale helpers.
 up.effect = () => { rules.disasterAttenuationPercent -= 5; };
 up.effectDesc = "Disasters have 5 percent less impact on your network's capacity.";
 up.infraReqs = new int[] {4, 4, 0};
 upgrades["i2"] = up;

 up = new Upgrade ("Disruption Tolerant Networking", 180, 230, Tier.Tier3, 6, 6);
 up.description = i3desc;
 up.img = i3Img;
 up.imgDim = iImgDim;
 up.reqs = new string[] { "i2" };
 up.effect = () => { ScaleSciencePerTurnByDecimalPercent(1.2f);
  Mission m = GameObject.Find("MissionOpportunity").GetComponent<Mission>();
  m.Unlock(); };
 up.effectDesc = "Network clients generate an additional 20 percent Science per round.";
 up.unlockText = "★ Unlocks the Opportunity Rover.";
 up.infraReqs = new int[] {8, 0, 3};
 upgrades["i3"] = up;

 up = new Upgrade ("Shared Transmission Protocols", 160, 260, Tier.Tier2, 6, 7);
 up.description = i4desc;
 up.img = i4Img;
 up.imgDim = iImgDim;
 up.effect = () => { ScaleUpkeepByDecimalPercent(0.8f); 
  Mission m = GameObject.Find("MissionKepler").GetComponent<Mission>();
  m.Unlock(); };
 up.effectDesc = "Upkeep cost per station is reduced by 20 percent.";
 up.unlockText = "★ Unlocks Kepler.";
 up.infraReqs = new int[] {8, 0, 3};
 upgrades["i4"] = up;

 // No infraReqs are set here; only the three prerequisites and the costs limit this upgrade.
 up = new Upgrade ("Integrated Network", 520, 540, Tier.Tier3, 6, 1);
 up.description = inDesc;
 up.img = inImg;
 up.imgDim = inImgDim;
 up.effect = () => { gameLoop.UnlockIntegratedNetwork(); };
 up.effectDesc = "Victory is yours!";
 up.unlockText = "✪ Unlocks the Integrated Network.";
 up.reqs = new string[] { "o4", "i3", "i4" };
 upgrades["in"] = up;
}

// Accessor for the upgrade table
public Hashtable GetUpgrades() { return upgrades; }

// Activate an upgrade
public void Purchase (Upgrade upgrade) {
 // Only positive costs create ledger entries, so a zero cost adds no transaction. Purchase does
 // not call IsAvailable, so the caller must check first.
 if (upgrade.costCredits > 0) ledger.NewTransaction(Currency.Credits, upgrade.name, upgrade.costCredits, TransactionType.Outgo);
 if (upgrade.costScience > 0) ledger.NewTransaction(Currency.Science, upgrade.name, upgrade.costScience, TransactionType.Outgo);
 // Activate runs the effect before the tier is raised below; the o2 and o4 effects rely on this to
 // detect the first unlock of a network.
 upgrade.Activate();

 notifier.Notify("Research Completed: " + upgrade.name + ". " + upgrade.effectDesc);

 // The tier only moves upward: buying a Tier1 upgrade after a Tier2 one leaves the tier at Tier2.
 if (upgrade.tier > gameLoop.GetNetworkTier()) {
  gameLoop.SetNetworkTier(upgrade.tier);
 }
}

// Check if this is possible to research
public string IsAvailable (Upgrade upgrade) {
  // Check if enough resources
  // Check network requirements
  // Check if upgrade requirements are met
  string error = "";

  // Each failing check overwrites error, so the last failing check decides the message, and an
  // empty string means the upgrade can be bought. With too few credits and a missing prerequisite,
  // the result is "Missing prerequisites".
  if (ledger.GetHoldings(Currency.Credits) < upgrade.costCredits
   || ledger.GetHoldings(Currency.Science) < upgrade.costScience)
    error = "Insufficient resources";

  // The else-if chain reports only the first network that lacks nodes, checking NEN, then SN, then
  // DSN.
  if (nen.GetActiveNodes().Length < upgrade.infraReqs[0]) 
    error = "Insufficient infrastructure\nBuild more NEN nodes"; 
   else if (sn.GetActiveNodes().Length < upgrade.infraReqs[1])
    error = "Insufficient infrastructure\nBuild more SN nodes"; 
   else if (dsn.GetActiveNodes().Length < upgrade.infraReqs[2])
    error = "Insufficient infrastructure\nBuild more DSN nodes";
 // Every prerequisite is checked; one inactive upgrade is enough to set the error.
 foreach (string s in upgrade.reqs) {
   Upgrade u = (Upgrade)upgrades[s];
   if (!u.active) error = "Missing prerequisites";
  }

  return error;
 }
 
 // Private upgrade effects, accessible from Upgrade Manager only

 private void ScaleCreditsPerTurnByDecimalPercent(float p) {
  // The (int) cast truncates toward zero, so with p = 1.2 a minimum of 7 becomes 8 and a maximum
  // of 9 becomes 10. Select and ToArray build new arrays that replace the old ones.
  limits.creditsMin = limits.creditsMin.Select(v => (int)(v * p)).ToArray();
  limits.creditsMax = limits.creditsMax.Select(v => (int)(v * p)).ToArray();
 }

 /// <summary>
 /// Three upgrades call this with 1.2, so a value of 10 becomes 12, then 14, then 16 because each
 /// result is truncated.
 /// </summary>
 private void ScaleSciencePerTurnByDecimalPercent(float p) {
  limits.scienceMin = limits.scienceMin.Select(v => (int)(v * p)).ToArray();
  limits.scienceMax = limits.scienceMax.Select(v => (int)(v * p)).ToArray();
 }

 private void ScaleCreditsBonusByDecimalPercent(float p) {
  limits.bonusCreditsMin = limits.bonusCreditsMin.Select(v => (int)(v * p)).ToArray();
  limits.bonusCreditsMax = limits.bonusCreditsMax.Select(v => (int)(v * p)).ToArray();
 }

 private void ScaleScienceBonusByDecimalPercent(float p) {
  limits.bonusScienceMin = limits.bonusScienceMin.Select(v => (int)(v * p)).ToArray();
  limits.bonusScienceMax = limits.bonusScienceMax.Select(v => (int)(v * p)).ToArray();
 }

 
 /// <summary>
 /// Future clients take their capacity from the rescaled ranges, and existing NEN contracts are
 /// rescaled in the loop below.
 /// </summary>
 private void ScaleClientCapacityByDecimalPercent(float p) {
  limits.capacityMin = limits.capacityMin.Select(v => (int)(v * p)).ToArray();
  limits.capacityMax = limits.capacityMax.Select(v => (int)(v * p)).ToArray();
   
  Contract[] contracts = nen.GetContracts();
  
  foreach (Contract contract in contracts) {
	// Existing contracts use RoundToInt, not truncation: 7 times 0.8 gives 6 here, but 5 in the
	// limit arrays above.
	contract.capacityRequired = Mathf.RoundToInt(contract.capacityRequired * p);
  }
  
  // Used capacity is recomputed only after every contract has changed, so the total matches the
  // new requirements.
  nen.CalcCapacityUsed();
 }
 
 private void ScaleGroundCapacityByDecimalPercent(float p) {
  NearEarthNetworkNode[] nodes = nen.GetComponents();
  foreach (NearEarthNetworkNode node in nodes) {
	// With p = 1.2 a nominal capacity of 10 becomes 12. Actual capacity is then rebuilt from the
	// new nominal, so a node under disaster stays attenuated relative to its raised capacity.
	node.capacityNominal = Mathf.RoundToInt(node.capacityNominal * p);
	node.capacityActual = node.disaster
	 ? rules.DisasterAttenuate(node.capacityNominal)
	 : node.capacityNominal;
  }
  // The network's total capacity is recomputed once, after all nodes are updated.
  nen.CalcCapacity();
 }
 
 private void ScaleUpkeepByDecimalPercent(float p) {
  NearEarthNetworkNode[] nodes = nen.GetComponents();
  // o3 and i4 both pass 0.8, so upkeep of 10 goes to 8 and then 6, because 6.4 is rounded; an
  // upkeep of 3 becomes 2.
  foreach (NearEarthNetworkNode node in nodes) node.upkeep = Mathf.RoundToInt(node.upkeep * p);
  // Expected income depends on upkeep, so it is recomputed right after the change.
  nen.CalcExpectedIncome();
 }
 
public string[] Save() {
  List<string> upgrade_arr = new List<string>();
  // Hashtable enumeration order is not fixed, so the order of the saved keys carries no meaning.
  foreach (string k in upgrades.Keys) {
   Upgrade upgrade = (Upgrade)upgrades[k];
   if (upgrade.active) {
    upgrade_arr.Add(k);
   }
  }

  string[] upgrade_sr = upgrade_arr.ToArray();
  string char_key = character.GetCharkey();
  // 17.0f forces float division; integer division would give 0 until every upgrade is active. With
  // 5 of 17 active, 100 times 0.294 rounds to 29 percent.
  character.SetUpgradesPercent(char_key, Mathf.RoundToInt(100 * (upgrade_sr.Length / 17.0f)));
  return upgrade_sr;
 }

 /// <summary>
 /// Reactivation goes through Activate, not Purchase, so Load charges nothing, sends no notice and
 /// leaves the network tier unchanged. The table must already be built by Awake, and an unknown key
 /// makes the cast yield null and the active check throw.
 /// </summary>
 public void Load (string[] activeUpgrades) {
  for (int i = 0; i < activeUpgrades.Length; i++) {
   Upgrade upgrade = (Upgrade)upgrades[activeUpgrades[i]];
   // The active check keeps an effect from being applied twice, since effects such as the Rules
   // subtractions and the Scale helpers are not idempotent.
   if (!upgrade.active) upgrade.Activate();
  }
 }
}
