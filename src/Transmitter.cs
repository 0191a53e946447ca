/*
 * Draws a line from this object to a Receiver of the same CommNetwork that is in line of sight,
 * while activated. Start collects the matching receivers once. LateUpdate keeps a single link and
 * drops it when that receiver goes inactive or the view is blocked; with no link it tries
 * receivers in order and links to the first clear one. Linking activates the Transmitter on the
 * receiver's parent, so links chain across relays, and breaking a link deactivates it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Transmitter : MonoBehaviour {
 public CommNetwork network;
 private bool activated;
 private Transform _transform;
 private Receiver[] receivers;
 private Receiver link;
 private LineRenderer lineRenderer;
 private int layerMask = 1024; // raycast against layer 10 (receiver)

 public void Start() {
  _transform = transform;
  // Gathered once, so receivers created after Start are never considered.
  receivers = FindObjectsOfType(typeof(Receiver)) as Receiver[];
  List<Receiver> matching = new List<Receiver>();
  foreach (Receiver r in receivers) {
   if (r.Network() == network) matching.Add(r);
  }
  receivers = matching.ToArray();
  
  lineRenderer = (LineRenderer)gameObject.AddComponent("LineRenderer");
  lineRenderer.enabled = false;
  lineRenderer.useWorldSpace = true;
  lineRenderer.castShadows = lineRenderer.receiveShadows = false;
  lineRenderer.SetWidth(1, 1);
  lineRenderer.material = new Material (Shader.Find("Particles/Additive"));
  lineRenderer.SetColors(Color.blue, Color.red);
 }
 
 public void LateUpdate() {
  if (!activated) return;
  
  foreach (Receiver r in receivers) {
   if (!r.activated) { if (r == link) { BreakLink(); HideCommLine(); } continue; }
   // Once linked, the transmitter only tracks that one receiver until it is switched off or the
   // line of sight is blocked.
   if (link) {
    if (r != link) continue;
    // Linecast is true when something on layer 10 lies between the two points; a clear path
    // redraws the line every frame so it follows moving ends.
    if (!Physics.Linecast(_transform.position, link.Position(), layerMask)) DrawCommLine(_transform.position, link.Position());
    else {
     BreakLink();
     HideCommLine();
     continue;
    }
   } else if (!Physics.Linecast(_transform.position, r.Position(), layerMask)) {
    SetLink(r);
    DrawCommLine(_transform.position, link.Position());
   }
  }
 }

 public void SetLink(Receiver r) {
  link = r;
  Transmitter t = link.transform.parent.GetComponent(typeof(Transmitter)) as Transmitter;
  if(t) t.Activate();
 }
 
 public void BreakLink() {
  // link is cleared before the remote transmitter is deactivated, so if that chain leads back
  // here, this BreakLink finds link null and the recursion stops.
  if (link) {
	Transmitter t = link.transform.parent.GetComponent(typeof(Transmitter)) as Transmitter;
	link = null;
	if(t) t.Deactivate();
  }
 }
 
 public void DrawCommLine(Vector3 t, Vector3 r) {
  lineRenderer.SetPosition (0, t);
  lineRenderer.SetPosition (1, r);
  if (!lineRenderer.enabled) lineRenderer.enabled = true;
 }
 
 public void HideCommLine() {
  lineRenderer.enabled = false;
 }
 
 public void Activate() {
  activated = true;
 }
 
 public void Deactivate() {
  BreakLink();
  HideCommLine();
  activated = false;
 }
}
