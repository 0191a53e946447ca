/*
 * Represents one ground terminal or relay satellite of the Space Network that the player can build
 * and select. Start fills the display fields from the static table, using the enum name as the
 * key, and caches the network, the transform and the prefabs, so Activate, Select and Highlight
 * work only after Start has run. Activating registers the node with the SpaceNetwork and switches
 * on its child label and Receiver. Selecting goes through the Selector, spawns a glowing
 * indicator, asks the network to highlight nodes and switches on this object's Transmitter, and
 * Deselect undoes those steps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class SpaceNetworkNode : MonoBehaviour, Selectable {
 public string nodeName;
 public string shortName;
 public string loc;
 public string description;
 public string prereq;
 public bool activated;
 public bool selected;
 public int cost = 800;
 
 /// <summary>
 /// Each value's name is the key into the nodes table, so a new value needs a matching entry there,
 /// or Start throws when it reads from the missing entry.
 /// </summary>
 [System.Serializable]
 public enum SNNodeID {GRGT, WhiteSands, TDRS3, TDRS4, TDRS5, TDRS6, TDRS10}
 public SNNodeID snnodeID;
 
 public Texture2D img1;
 public Texture2D img2;
 public Texture2D img3;
 
 private Transmitter transmitter;
 /// <summary>
 /// Static text for every node, keyed by SNNodeID name; each entry holds name, shortName, loc,
 /// description and prereq strings that Start copies into the public fields, replacing whatever was
 /// set on the component.
 /// </summary>
 private static Hashtable nodes = new Hashtable {
	{"WhiteSands", new Hashtable { {"name", "White Sands Complex"}, {"shortName", "White Sands Complex"}, {"loc", "White Sands, New Mexico"}, {"description", "White Sands Complex (WSC) consists of two ground terminals: White Sands Ground Terminal (WSGT) and Second TDRSS Ground Terminal (STGT). WSGT supports Tracking and Data Relay Satellite (TDRS) 5 and 10. STGT supports TDRS 4 and 6."}, {"prereq", string.Empty} }},
	{"GRGT", new Hashtable { {"name", "Guam Remote Ground Terminal"}, {"shortName", "Guam Remote Ground Terminal"}, {"loc", "Guam"}, {"description", "Guam Remote Ground Terminal (GRGT) is remotely operated from White Sands Complex (WSC). GRGT supports Tracking and Data Relay Satellite (TDRS) 3."}, {"prereq", "WSGT"} }},
	{"TDRS3", new Hashtable { {"name", "Tracking and Data Relay Satellite 3"}, {"shortName", "TDRS 3"}, {"loc", "Geosynchronous orbit\n65˚ East"}, {"description", "Tracking and Data Relay Satellite (TDRS) 3 is a first-generation TDRS. Located in geosynchronous orbit at 65 degrees East longitude, TDRS 3 relays data to the Guam Remote Ground Terminal (GRGT). It transmits and receives data on the S and Ku bands. Antennas: 4.9 meter S/Ku-band Singe Access antenna (2); S-band Multiple Access antenna array; S-band Omni antenna for Tracking, Telemetry, and Control (TT&C); 2.0 meter Ku-band Space-to-Ground Link antenna."}, {"prereq", "GRGT"} }},
	{"TDRS4", new Hashtable { {"name", "Tracking and Data Relay Satellite 4"}, {"shortName", "TDRS 4"}, {"loc", "Geosynchronous orbit\n46˚ West"}, {"description", "Tracking and Data Relay Satellite (TDRS) 4 is a first-generation TDRS. Located in geosynchronous orbit at 46 degrees West longitude, TDRS 4 relays data to the Second TDRSS Ground Terminal (STGT), a part of the White Sands Complex (WSC). It transmits and receives data on the S and Ku bands. Antennas: 4.9 meter S/Ku-band Singe Access antenna (2); S-band Multiple Access antenna array; S-band Omni antenna for Tracking, Telemetry, and Control (TT&C); 2.0 meter Ku-band Space-to-Ground Link antenna."}, {"prereq", "WSGT"} }},
	{"TDRS5", new Hashtable { {"name", "Tracking and Data Relay Satellite 5"}, {"shortName", "TDRS 5"}, {"loc", "Geosynchronous orbit\n174˚ West"}, {"description", "Tracking and Data Relay Satellite (TDRS) 5 is a first-generation TDRS. Located in geosynchronous orbit at 174 degrees West longitude, TDRS 5 relays data to the White Sands Ground Terminal (WSGT), a part of the White Sands Complex (WSC). It transmits and receives data on the S and Ku bands. Antennas: 4.9 meter S/Ku-band Singe Access antenna (2); S-band Multiple Access antenna array; S-band Omni antenna for Tracking, Telemetry, and Control (TT&C); 2.0 meter Ku-band Space-to-Ground Link antenna."}, {"prereq", "WSGT"} }},
	{"TDRS6", new Hashtable { {"name", "Tracking and Data Relay Satellite 6"}, {"shortName", "TDRS 6"}, {"loc", "Geosynchronous orbit\n174˚ West"}, {"description", "Tracking and Data Relay Satellite (TDRS) 6 is a first-generation TDRS. Located in geosynchronous orbit at 174 degrees West longitude, TDRS 6 relays data to the Second TDRSS Ground Terminal (STGT), a part of the White Sands Complex (WSC). It transmits and receives data on the S and Ku bands. Antennas: 4.9 meter S/Ku-band Singe Access antenna (2); S-band Multiple Access antenna array; S-band Omni antenna for Tracking, Telemetry, and Control (TT&C); 2.0 meter Ku-band Space-to-Ground Link antenna."}, {"prereq", "WSGT"} }},
	{"TDRS10", new Hashtable { {"name", "Tracking and Data Relay Satellite 10"}, {"shortName", "TDRS 10"}, {"loc", "Geosynchronous orbit\n42˚ West"}, {"description", "Tracking and Data Relay Satellite (TDRS) 10 is a second-generation TDRS. Located in geosynchronous orbit at 42 degrees West longitude, TDRS 10 relays data to the White Sands Ground Terminal (WSGT), a part of the White Sands Complex (WSC). It transmits and receives data on the S and Ku bands as well as the higher-frequency Ka-band. Antennas: 4.9 meter S/Ku/Ka-band Singe Access antenna (2); S-band Multiple Access antenna array; S-band Omni antenna for Tracking, Telemetry, and Control (TT&C); 2.0 meter Ku-band Space-to-Ground Link antenna."}, {"prereq", "WSGT"} }}
 };

 private SpaceNetwork sn;
 private Rules rules;
 private Selector selector;
 private GameObject detonatorPrefab;
 private GameObject selectionIndicator;
 private GameObject highlightIndicator;
 private GameObject selectionPrefab;
 private Transform _transform;

 /// <summary>
 /// Used when the node is built: does the same as ActivateQuiet and also spawns the construction
 /// explosion at the node, parented to it so it stays with the node.
 /// </summary>
 public void Activate() {
  activated = true;
  // Enabling the whole hierarchy first lets the child TextMesh and Receiver be found below,
  // because GetComponentInChildren skips inactive objects.
  gameObject.SetActiveRecursively(true);
  sn.Install(this);
  
  GameObject go = (GameObject)Instantiate(detonatorPrefab, _transform.position, Quaternion.identity);
  go.transform.parent = _transform;
  go.transform.localRotation = Quaternion.identity;
  
  TextMesh t = gameObject.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
  t.text = nodeName;
  
  Receiver r = gameObject.GetComponentInChildren(typeof(Receiver)) as Receiver;
  // Marks the receiver live so that transmitters scanning in LateUpdate will consider linking to
  // it.
  r.activated = true;
 }
 
 /// <summary>
 /// Brings the node online without the explosion effect; otherwise identical to Activate.
 /// </summary>
 public void ActivateQuiet() {
  activated = true;
  gameObject.SetActiveRecursively(true);
  sn.Install(this);
  
  TextMesh t = gameObject.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
  t.text = nodeName;
  
  Receiver r = gameObject.GetComponentInChildren(typeof(Receiver)) as Receiver;
  r.activated = true;
 }
 
 public void Select() {
  // Unbuilt nodes cannot be selected, and a second click on a selected node does not spawn another
  // indicator.
  if (activated && !selected) {
   selected = true;
   selector.Select(this);
  
   selectionIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   selectionIndicator.transform.parent = _transform;
   StartCoroutine(AnimateSelection());
   sn.HighlightNodes(true);
   if (transmitter) transmitter.Activate();
  }
 }
 
 /// <summary>
 /// Has no guard, but the transmitter and indicator are null-checked, so calling it on a node that
 /// was never selected only clears the flag and tells the network to drop its highlight.
 /// </summary>
 public void Deselect() {
  if (transmitter) transmitter.Deactivate();
  if (selectionIndicator) Destroy(selectionIndicator);
  selected = false;
  sn.HighlightNodes(false);
 }
 
 public string GetSelectionDisplayText() {
  // For TDRS3 this gives "TDRS 3\nGeosynchronous orbit\n65˚ East\n\nSpace Network\n"; the newline
  // inside loc puts the longitude on its own line.
  return shortName + "\n" + loc + "\n" + "\nSpace Network" + "\n";
 }
 
 public void OnMouseDown() {
  if (activated && !selected) Select();
 }

 /// <summary>
 /// Runs before Start, so the selector and transmitter are ready before any click arrives.
 /// </summary>
 public void Awake() {
  selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
  // Unity sends OnMouseDown only to objects with a collider, so this sphere with radius 4 is the
  // node's click target.
  SphereCollider sc = (SphereCollider)gameObject.AddComponent("SphereCollider");
  sc.radius = 4;
  // May be null; Select and Deselect check it before use.
  transmitter = (Transmitter)gameObject.GetComponent(typeof(Transmitter));
 }

 public void Start() {
  sn = (SpaceNetwork)GameObject.Find("_Networks").GetComponent(typeof(SpaceNetwork));
  rules = (Rules)GameObject.Find("_GameManager").GetComponent(typeof(Rules));
  
  Hashtable h = (Hashtable)nodes[this.snnodeID.ToString()];
  nodeName = (string)h["name"];
  shortName = (string)h["shortName"];
  description = (string)h["description"];
  loc = (string)h["loc"];
  prereq = (string)h["prereq"];
  
  // Cached because Activate, Select and Highlight read the position repeatedly.
  _transform = transform;
  
  detonatorPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-Construction");
  selectionPrefab = (GameObject)Resources.Load("NENNodeSelectionIndicator");
 }

 /// <summary>
 /// Raises the light from 0 to 2 at 2 units per second, about one second, one step per frame; the
 /// loop ends early if Deselect destroys the indicator, since the destroyed light then tests false.
 /// </summary>
 public IEnumerator AnimateSelection() {
  Light l = selectionIndicator.light;
  l.intensity = 0;
  while (l && l.intensity < 2) {
   l.intensity += Time.deltaTime * 2;
   yield return null;
  }
 }
 
 /// <summary>
 /// Slower and dimmer than the selection fade: 0.2 units per second up to 1, about five seconds.
 /// </summary>
 public IEnumerator AnimateHighlight() {
  Light l = highlightIndicator.light;
  l.intensity = 0;
  while (l && l.intensity < 1) {
   l.intensity += Time.deltaTime * 0.2f;
   yield return null;
  }
 }
 
 /// <summary>
 /// Uses the same prefab as the selection indicator; turning off destroys the indicator only if one
 /// exists.
 /// </summary>
 public void Highlight(bool on) {
  if (on) {
   highlightIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   highlightIndicator.transform.parent = _transform;
   StartCoroutine(AnimateHighlight());
  } else if (highlightIndicator) Destroy(highlightIndicator);
 }
}
