/*
 * Shows a fading help window anchored to the right edge of the screen, with control hints,
 * tutorial topic buttons and the player's progress, and lets the player work every button with
 * either the mouse or the keyboard. DrawWindow opens a GUI window whose contents ProcessWindow
 * lays out on each GUI event. ShowWindow and HideWindow switch the window on and off, pause and
 * unpause the game loop, toggle the mouse shield and reset the fade. Keyboard input arrives
 * through CycleActiveControl, MoveSelection and ActivateControl, which share controlIndex,
 * controlNeedsFocus and scrollPos with ProcessWindow. Awake must run before any other call,
 * because it looks up the game loop, the character and the tutorial.
 */
using UnityEngine;
using System;

// The HelpScreen class controls all logic and display for the player help menus

[System.Serializable]
public class HelpScreen : MonoBehaviour, UIScreen {
	public GUISkin skin;			// Help menu GUI style

	private Tutorial tutorial;		// The game's tutorial
	private Character character;	// Character data that will be used to display this player's unique stats
	/// <summary>
	/// Key of the current player's character, passed to every Character query.
	/// </summary>
	private string charkey;
	private Color charColor;
	/// <summary>
	/// Completion percentages shown in the profile. They are read from Character each time the
	/// window opens, so they stay fixed while it is open.
	/// </summary>
	private int nenPercent;
	private int snPercent;
	private int dsnPercent;
	private int upgradesPercent;

	private int x;					// Position of the window
	private int y;
	private int width = 500;		// Dimensions of the window
	private int height = 500;

	private bool showWindow;		// Tells whether the window is open or not
	private Rect helpWindow;		// Window object used to position and size the help menu's GUI window
	private Vector2 scrollPos;		// Current scroll position of interior, scrollable view
	private GUITexture mouseShield;	// Used to capture mouse events that would otherwise propagate to other windows

	private GameLoop loop;			// Managers the game's main events and updating
	private float alpha;			// Used for window fading
	private float fadeTime = 1.0f;	// Time in seconds that the effect will last from start to finish
	/// <summary>
	/// Alpha gained per second (1/fadeTime), set in the constructor; with fadeTime 1.0 it is 1.0,
	/// so a full fade-in takes about one second.
	/// </summary>
	private float fade;

	// Keyboard support variables
	private int windowedScreenW = 1024;		// The last known dimensions of the game when not in fullscreen mode
	/// <summary>
	/// Defaults used by the Windowed button until ResizeWindow records the real size of a
	/// non-fullscreen screen.
	/// </summary>
	private int windowedScreenH = 768;
	/// <summary>
	/// Names of the keyboard-focusable controls in the order Tab cycles them; each must match a
	/// GUI.SetNextControlName call in ProcessWindow and a case in ActivateControl.
	/// </summary>
	private UnityScript.Lang.Array controlNames;
	/// <summary>
	/// Index into controlNames of the selected control, or -1 when none is selected.
	/// </summary>
	private int controlIndex = -1;
	private bool controlNeedsFocus = false;	// Whether or not the control should be assigned focus on the next frame
	private int scrollAmount = 100;	// How far the menu will scroll when using the keyboard shortcuts
	private string scanURL = "https://comms-program.example";

	/// <summary>
	/// Field initializers run before this body, so fadeTime already holds 1.0 here and fade becomes
	/// 1.0/1.0 = 1.0.
	/// </summary>
	public HelpScreen() {
		fade = 1.0f/fadeTime;
	}

	// Initialization
	void Awake() {
		// The game loop and the character data are both components of the object named
		// _GameManager; if that object is absent, Find returns null and these lookups throw.
		loop = (GameLoop)GameObject.Find("_GameManager").GetComponent(typeof(GameLoop));

		tutorial = gameObject.GetComponent("Tutorial") as Tutorial;
		character = (Character)GameObject.Find("_GameManager").GetComponent(typeof(Character));
		charkey = character.GetCharkey();
		charColor = character.GetColor(charkey);

		// Anchors the window to the right edge with a 5-pixel margin: on a 1024-wide screen, x =
		// 1024 - 505 = 519.
		x = Screen.width - (width+5);
		y = 40;
		helpWindow = new Rect(x, y, width, height);
		mouseShield = (GUITexture)GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));

		controlNames = new string[] {
			"menu",
			"fs",
			"codex",
			"scansite",
			"reset",
			"intro",
			"offers",
			"cap",
			"manage",
			"income",
			"log",
			"store",
			"research",
			"disaster",
			"nen",
			"sn",
			"dsn",
			"missions",
			"close"
		};
	}

	// Main GUI rendering calls
	public void DrawWindow() {
		// Nothing is drawn while hidden, so ProcessWindow only runs while the window is open.
		if (showWindow) {
			GUI.skin = skin;
			// GUI.Window returns the window's rectangle after any dragging, so it is stored back
			// to keep the position between frames.
			helpWindow = GUI.Window(11, helpWindow, ProcessWindow, "Help");
		}
	}

	public void ProcessWindow(int id) {	
		// Window fading
		if (alpha < 1) {
			// The fade advances only on Repaint because this callback runs for several events per
			// frame, such as Layout and input. At 60 frames per second alpha gains about 0.0167
			// per frame and reaches 1 after about 60 frames.
			if (Event.current.type == EventType.Repaint) {
				alpha += Time.deltaTime*fade;
				Color fadeColor = GUI.color;
				fadeColor.a = alpha;
				GUI.color = fadeColor;
			}
		}

		// Focus on the proper keyboard selectable control
		if (controlNeedsFocus) {
			if (controlIndex != -1) {
				string name = (string)controlNames[controlIndex];
				GUI.FocusControl(name);
				// If focus has not taken yet, controlNeedsFocus stays true and the request is
				// repeated on the next call until the focused name matches.
				if (GUI.GetNameOfFocusedControl() == name) {
					// Selecting a control near either end of the list scrolls the view. Reset and
					// missions sit low in the scroll view, so a large y brings them into view;
					// menu and scansite sit at the top, so y goes back to 0.
					if (name == "reset") {
						scrollPos.y = 1000;
					} else if (name == "missions") {
						scrollPos.y = 1000;
					} else if (name == "menu") {
						scrollPos.y = 0;
					} else if (name == "scansite") {
						scrollPos.y = 0;
					}
					controlNeedsFocus = false;
				}
			} else {
				// With no selection, focus moves to the invisible deselect button drawn at the end
				// of the window, so no visible control is highlighted.
				GUI.FocusControl("deselect");
				controlNeedsFocus = false;
			}			
		}

		// BeginScrollView returns the scroll position after user dragging; storing it keeps both
		// mouse and keyboard scroll changes.
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.Box("Game", "TitleBox");

		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical("Label");
		GUI.SetNextControlName("menu");
		if (GUILayout.Button("Return to Main Menu", GUILayout.MaxWidth(200))) {
			Application.LoadLevel("MainMenu");
		}
		GUI.SetNextControlName("fs");
		// The control named fs flips between modes. In fullscreen it offers Windowed, which
		// restores the last windowed size that ResizeWindow recorded.
		if (Screen.fullScreen) {
			if (GUILayout.Button("Windowed", GUILayout.MaxWidth(200))) {
				Screen.SetResolution(windowedScreenW, windowedScreenH, false);
			}
			(gameObject.GetComponent(typeof(Interface)) as Interface).Resize();
		} else {
			if (GUILayout.Button("Full Screen", GUILayout.MaxWidth(200))) {
				// We'll take the lowest resolution available for full screen
				Resolution[] resolutions = Screen.resolutions;
				// Screen.resolutions is sorted from the lowest, so this takes its first entry.
				int lowestResIndex = 0;
				Screen.SetResolution(resolutions[lowestResIndex].width, resolutions[lowestResIndex].height, true);
				(gameObject.GetComponent(typeof(Interface)) as Interface).Resize();
			}
		}

		GUILayout.Space(20);
		GUILayout.Box("About", "TitleBox", GUILayout.MaxWidth(200));
		GUILayout.Space(5);
		GUI.SetNextControlName("codex");
		if (GUILayout.Button("Open the Codex", GUILayout.MaxWidth(200))) {
			(gameObject.GetComponent(typeof(Interface)) as Interface).Toggle(gameObject.GetComponent(typeof(Codex)) as UIScreen);
		}
		GUI.SetNextControlName("scansite");
		if (GUILayout.Button("Visit the SCaN website", GUILayout.MaxWidth(200))) {
			// In a web player the page is opened through the hosting page's JavaScript
			// window.open; on other platforms OpenURL hands the address to the system.
			if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
				Application.ExternalCall("window.open", scanURL);
			} else {
				Application.OpenURL(scanURL);
			}
		}
		GUILayout.EndVertical();
		GUILayout.Space(10);

		// Character profile
		GUILayout.BeginVertical("Label", GUILayout.Width(190));
			GUILayout.Label(character.GetName(charkey));
			// GetProf's result indexes this four-entry array, so it must lie between 0 and 3.
			GUILayout.Label(new string[] {
				"Scientist",
				"Technologist",
				"Engineer",
				"Mathematician"
			}[character.GetProf(charkey)]);
			// The coloured bar takes the character's colour but keeps the current fade alpha. The
			// colour is then reset to white with the same alpha, so the text that follows fades in
			// the same way.
			GUI.color = charColor;
			Color barColor = GUI.color;
			barColor.a = alpha;
			GUI.color = barColor;
			GUILayout.Label("████████████████████");
			GUI.color = Color.white;
			Color textColor = GUI.color;
			textColor.a = alpha;
			GUI.color = textColor;
			GUILayout.Space(10);
			GUILayout.Label(String.Format("Near Earth Network: {0}%", nenPercent));
			GUILayout.Label(String.Format("Space Network: {0}%", snPercent));
			GUILayout.Label(String.Format("Deep Space Network: {0}%", dsnPercent));
			GUILayout.Space(10);
			GUILayout.Label(String.Format("Research completed: {0}%", upgradesPercent));
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.Space(10);	
		
		// Controls: Camera
		GUILayout.Box("Camera Controls", "TitleBox");
		GUILayout.BeginHorizontal();
			GUILayout.Box("Click and Drag", GUILayout.MaxWidth(100));
			GUILayout.Label("Spin the camera");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("Mouse Wheel", GUILayout.MaxWidth(100));
			GUILayout.Label("Zoom in and out");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("W", GUILayout.MaxWidth(40));
			GUILayout.Label("Zoom in");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("S", GUILayout.MaxWidth(40));
			GUILayout.Label("Zoom out");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("A", GUILayout.MaxWidth(40));
			GUILayout.Label("Spin the camera left");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("D", GUILayout.MaxWidth(40));
			GUILayout.Label("Spin the camera right");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("Q", GUILayout.MaxWidth(40));
			GUILayout.Label("Spin the camera down");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("E", GUILayout.MaxWidth(40));
			GUILayout.Label("Spin the camera up");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("V", GUILayout.MaxWidth(40));
			GUILayout.Label("Visit the currently selected object / Return to Earth");
		GUILayout.EndHorizontal();	
		GUILayout.Space(10);

		// Controls: General
		GUILayout.Box("General", "TitleBox");
		GUILayout.BeginHorizontal();
			GUILayout.Box("Left Click", GUILayout.MaxWidth(100));
			GUILayout.Label("Select an object or activate a button");
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
			GUILayout.Box("Right Click", GUILayout.MaxWidth(100));
			GUILayout.Label("Deselect");
		GUILayout.EndHorizontal();	
		GUILayout.Space(10);			

		// Controls: Keyboard
		GUILayout.Box("Keyboard Controls", "TitleBox");
		// The Minus and Equals rows below describe the scrolling performed by MoveSelection.
		GUILayout.BeginHorizontal();
			GUILayout.Box("Arrow keys", GUILayout.MaxWidth(100));
			GUILayout.Label("Change selection or tab in the current menu");
		GUILayout.EndHorizontal();			
		GUILayout.BeginHorizontal();
			GUILayout.Box("Tab or Ctrl", GUILayout.MaxWidth(100));
			GUILayout.Label("Cycle control focus in the current menu");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("Space bar", GUILayout.MaxWidth(100));
			GUILayout.Label("Activate selected control");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("Minus", GUILayout.MaxWidth(100));
			GUILayout.Label("Scroll up");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("Equals", GUILayout.MaxWidth(100));
			GUILayout.Label("Scroll down");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("Return", GUILayout.MaxWidth(100));
			GUILayout.Label("Advance to the next tutorial screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("End", GUILayout.MaxWidth(100));
			GUILayout.Label("Toggle the hide future tutorials checkbox");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("1", GUILayout.MaxWidth(100));
			GUILayout.Label("Repair screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("2", GUILayout.MaxWidth(100));
			GUILayout.Label("Research screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("3", GUILayout.MaxWidth(100));
			GUILayout.Label("Offers screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("4", GUILayout.MaxWidth(100));
			GUILayout.Label("Store screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("5", GUILayout.MaxWidth(100));
			GUILayout.Label("Log screen");
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.Box("6", GUILayout.MaxWidth(100));
			GUILayout.Label("Management screen");
		GUILayout.EndHorizontal();;
		GUILayout.BeginHorizontal();
			GUILayout.Box(".", GUILayout.MaxWidth(100));
			GUILayout.Label("Codex");
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		
		// Content: Tutorial
		GUILayout.Box("Tutorial Topics", "TitleBox");
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName("reset");
			// Each tutorial button here has a twin case in ActivateControl, so any change to a
			// button's action must be made in both places.
			if (GUILayout.Button("Reset Tutorial", GUILayout.Width(180))) {
				tutorial.Begin();
			}
			GUILayout.Label("Replay the whole tutorial");
		GUILayout.EndHorizontal();
		GUI.SetNextControlName("intro");
		if (GUILayout.Button("Intro", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Intro); }
		GUI.SetNextControlName("offers");		
		if (GUILayout.Button("Offers", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Offers); }
		GUI.SetNextControlName("cap");
		if (GUILayout.Button("Capacity", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Capacity); }
		GUI.SetNextControlName("manage");
		if (GUILayout.Button("Management", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Management); }
		GUI.SetNextControlName("income");
		if (GUILayout.Button("Income", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Income); }
		GUI.SetNextControlName("log");
		if (GUILayout.Button("Log", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Log); }
		GUI.SetNextControlName("store");
		if (GUILayout.Button("Store", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Store); }
		GUI.SetNextControlName("research");
		if (GUILayout.Button("Research", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Research); }
		GUI.SetNextControlName("disaster");
		if (GUILayout.Button("Disaster", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Disaster); }
		GUI.SetNextControlName("nen");
		if (GUILayout.Button("Near Earth Network", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.NenNetworks); }
		GUI.SetNextControlName("sn");
		if (GUILayout.Button("Space Network", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.SnNetworks); }
		GUI.SetNextControlName("dsn");
		if (GUILayout.Button("Deep Space Network", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.DsnNetworks); }
		GUI.SetNextControlName("missions");
		if (GUILayout.Button("Missions", GUILayout.Width(180))) { tutorial.ShowTopic(Topics.Missions); }

		// The scroll view ends before the Close button, and FlexibleSpace pushes Close to the
		// bottom of the window, so it stays visible at any scroll position.
		GUILayout.EndScrollView();
		GUILayout.FlexibleSpace();
		
		// Close button
		GUI.SetNextControlName("close");
		if (GUILayout.Button("Close")) { HideWindow(); }
		GUI.SetNextControlName("deselect");
		// A zero-size, label-styled button that cannot be seen or clicked; it serves only as the
		// deselect focus target.
		GUI.Button(new Rect(0, 0, 0, 0), String.Empty, "Label");
	}

	/// <summary>
	/// Opens the window. The mouse shield is sized to the window's current rectangle and enabled,
	/// and the keyboard selection is cleared so that focus moves to deselect on the next pass. Then
	/// the game loop is paused and the progress percentages are read once for display.
	/// </summary>
	public void ShowWindow() {
		(gameObject.GetComponent(typeof(Interface)) as Interface).Resize();
		mouseShield.pixelInset = Interface.GUIToTextureRect(helpWindow);
		mouseShield.enabled = true;
		showWindow = true;

		controlIndex = -1;
		controlNeedsFocus = true;

		loop.PauseForScreen();

		nenPercent = character.GetNENPercent(charkey);
		snPercent = character.GetSNPercent(charkey);
		dsnPercent = character.GetDSNPercent(charkey);
		upgradesPercent = character.GetUpgradesPercent(charkey);
	}
	
	public void HideWindow() {
		mouseShield.enabled = false;
		showWindow = false;
		// Resetting alpha makes the next opening fade in from transparent again.
		alpha = 0;
		// Pairs with the PauseForScreen call made in ShowWindow.
		loop.UnpauseForScreen();
	}

	public void ToggleWindow() {
		if (showWindow) { HideWindow(); }
		else { ShowWindow(); }
	}

	/// <summary>
	/// Recomputes the right-anchored rectangle for the new screen width. The shield is moved only
	/// while the window shows, since ShowWindow sizes it on opening.
	/// </summary>
	public void ResizeWindow() {
		x = Screen.width - (width+5);
		y = 40;
		helpWindow = new Rect(x, y, width, height);
		if (showWindow) { mouseShield.pixelInset = Interface.GUIToTextureRect(helpWindow); }
		// Only windowed sizes are recorded, so switching back from fullscreen restores the last
		// windowed size.
		if (!Screen.fullScreen) {
			windowedScreenW = Screen.width;
			windowedScreenH = Screen.height;
		}
	}

	// Keyboard control
	public void CycleActiveControl(bool backward) {
		if (!showWindow) return;
		if (backward) {
			// Wraps at both ends: with 19 names, moving forward from -1 or 18 gives 0 (menu), and
			// moving backward from -1 or 0 gives 18 (close).
			controlIndex = ((controlIndex-1) >= 0) ? (controlIndex-1) : (controlNames.length-1);
		} else {
			controlIndex = (controlIndex+1)%controlNames.length;
		}
		// Focus is applied on the next ProcessWindow pass, since GUI.FocusControl must be called
		// from inside GUI code.
		controlNeedsFocus = true;
	}

	public void MoveSelection(KeyCode dir) {
		// Minus scrolls up and Equals scrolls down by scrollAmount pixels; other keys are ignored.
		switch (dir) {
		case KeyCode.Minus:
			scrollPos.y = scrollPos.y - scrollAmount;
			break;
		case KeyCode.Equals:
			scrollPos.y = scrollPos.y + scrollAmount;
			break;
		}
	}	

	// Activate the GUI control currently selected by the player
	public void ActivateControl() {
		// Does nothing while hidden or with no selection; otherwise it performs the same action as
		// clicking the selected button.
		if (!showWindow) return;
		if (controlIndex == -1) return;
		switch ((string)controlNames[controlIndex]) {
		case "close":
			HideWindow();
			break;
		case "reset":
			tutorial.Begin();
			break;
		case "intro":
			tutorial.ShowTopic(Topics.Intro);
			break;
		case "offers":
			tutorial.ShowTopic(Topics.Offers);
			break;
		case "cap":
			tutorial.ShowTopic(Topics.Capacity);
			break;
		case "manage":
			tutorial.ShowTopic(Topics.Management);
			break;
		case "income":
			tutorial.ShowTopic(Topics.Income);
			break;
		case "log":
			tutorial.ShowTopic(Topics.Log);
			break;
		case "store":
			tutorial.ShowTopic(Topics.Store);
			break;
		case "research":
			tutorial.ShowTopic(Topics.Research);
			break;
		case "disaster":
			tutorial.ShowTopic(Topics.Disaster);
			break;
		case "nen":
			tutorial.ShowTopic(Topics.NenNetworks);
			break;
		case "sn":
			tutorial.ShowTopic(Topics.SnNetworks);
			break;
		case "dsn":
			tutorial.ShowTopic(Topics.DsnNetworks);
			break;
		case "missions":
			tutorial.ShowTopic(Topics.Missions);
			break;	
		case "menu":
			Application.LoadLevel("MainMenu");
			break;
		case "fs":
			// Same switch as the fs button: back to the recorded windowed size, or into fullscreen
			// at the first entry of Screen.resolutions, followed by an interface resize.
			if (Screen.fullScreen) {
				Screen.SetResolution(windowedScreenW, windowedScreenH, false);
			} else {
				Resolution[] resolutions = Screen.resolutions;
				int lowestResIndex = 0;
				Screen.SetResolution(resolutions[lowestResIndex].width, resolutions[lowestResIndex].height, true);
			}
			(gameObject.GetComponent(typeof(Interface)) as Interface).Resize();
			break;
		case "codex":
			(gameObject.GetComponent(typeof(Interface)) as Interface).Toggle(gameObject.GetComponent(typeof(Codex)) as UIScreen);
			break;
		case "scansite":
			if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) {
				Application.ExternalCall("window.open", scanURL);
			} else {
				Application.OpenURL(scanURL);
			}
			break;
		}
	}
}
