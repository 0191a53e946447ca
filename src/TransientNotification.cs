/*
 * Shows queued text notifications one at a time in a box near the top left of the screen. Notify
 * and NotifyLater build an entry with wrapped text, rect, target screen, display time and
 * highlight name; NotifyLater entries wait in a separate list until ProcessDeferredNotifications
 * appends them to the queue. Update steps through Waiting, In, Showing and Out while changing
 * alpha, and OnGUI draws the current message with that alpha. Hovering keeps a notification up,
 * and clicking it opens its target screen through the Interface component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransientNotification : MonoBehaviour {
 private const int MAX_WIDTH = 256;
 private const float BASE_TIME = 1.5f;
 private const int POSX = 5;
 private const int POSY = 60;
 
 
 public GUISkin skin;
 private GUIStyle style;
 
 /*
  * Notification-specific vars
  * Handled as a queue
  */
 private List<Hashtable> notifications = new List<Hashtable>();
 private List<Hashtable> deferredNotifications = new List<Hashtable>();
 private float alpha;
 private float fadeTime = 1.0f;
 private float fade;
 private float showTime = BASE_TIME;
 private float elapsedTime;
  
  /* 
   * Chaining coroutines on the fly not possible, therefore must implement
   * a state machine
   */
 private State state = State.Waiting;
  
 private string message;
 private Rect rect;
 private Rect screenRect;
 private string screen;
 private UIScreen targetScreen;
 private string highlight;
 private Clickable clicker;
 private Interface gui;

 public TransientNotification() {
  // fade is alpha change per second; with fadeTime 1 it is 1, so a full fade in or out takes about
  // one second.
  fade = 1 / fadeTime;
 }

 public void Awake() {
  skin = (!skin) ? (GUISkin)Resources.Load("Skins/NetworkKing") : skin;
  style = skin.GetStyle("Notification");
  gui = (Interface)gameObject.GetComponent(typeof(Interface));
 }

 public void Update() {
  switch (state) {
   case State.Waiting :
    // Show a notification
    if (notifications.Count > 0) {
     Hashtable note = notifications[0];
     notifications.RemoveAt(0);
     rect = (Rect)note["rect"];
     message = (string)note["text"];
     // rect is in GUI coordinates while Input.mousePosition counts from the bottom-left of the
     // screen, so every hit test uses screenRect instead of rect.
     screenRect = Interface.GUIToTextureRect(rect);
     screen = (string)note["screen"];
     // Looked up by type name; an empty or unknown name yields null, and clicks on the
     // notification then do nothing.
     targetScreen = gameObject.GetComponent(screen) as UIScreen;
     showTime = (float)note["time"];
     elapsedTime = 0;
     highlight = (string)note["highlight"];
     // A non-empty highlight must name an existing GameObject, otherwise the GetComponent call
     // fails on the null from GameObject.Find.
     clicker = (string.IsNullOrEmpty(highlight)) ? null : GameObject.Find(highlight).GetComponent(typeof(Clickable)) as Clickable;
     if (clicker) clicker.StartCoroutine(clicker.Highlight(2));
     state = State.In;
    }
    break;
   case State.In :
    if (alpha < 1) alpha += (Time.deltaTime * fade);
    else {
     // Once fully visible, time spent hovering counts toward showTime; moving the pointer away
     // passes control to Showing.
     if (screenRect.Contains(Input.mousePosition)) elapsedTime += Time.deltaTime; 
     else state = State.Showing;
    }
    break;
   case State.Showing :
    elapsedTime += Time.deltaTime;
    if (elapsedTime > showTime) state = State.Out;
    break;
   case State.Out :
    // Hovering during fade-out returns to In and fades back up; elapsedTime is not reset, so once
    // the pointer leaves, Showing moves straight back to Out.
    if (screenRect.Contains(Input.mousePosition)) {
     state = State.In;
    }
    else if (alpha > 0) alpha -= (Time.deltaTime * fade);
    else state = State.Waiting;
    break;
  }
  
  // Validate mouse click if notifying
  if (Input.GetMouseButtonDown(0) && state != State.Waiting) {
   if (message != string.Empty && targetScreen != null && screenRect.Contains(Input.mousePosition)) {
    gui.Show(targetScreen);
   }
  }
 }

 public void OnGUI() {
  if (state == State.Waiting) return;
  // Draws only on Repaint events, and the alpha written to GUI.color applies to the box.
  if (Event.current.type == EventType.Repaint) {
   Color c = GUI.color;
   c.a = alpha;
   GUI.color = c;
   if (message != string.Empty)
    GUI.Box(rect, message, style);
  }
 }
 
 public void Notify(string text) {
  Notify(text, string.Empty, string.Empty);
 }
 
 public void Notify(string text, string screen) {
  Notify(text, screen, string.Empty);
 }

 public void Notify(string text, string screen, string highlight) {
  this.notifications.Add(CreateNotification(text, screen, highlight));
 }
 
 public void NotifyLater(string text) {
  NotifyLater(text, string.Empty, string.Empty);
 }
 
 public void NotifyLater(string text, string screen) {
  NotifyLater(text, screen, string.Empty);
 }
 
 public void NotifyLater(string text, string screen, string highlight) {
  this.deferredNotifications.Add(CreateNotification(text, screen, highlight));
 }
 
 public void ProcessDeferredNotifications() {
  this.notifications.AddRange(this.deferredNotifications);
  this.deferredNotifications.Clear();
 }
 
 /// <summary>
 /// Clears only the immediate queue; deferred entries stay until ProcessDeferredNotifications, and
 /// a notification already on screen finishes normally.
 /// </summary>
 public void ClearNotificationQueue() {
  this.notifications.Clear();
 }

 /// <summary>
 /// Wraps text to MAX_WIDTH and sets the display time: 1.5 seconds plus one second per line break,
 /// so text split into three lines stays 3.5 seconds.
 /// </summary>
 private Hashtable CreateNotification(string text, string screen, string highlight) {
  Vector2 size;
  Rect r;
  float noteTime = BASE_TIME;
  
  /* Manually wordwrap
   * Would use autowrap, but can't start coroutine in OnGUI (which would chain
   * chat notifications without overlapping)
   * 
   * Have to split string into words, hope it wraps OK
   */
  size = style.CalcSize(new GUIContent(text));
  if (size.x > MAX_WIDTH) {
   string line = string.Empty;
   string[] words = text.Split(' ');
   text = string.Empty;
   for (int w=0; w<words.Length; w++) {
    // Words collect with a trailing space; when the next word would overflow, the finished line is
    // flushed with a newline and that word starts the next line. A single word wider than
    // MAX_WIDTH still sits alone and unbroken.
    if (LessThanMaxWidth(line + words[w])) line += words[w] + " ";
    else {
     if (line.Length > 0) {
      text = text + line + "\n";
      noteTime++;
     }
     line = words[w] + " ";
    }
    
   }
   text += line;
   size = style.CalcSize(new GUIContent(text));
  }
  
  r = new Rect(POSX, POSY, size.x, size.y);
  return new Hashtable { {"text", text}, {"rect", r}, {"screen", screen}, {"time", noteTime}, {"highlight", highlight} };
 }
 
 private bool LessThanMaxWidth(string s) {
  float w = style.CalcSize(new GUIContent(s)).x;
  return (w <= MAX_WIDTH);
 }
}
