using UnityEngine;
using System.Collections;

/// <summary>
/// A special NASA mission; it stays locked until a research upgrade calls Unlock, and once
/// unlocked it can be selected to draw its communication link.
/// </summary>
[System.Serializable]
public class Mission : MonoBehaviour, Selectable {
 public string missionName;
 public string network;
 public string description;
 public bool activated;
 public bool selected;
 
 public Texture2D img1;
 public Texture2D img2;
 public Texture2D img3;
 
 /// <summary>
 /// Keyed by the mission object's name, which is also how UpgradeManager finds each mission.
 /// </summary>
 private static Hashtable missions = new Hashtable {
	{"MissionICESat", new Hashtable { {"name", "ICESat"}, {"network", "Near Earth Network"}, {"description", "The Ice, Cloud, and land Elevation Satellite (ICESat) measured the mass balance of the polar ice sheets, cloud and aerosol heights, and land topography and vegetation with its Geoscience Laser Altimeter System (GLAS). It flew in a polar orbit from 2003 to 2010 and sent its data down to ground stations of the Near Earth Network."} }},
	{"MissionShuttle", new Hashtable { {"name", "Space Shuttle"}, {"network", "Space Network"}, {"description", "The Space Shuttle was NASA's reusable crewed spacecraft, flown on 135 missions from 1981 to 2011. In orbit it relayed voice, telemetry, and video through the Tracking and Data Relay Satellites of the Space Network, which kept it in contact with the ground for most of each orbit."} }},
	{"MissionISS", new Hashtable { {"name", "International Space Station"}, {"network", "Space Network"}, {"description", "The International Space Station (ISS) is a crewed research laboratory in low Earth orbit, built and operated by a partnership of space agencies. It keeps nearly continuous contact with mission control through the Tracking and Data Relay Satellites of the Space Network."} }},
	{"MissionMRO", new Hashtable { {"name", "Mars Reconnaissance Orbiter"}, {"network", "Deep Space Network"}, {"description", "The Mars Reconnaissance Orbiter (MRO) has studied Mars from orbit since 2006 with a high-resolution camera, spectrometers, and a shallow subsurface radar. Besides returning its own data to the Deep Space Network, it relays data from landers and rovers on the Martian surface."} }},
	{"MissionOpportunity", new Hashtable { {"name", "Opportunity Rover"}, {"network", "Deep Space Network (relayed by MRO)"}, {"description", "Opportunity is one of the two Mars Exploration Rovers, landed on Meridiani Planum in 2004. Planned for a mission of 90 days, it kept driving and exploring craters for years. Much of its data reaches Earth by way of orbiters such as the Mars Reconnaissance Orbiter, which pass it on to the Deep Space Network."} }},
	{"MissionKepler", new Hashtable { {"name", "Kepler"}, {"network", "Deep Space Network"}, {"description", "The Kepler space telescope, launched in 2009, searches for Earth-size planets around other stars by watching for the slight dimming of a star as a planet passes in front of it. From its Earth-trailing orbit around the Sun it sends its data home through the Deep Space Network."} }}
 };
 
 private Transmitter transmitter;
 private Selector selector;
 private GameObject selectionIndicator;
 private GameObject selectionPrefab;
 private Transform _transform;
 
 /// <summary>
 /// Shows the mission in the scene and makes it selectable; a mission with a Receiver child (MRO)
 /// also becomes a link target for the missions it relays.
 /// </summary>
 public void Unlock() {
  activated = true;
  gameObject.SetActiveRecursively(true);
  
  Receiver r = gameObject.GetComponentInChildren(typeof(Receiver)) as Receiver;
  if (r) r.activated = true;
 }
 
 public void Select() {
  // Locked or already selected missions do nothing, so only one indicator is spawned per selection.
  if (activated && !selected) {
   selected = true;
   selector.Select(this);
   
   selectionIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   selectionIndicator.transform.parent = _transform;
   StartCoroutine(AnimateSelection());
   // Missions with no Transmitter component are selectable but never draw links.
   if (transmitter) transmitter.Activate();
  }
 }
 
 public void Deselect() {
  if (transmitter) transmitter.Deactivate();
  if (selectionIndicator) Destroy(selectionIndicator);
  selected = false;
 }
 
 public string GetSelectionDisplayText() {
  return missionName + "\n" + "\n" + network + "\n";
 }
 
 public void OnMouseDown() {
  if (activated && !selected) Select();
 }
 
 public void Awake() {
  selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
  SphereCollider sc = (SphereCollider)gameObject.AddComponent("SphereCollider");
  sc.radius = 4;
  transmitter = (Transmitter)gameObject.GetComponent(typeof(Transmitter));
 }
 
 public void Start() {
  // The object's name must be a key of the missions table, or h is null and the casts below throw.
  Hashtable h = (Hashtable)missions[gameObject.name];
  missionName = (string)h["name"];
  network = (string)h["network"];
  description = (string)h["description"];
  
  _transform = transform;
  selectionPrefab = (GameObject)Resources.Load("NENNodeSelectionIndicator");
 }
 
 /// <summary>
 /// Ramps the light from 0 to 2 over about one second; the loop stops early if the indicator is
 /// destroyed mid-fade.
 /// </summary>
 public IEnumerator AnimateSelection() {
  Light l = selectionIndicator.light;
  l.intensity = 0;
  while (l && l.intensity < 2) {
   l.intensity += Time.deltaTime * 2;
   yield return null;
  }
 }
}
