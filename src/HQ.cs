using UnityEngine;
using System.Collections;

/// <summary>
/// The player's headquarters, present from the start of every game; it can be selected like a
/// station but is never bought, damaged or saved.
/// </summary>
[System.Serializable]
public class HQ : MonoBehaviour, Selectable {
 public bool selected;
 
 private Selector selector;
 private GameObject selectionIndicator;
 private GameObject selectionPrefab;
 private Transform _transform;
 
 public void Select() {
  // A second Select while selected does nothing, so only one indicator is spawned.
  if (!selected) {
   selected = true;
   selector.Select(this);
   
   selectionIndicator = (GameObject)Instantiate(selectionPrefab, _transform.position, Quaternion.identity);
   selectionIndicator.transform.parent = _transform;
   StartCoroutine(AnimateSelection());
  }
 }
 
 public void Deselect() {
  if (selectionIndicator) Destroy(selectionIndicator);
  selected = false;
 }
 
 public string GetSelectionDisplayText() {
  return "Headquarters" + "\n" + "Base of operations" + "\n";
 }
 
 public void OnMouseDown() {
  if (!selected) Select();
 }
 
 public void Awake() {
  selector = (Selector)GameObject.Find("_Interface").GetComponent(typeof(Selector));
  SphereCollider sc = (SphereCollider)gameObject.AddComponent("SphereCollider");
  sc.radius = 4;
 }
 
 public void Start() {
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
