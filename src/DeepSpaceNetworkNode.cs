/*
 * A Deep Space Network complex the player can buy and select. Start fills its texts from the nodes
 * table by dsnnodeID and finds the DeepSpaceNetwork and prefabs, so it must run before any
 * activation. Activate, with a construction explosion, or ActivateQuiet, without one, switches the
 * complex on, installs it in the network, labels it and arms its child Receiver. Selecting an
 * activated complex spawns a glowing indicator, tells the Selector, highlights every installed
 * complex and switches on its Transmitter if it has one; Deselect undoes these.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DeepSpaceNetworkNode : MonoBehaviour, Selectable {
 public string nodeName;
 public string shortName;
 public string loc;
 public string description;
 public bool activated;
 public bool selected;
 public int cost = 1000;
 
 /// <summary>
 /// The member names are the keys of the nodes table; the scene sets dsnnodeID on each complex.
 /// </summary>
 [System.Serializable]
 public enum DSNNodeID {Goldstone, Madrid, Canberra}
 
 public DSNNodeID dsnnodeID;
 
 public Texture2D img1;
 public Texture2D img2;
 public Texture2D img3;
 
 private Transmitter transmitter;
 private static Hashtable nodes = new Hashtable {
	{"Goldstone", new Hashtable { {"name", "Goldstone Deep Space Communications Complex"}, {"shortName", "Goldstone"}, {"loc", "Mojave Desert, California"}, {"description", "The Goldstone Deep Space Communications Complex (GDSCC) is one of the three complexes of NASA's Deep Space Network (DSN). It lies in the Mojave Desert near Barstow, California, about 120 degrees of longitude from each of the other two complexes, so that a spacecraft far from Earth is always in view of at least one of them. Antennas: 70 meter; 34 meter high efficiency; 34 meter beam waveguide (3)."} }},
	{"Madrid", new Hashtable { {"name", "Madrid Deep Space Communications Complex"}, {"shortName", "Madrid"}, {"loc", "Robledo de Chavela, Spain"}, {"description", "The Madrid Deep Space Communications Complex (MDSCC) is one of the three complexes of NASA's Deep Space Network (DSN). It lies in the hills west of Madrid, Spain, where the surrounding terrain shields the antennas from radio interference. Antennas: 70 meter; 34 meter high efficiency; 34 meter beam waveguide (2)."} }},
	{"Canberra", new Hashtable { {"name", "Canberra Deep Space Communication Complex"}, {"shortName", "Canberra"}, {"loc", "Tidbinbilla, Australia"}, {"description", "The Canberra Deep Space Communication Complex (CDSCC) is one of the three complexes of NASA's Deep Space Network (DSN). Located in the Tidbinbilla Valley near Canberra, Australia, it is the only complex in the southern hemisphere and so tracks spacecraft far south of the ecliptic. Antennas: 70 meter; 34 meter high efficiency; 34 meter beam waveguide."} }}
 };

 private DeepSpaceNetwork dsn;
 private Selector selector;
 private GameObject detonatorPrefab;
 private GameObject selectionIndicator;
 private GameObject highlightIndicator;
 private GameObject selectionPrefab;
 private Transform _transform;

 public void Activate() {
  activated = true;
  // Switching the whole object on recursively also wakes the child beacon, which the level builds
  // switched off.
  gameObject.SetActiveRecursively(true);
  dsn.Install(this);
  
  // The explosion is parented to the complex so it turns with Earth.
  GameObject go = (GameObject)Instantiate(detonatorPrefab, _transform.position, Quaternion.identity);
  go.transform.parent = _transform;
  go.transform.localRotation = Quaternion.identity;
  
  // The first TextMesh among the children serves as the label.
  TextMesh t = gameObject.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
  t.text = nodeName;
  
  // The child Receiver must exist; switching it on makes the complex a link target for
  // Transmitters on the DeepSpace network.
  Receiver r = gameObject.GetComponentInChildren(typeof(Receiver)) as Receiver;
  r.activated = true;
 }
 
 /// <summary>
 /// Same as Activate but spawns no explosion; relies on Start having run, since dsn, _transform and
 /// the prefabs are only set there.
 /// </summary>
 public void ActivateQuiet() {
  activated = true;
  gameObject.SetActiveRecursively(true);
  dsn.Install(this);
  
  TextMesh t = gameObject.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
  t.text = nodeName;
  
  Receiver r = gameObject.GetComponentInChildren(typeof(Receiver)) as Receiver;
  r.activated = true;
 }
 
 public void Select() {
  // Only a bought complex not already selected acts, so one selection indicator exists at a time.
  if (activated && !selected) {
   selected = true;
   selector.Select(this);
  
   selectionIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   selectionIndicator.transform.parent = _transform;
   StartCoroutine(AnimateSelection());
   // Every installed complex, this one included, also gets a highlight indicator.
   dsn.HighlightNodes(true);
   if (transmitter) transmitter.Activate();
  }
 }
 
 /// <summary>
 /// Runs whether or not the complex is selected; HighlightNodes(false) removes the highlight from
 /// every installed complex.
 /// </summary>
 public void Deselect() {
  if (transmitter) transmitter.Deactivate();
  if (selectionIndicator) Destroy(selectionIndicator);
  selected = false;
  dsn.HighlightNodes(false);
 }
 
 public string GetSelectionDisplayText() {
  return shortName + "\n" + loc + "\n" + "\nDeep Space Network" + "\n";
 }
 
 public void OnMouseDown() {
  // The click reaches this method through the collider Awake adds.
  if (activated && !selected) Select();
 }

 public void Awake() {
  selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
  SphereCollider sc = (SphereCollider)gameObject.AddComponent("SphereCollider");
  sc.radius = 4;
  // A complex may lack a Transmitter; Select and Deselect check before using it.
  transmitter = (Transmitter)gameObject.GetComponent(typeof(Transmitter));
 }

 public void Start() {
  dsn = (DeepSpaceNetwork)GameObject.Find("_Networks").GetComponent(typeof(DeepSpaceNetwork));
  
  // The key is the enum value's name, so every enum member must match a key in the table.
  Hashtable h = (Hashtable)nodes[this.dsnnodeID.ToString()];
  nodeName = (string)h["name"];
  shortName = (string)h["shortName"];
  description = (string)h["description"];
  loc = (string)h["loc"];
  
  // Cached for the indicator and explosion placement.
  _transform = transform;
  
  detonatorPrefab = (GameObject)Resources.Load("ExplosionPrefabs/Detonator-Construction");
  selectionPrefab = (GameObject)Resources.Load("NENNodeSelectionIndicator");
 }

 public IEnumerator AnimateSelection() {
  Light l = selectionIndicator.light;
  l.intensity = 0;
  // Intensity rises 2 per second, so the glow reaches 2 in about a second; the loop stops early
  // once the indicator is destroyed and its light with it.
  while (l && l.intensity < 2) {
   l.intensity += Time.deltaTime * 2;
   yield return null;
  }
 }
 
 /// <summary>
 /// Fades to 1 at 0.2 per second, much slower than the selection glow.
 /// </summary>
 public IEnumerator AnimateHighlight() {
  Light l = highlightIndicator.light;
  l.intensity = 0;
  while (l && l.intensity < 1) {
   l.intensity += Time.deltaTime * 0.2f;
   yield return null;
  }
 }
 
 public void Highlight(bool on) {
  if (on) {
   // The highlight uses the selection prefab; AnimateHighlight fades its light in.
   highlightIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   highlightIndicator.transform.parent = _transform;
   StartCoroutine(AnimateHighlight());
  } else if (highlightIndicator) Destroy(highlightIndicator);
 }
}
