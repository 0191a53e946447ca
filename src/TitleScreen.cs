/*
 * Runs the title sequence as a state machine driven from Update. After one second the title fades
 * in, then both logos fade in together, then a continue prompt fades in and any key loads
 * MainMenu. Awake zeroes every texture's alpha so each fade starts from invisible.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
 private TitleState state;
 private float fadeSpeed = 0.5f;
 private float displayDuration = 1.0f;
 private float displayTime;
 public GUITexture lorvavex_logo;
 public GUITexture scan_logo;
 public GUITexture title_text;
 public GUITexture continue_text;

 public void Awake() {
  Color c = lorvavex_logo.color;
  c.a = 0;
  lorvavex_logo.color = c;
  c = scan_logo.color;
  c.a = 0;
  scan_logo.color = c;
  c = title_text.color;
  c.a = 0;
  title_text.color = c;
  c = continue_text.color;
  c.a = 0;
  continue_text.color = c;
  state = TitleState.begin;
 }

 public void Start() {
  // On webplayers, force focus back to unity element, otherwise input not registered
  if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
   Application.ExternalEval("GetUnity().tabIndex='1'");
   Application.ExternalEval("GetUnity().focus()");
  }
 }

 public void Update() {
  Color c;
  switch (state) {
   case TitleState.begin :
    // Time.time counts from game start, so the title waits until about one second has passed.
    if (Time.time > 1.0f) state = TitleState.showTitle;
    break;
   case TitleState.logosIn :
    if (scan_logo.color.a < 1.0f) {
     c = scan_logo.color;
     // With fadeSpeed 0.5 alpha rises by half a unit per second, so each fade takes about two
     // seconds; only scan_logo's alpha decides when the logo fade is done.
     c.a = scan_logo.color.a + (Time.deltaTime * fadeSpeed);
     scan_logo.color = c;
     c = lorvavex_logo.color;
     c.a = lorvavex_logo.color.a + (Time.deltaTime * fadeSpeed);
     lorvavex_logo.color = c;
    } else {
     displayTime = 0;
     state = TitleState.ready;
    }
    // Any key skips the logo fade, setting both logos fully opaque at once.
    if (Input.anyKeyDown) {
     c = scan_logo.color;
     c.a = 1;
     scan_logo.color = c;
     c = lorvavex_logo.color;
     c.a = 1;
     lorvavex_logo.color = c;
     state = TitleState.ready;
    }
    break;
   case TitleState.showTitle :
    if (title_text.color.a < 1.0f) {
     c = title_text.color;
     c.a = title_text.color.a + (Time.deltaTime * fadeSpeed);
     title_text.color = c;
    } else {
     displayTime = 0;
     state = TitleState.logosIn;
    }
    break;
   case TitleState.ready :
    // Both the prompt fade and the key check wait until MainMenu has streamed in, so a key pressed
    // before then does nothing.
    if (Application.CanStreamedLevelBeLoaded("MainMenu")) {
     if (continue_text.color.a < 1.0f) {
      c = continue_text.color;
      c.a = continue_text.color.a + (Time.deltaTime * fadeSpeed);
      continue_text.color = c;
     }
     if (Input.anyKeyDown) Continue();
    }
    break;
  }
 }
 
 public void Continue() {
  Application.LoadLevel("MainMenu");
 }
}
