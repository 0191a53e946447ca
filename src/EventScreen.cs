/*
 * Shows queued event screens, each an image with an optional callback, one at a time in a centred
 * box with an OK button that fades in. ShowEvent adds an entry to the events queue for each
 * recognised GameEvent. If the window is not already up, it loads the first entry and passes this
 * screen to gui.Show. Pressing OK, by mouse or keyboard, runs the entry's callback and then loads
 * the next entry, or hides the window once the queue is empty. ShowWindow and HideWindow keep the
 * mouse shield and the game loop's pause in step with showWindow.
 */
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public partial class EventScreen : MonoBehaviour, UIScreen
{

	private Interface gui;

	private GameLoop loop;

	private GUIContent content;

	private GUISkin skin;

	private GUITexture mouseShield;

	private GUIStyle style;

	private float alpha;

	private bool showWindow;

	private int width;

	private int height;

	private int padding;

	private int buttonW;

	private int buttonH;

	private int x;

	private int y;

	private Rect eventWindow;

	private Rect buttonRect;

	private Array events;

	private EventCallback callback;

	private float fadeTime;

	private float fade;

	private Array controlNames;

	private int controlIndex;

	private bool controlNeedsFocus;

	public EventScreen()
	{
		width = 512;
		height = 512;
		buttonW = 100;
		buttonH = 20;
		padding = 10;
		fadeTime = 0.5f;
		// fade is the alpha gained per second. With fadeTime 0.5 it is 2, so a screen becomes
		// fully opaque after about half a second of repaints.
		fade = 1f / fadeTime;
		// -1 means no control is selected, so ActivateControl does nothing until
		// CycleActiveControl picks an index.
		controlIndex = -1;
	}

	public virtual void Awake()
	{
		skin = !skin ? (Resources.Load("Skins/NetworkKingNew") as GUISkin) : skin;
		style = skin.GetStyle("Event");
		checked
		{
			// Centres the window horizontally: a 1024-pixel screen gives x = 512 - 256 = 256. The
			// button sits in the bottom-right corner, inset by padding, at x + 402, y + 482.
			x = Screen.width / 2 - width / 2;
			y = 40;
			eventWindow = new Rect(x, y, width, height);
			buttonRect = new Rect(x + width - buttonW - padding, y + height - buttonH - padding, buttonW, buttonH);
			gui = GetComponent(typeof(Interface)) as Interface;
			mouseShield = (GameObject.Find("MouseShield").GetComponent(typeof(GUITexture)) as GUITexture);
			loop = (GameObject.Find("_GameManager").GetComponent(typeof(GameLoop)) as GameLoop);
			events = new Array();
			controlNames = new string[1]
			{
			"OK"
			};
		}
	}

	public virtual void DrawWindow()
	{
		if (showWindow)
		{
			if (controlNeedsFocus)
			{
				controlNeedsFocus = false;
				// Focus is applied here, during the GUI pass, because CycleActiveControl only
				// raises the flag.
				GUI.FocusControl((string)RuntimeServices.Coerce(controlNames[controlIndex], typeof(string)));
			}
			// Alpha only advances on Repaint, so the other GUI events in a frame don't add
			// deltaTime again. The tint applies to the box and button drawn after it.
			if (!(alpha >= 1f) && Event.current.type == EventType.Repaint)
			{
				alpha += Time.deltaTime * fade;
				Color color = GUI.color;
				color.a = alpha;
				GUI.color = color;
			}
			GUI.Box(eventWindow, content, style);
			GUI.SetNextControlName("OK");
			if (GUI.Button(buttonRect, "OK"))
			{
				if (callback != null)
				{
					callback();
				}
				// Either loads the next entry, with alpha reset to 0 so it fades in again, or
				// hides the window.
				ProcessEventQueue();
			}
		}
	}

	public virtual void ShowEvent(GameEvent @event)
	{
		if (@event == GameEvent.Intro)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/WelcomeScreen")));
			events.Add(hash);
		}
		else if (@event == GameEvent.NEN)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/NENScreen")));
			hash.Add("function", new EventCallback(() => (GetComponent(typeof(Tutorial)) as Tutorial).Begin()));
			events.Add(hash);
		}
		else if (@event == GameEvent.SN)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/SNScreen")));
			events.Add(hash);
		}
		else if (@event == GameEvent.DSN)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/DSNScreen")));
			events.Add(hash);
		}
		else if (@event == GameEvent.Victory)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/WinScreen")));
			hash.Add("function", new EventCallback(() => Application.LoadLevel("MainMenu")));
			events.Add(hash);
		}
		else if (@event == GameEvent.Failure)
		{
			Hash hash = new Hash();
			hash.Add("content", new GUIContent((Texture)Resources.Load("Events/FailureScreen")));
			hash.Add("function", new EventCallback(() => Application.LoadLevel("MainMenu")));
			events.Add(hash);
		}
		// If a screen is already showing, the new entry waits behind it in the queue.
		if (!showWindow && events.length > 0)
		{
			ProcessEventQueue();
			gui.Show(this);
		}
	}

	public virtual void ProcessEventQueue()
	{
		if (events.length == 0)
		{
			HideWindow();
		}
		else
		{
			Hashtable hashtable = (Hashtable)RuntimeServices.Coerce(events.Shift(), typeof(Hashtable));
			content = (GUIContent)RuntimeServices.Coerce(hashtable["content"], typeof(GUIContent));
			// Intro, SN and DSN entries store no function, which is why callers check callback for
			// null before invoking it.
			callback = (EventCallback)RuntimeServices.Coerce(hashtable["function"], typeof(EventCallback));
			alpha = 0;
		}
	}

	public virtual bool IsShowing()
	{
		return showWindow;
	}

	public virtual void ShowWindow()
	{
		// The shield covers the window's area, converted from GUI to texture coordinates.
		mouseShield.pixelInset = Interface.GUIToTextureRect(eventWindow);
		mouseShield.enabled = true;
		showWindow = true;
		loop.PauseForScreen();
	}

	public virtual void HideWindow()
	{
		mouseShield.enabled = false;
		showWindow = false;
		alpha = 0;
		loop.UnpauseForScreen();
	}

	public virtual void ToggleWindow()
	{
		if (showWindow)
		{
			HideWindow();
		}
		else
		{
			ShowWindow();
		}
	}

	public virtual void ResizeWindow()
	{
		checked
		{
			x = Screen.width / 2 - width / 2;
			y = 40;
			eventWindow = new Rect(x, y, width, height);
			buttonRect = new Rect(x + width - buttonW - padding, y + height - buttonH - padding, buttonW, buttonH);
			if (showWindow)
			{
				// The shield is only moved while visible, because ShowWindow sets it again on the
				// next show.
				mouseShield.pixelInset = Interface.GUIToTextureRect(eventWindow);
			}
		}
	}

	public virtual void CycleActiveControl(bool backward)
	{
		if (showWindow)
		{
			checked
			{
				if (backward)
				{
					// Wraps at both ends. With the single "OK" name, moving either way from -1 or
					// 0 lands on index 0.
					controlIndex = ((controlIndex - 1 >= 0) ? (controlIndex - 1) : (controlNames.length - 1));
				}
				else
				{
					controlIndex = (controlIndex + 1) % controlNames.length;
				}
				controlNeedsFocus = true;
			}
		}
	}

	public virtual void MoveSelection(KeyCode dir)
	{
	}

	public virtual void ActivateControl()
	{
		// "OK" is the only control, so activating it behaves like clicking the button.
		if (showWindow && controlIndex != -1 && RuntimeServices.EqualityOperator(controlNames[controlIndex], "OK"))
		{
			if (callback != null)
			{
				callback();
			}
			ProcessEventQueue();
		}
	}

	public virtual void Main()
	{
	}
}
