// Stand-in for the engine's immediate-mode GUI (UnityEngine 3.x): GUI, GUILayout,
// GUILayoutUtility, GUILayoutOption, GUISkin, GUIStyle, GUIContent, Event and EventType.
// A plain stand-in of the engine, written for this project's scripts: nothing is painted; every
// call records, as a line of text, what it draws (labels, boxes and window titles as their text,
// pictures by their name, buttons as [caption], toggles as [x] caption or [ ] caption, text
// fields and sliders as <control name: value>, selection grids as [item] with the selected one
// *[item]; what a horizontal group draws shares one line). The Repaint pass's lines are what
// Host.Screen() shows. Clicks and typed text come from the Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>The events the OnGUI passes are run for, and Used.</summary>
	public enum EventType
	{
		MouseUp = 1,
		Repaint = 7,
		Layout = 8,
		Used = 12
	}

	/// <summary>The GUI event OnGUI is called for: Layout, MouseUp (a click) or Repaint.</summary>
	public sealed class Event
	{
		private EventType eventType;

		internal Event(EventType type) { eventType = type; }

		/// <summary>The event being processed (null outside OnGUI).</summary>
		public static Event current { get { return Imgui.current; } }

		public EventType type { get { return eventType; } }

		/// <summary>Marks the event used, so no later control responds to it.</summary>
		public void Use() { eventType = EventType.Used; }
	}

	/// <summary>What a control shows: a text or a picture.</summary>
	public class GUIContent
	{
		public GUIContent(string text) { this.text = text; }

		public GUIContent(Texture image) { this.image = image; }

		public string text { get; set; } = string.Empty;

		public Texture image { get; set; }
	}

	/// <summary>A named look. A string converts to the current skin's style of that name.</summary>
	public class GUIStyle
	{
		// Text is measured as if every character were 7 pixels wide and every line 16 high.
		private const float CharWidth = 7f;
		private const float LineHeight = 16f;

		public GUIStyle() {}

		public string name { get; set; } = string.Empty;

		/// <summary>The size the content takes: its longest line and its number of lines, or its picture's size.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			if (string.IsNullOrEmpty(content.text))
			{
				Texture image = content.image;
				return image ? new Vector2(image.width, image.height) : Vector2.zero;
			}
			string[] lines = content.text.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			return new Vector2(longest * CharWidth, lines.Length * LineHeight);
		}

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	/// <summary>A set of named styles.</summary>
	public class GUISkin : Object
	{
		private readonly List<GUIStyle> styles = new List<GUIStyle>();

		/// <summary>The style of that name (case ignored), made and kept if the skin has none yet.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in styles)
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle made = new GUIStyle();
			made.name = styleName;
			styles.Add(made);
			return made;
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>The skin in use (the default skin when none is set); each OnGUI call starts with the default.</summary>
		public static GUISkin skin
		{
			get { return Imgui.skin ? Imgui.skin : Imgui.defaultSkin; }
			set { Imgui.skin = value; }
		}

		public static Color color
		{
			get { return Imgui.color; }
			set { Imgui.color = value; }
		}

		public static Color contentColor
		{
			get { return Imgui.contentColor; }
			set { Imgui.contentColor = value; }
		}

		/// <summary>Names the next control drawn.</summary>
		public static void SetNextControlName(string name) { Imgui.nextName = name; }

		/// <summary>Gives the keyboard focus to the named control, if one of that name was drawn in this or the last pass; else to none.</summary>
		public static void FocusControl(string name) { Imgui.FocusControl(name); }

		/// <summary>The focused control's name while it is drawn, else "".</summary>
		public static string GetNameOfFocusedControl() { return Imgui.FocusedName(); }

		public static void Label(Rect position, string text, GUIStyle style) { Imgui.Text(text, false, position); }

		public static void Box(Rect position, string text) { Imgui.Text(text, false, position); }

		public static void Box(Rect position, string text, GUIStyle style) { Imgui.Text(text, false, position); }

		public static void Box(Rect position, GUIContent content, GUIStyle style) { Imgui.Text(Imgui.Shown(content), false, position); }

		public static bool Button(Rect position, string text) { return Imgui.Button(text, false, position); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Imgui.Button(text, false, position); }

		public static bool Button(Rect position, Texture image, GUIStyle style) { return Imgui.Button(Imgui.Shown(image), false, position); }

		/// <summary>Records the title, then draws the window's contents by calling func with the id.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Imgui.Text(text, false, null);
			Imgui.PushOrigin(clientRect);
			try
			{
				func(id);
			}
			finally
			{
				Imgui.PopOrigin();
			}
			return clientRect;
		}

		public static void BeginGroup(Rect position) { Imgui.PushOrigin(position); }

		public static void BeginGroup(Rect position, Texture image)
		{
			Imgui.Text(Imgui.Shown(image), false, null);
			Imgui.PushOrigin(position);
		}

		public static void EndGroup() { Imgui.PopOrigin(); }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Imgui.Text(text, true, null); }

		public static void Box(string text, params GUILayoutOption[] options) { Imgui.Text(text, true, null); }

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Imgui.Text(text, true, null); }

		public static void Box(Texture image, params GUILayoutOption[] options) { Imgui.Text(Imgui.Shown(image), true, null); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Imgui.Button(text, true, null); }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Imgui.Button(text, true, null); }

		/// <summary>Returns the value flipped when clicked.</summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Imgui.Toggle(value, text); }

		/// <summary>Returns the text, or what the Host typed into this named field.</summary>
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return Imgui.TextField(text, maxLength); }

		/// <summary>Returns the selected index, or the index of the item clicked.</summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return Imgui.SelectionGrid(selected, texts, xCount); }

		/// <summary>Returns the value, kept within the slider's range.</summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return Imgui.Slider(value, leftValue, rightValue); }

		public static void Space(float pixels) { Imgui.Spacer(); }

		public static void FlexibleSpace() { Imgui.Spacer(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { Imgui.BeginRow(); }

		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Imgui.BeginRow(); }

		public static void EndHorizontal() { Imgui.EndRow(); }

		public static void BeginVertical(params GUILayoutOption[] options) { Imgui.BeginGroup(); }

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Imgui.BeginGroup(); }

		public static void EndVertical() { Imgui.EndGroup(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Imgui.BeginGroup();
			return scrollPosition;
		}

		public static void EndScrollView() { Imgui.EndGroup(); }

		public static void BeginArea(Rect screenRect)
		{
			Imgui.PushOrigin(screenRect);
			Imgui.BeginGroup();
		}

		public static void EndArea()
		{
			Imgui.EndGroup();
			Imgui.PopOrigin();
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }

		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }

		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }

		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }

		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
	}

	public static class GUILayoutUtility
	{
		/// <summary>
		/// The rect of the last layout entry (control or group). It stands for what that entry
		/// drew: a caption-less GUI.Button given this rect is clicked by clicking any text drawn
		/// there, as a button laid over it would be.
		/// </summary>
		public static Rect GetLastRect() { return Imgui.LastRect(); }
	}

	/// <summary>The GUI's state and the record of what each pass draws.</summary>
	internal static class Imgui
	{
		internal sealed class Item
		{
			// The caption of a control, or the text (or picture name) drawn.
			internal string text = string.Empty;
			internal bool control;
			// Drawn at a rect of its own (GUI.Label/Box), on screen at rect.
			internal bool placed;
			internal Rect rect;
		}

		internal sealed class Record
		{
			internal readonly List<string> lines = new List<string>();
			internal readonly List<Item> items = new List<Item>();
			// Control names drawn, and the captions a click can reach.
			internal readonly HashSet<string> names = new HashSet<string>();
			internal readonly HashSet<string> reachable = new HashSet<string>();
		}

		internal static readonly GUISkin defaultSkin = new GUISkin();
		internal static Event current;
		internal static Record record = new Record();
		internal static Record lastRepaint = new Record();
		private static HashSet<string> lastNames = new HashSet<string>();

		// Input from the Host for this frame.
		internal static string click;
		private static bool clickTaken;
		internal static Dictionary<string, string> pendingTyped = new Dictionary<string, string>();
		private static Dictionary<string, string> typed = new Dictionary<string, string>();

		internal static string nextName;
		private static string focused;
		internal static GUISkin skin;
		internal static Color color = Color.white;
		internal static Color contentColor = Color.white;

		// Layout: the open horizontal groups share one line; GetLastRect hands out rects that
		// stand for item ranges.
		private static int rowDepth;
		private static List<string> row;
		private static readonly Stack<int> groups = new Stack<int>();
		private static int lastStart;
		private static int lastEnd;
		private static readonly Dictionary<Rect, int[]> laidOut = new Dictionary<Rect, int[]>();
		private static int rectCount;
		private static readonly Stack<Vector2> origins = new Stack<Vector2>();
		private static Vector2 origin;

		static Imgui() { defaultSkin.name = "GameSkin"; }

		internal static void Reset()
		{
			record = new Record();
			lastRepaint = new Record();
			lastNames = new HashSet<string>();
			click = null;
			clickTaken = false;
			pendingTyped.Clear();
			typed.Clear();
			nextName = null;
			focused = null;
			skin = null;
			color = contentColor = Color.white;
			current = null;
		}

		internal static void BeginFrameInput()
		{
			typed = pendingTyped;
			pendingTyped = new Dictionary<string, string>();
			click = null;
			clickTaken = false;
		}

		/// <summary>OnGUI of every running script: a Layout pass, a click pass when a click is pending, a Repaint pass.</summary>
		internal static void RunPasses()
		{
			List<Component> scripts = new List<Component>();
			foreach (Component c in Engine.components)
				if (Engine.Runs(c) && Engine.HasMessage(c, "OnGUI")) scripts.Add(c);
			Pass(EventType.Layout, scripts);
			if (click != null)
			{
				Pass(EventType.MouseUp, scripts);
				if (!clickTaken) Debug.LogWarning("Host: nothing on screen to click named '" + click + "'.");
			}
			Pass(EventType.Repaint, scripts);
			click = null;
			typed.Clear();
		}

		private static void Pass(EventType type, List<Component> scripts)
		{
			current = new Event(type);
			record = new Record();
			laidOut.Clear();
			rectCount = 0;
			foreach (Component c in scripts)
			{
				if (!Engine.Runs(c)) continue;
				BeginCall();
				Engine.Call(c, "OnGUI");
				EndRow(true);
			}
			lastNames = record.names;
			if (type == EventType.Repaint) lastRepaint = record;
			current = null;
		}

		// Each OnGUI call starts with the default skin, white colours and an empty layout.
		private static void BeginCall()
		{
			skin = null;
			color = contentColor = Color.white;
			nextName = null;
			rowDepth = 0;
			row = null;
			groups.Clear();
			lastStart = lastEnd = record.items.Count;
			origins.Clear();
			origin = Vector2.zero;
		}

		// Drawing

		internal static string Shown(Texture image) { return image ? image.name : string.Empty; }

		internal static string Shown(GUIContent content)
		{
			if (content == null) return string.Empty;
			return string.IsNullOrEmpty(content.text) ? Shown(content.image) : content.text;
		}

		// Captions compare with surrounding spaces dropped and inner runs of white space as one.
		private static string Plain(string s) { return Regex.Replace((s ?? string.Empty).Trim(), @"\s+", " "); }

		private static string TakeName()
		{
			string name = nextName;
			nextName = null;
			if (name != null) record.names.Add(name);
			return name;
		}

		private static void Add(Item item, bool layout)
		{
			record.items.Add(item);
			if (!layout) return;
			lastStart = record.items.Count - 1;
			lastEnd = record.items.Count;
		}

		private static void Show(string shown)
		{
			if (string.IsNullOrEmpty(shown)) return;
			if (rowDepth > 0) row.Add(shown);
			else record.lines.Add(shown);
		}

		internal static void Text(string text, bool layout, Rect? at)
		{
			TakeName();
			Item item = new Item { text = text ?? string.Empty };
			if (at.HasValue)
			{
				item.placed = true;
				item.rect = Place(at.Value);
			}
			Add(item, layout);
			Show(item.text);
		}

		// True when this is the click pass and the pending click names this caption (once).
		private static bool Hit(string caption)
		{
			string plain = Plain(caption);
			if (plain.Length == 0) return false;
			record.reachable.Add(plain);
			if (click == null || clickTaken || current == null || current.type != EventType.MouseUp || plain != Plain(click)) return false;
			clickTaken = true;
			return true;
		}

		internal static bool Button(string caption, bool layout, Rect? at)
		{
			string name = TakeName();
			caption = caption ?? string.Empty;
			bool hit = Hit(caption);
			// A caption-less button over a laid-out rect is reached through what is drawn there.
			if (!hit && Plain(caption).Length == 0 && at.HasValue) hit = HitLaidOut(at.Value);
			Item item = new Item { text = caption, control = true };
			if (at.HasValue) item.rect = Place(at.Value);
			Add(item, layout);
			// The button with keyboard focus, which the engine draws highlighted, is marked ">".
			if (Plain(caption).Length > 0) Show((name != null && name == focused ? ">[" : "[") + caption.Trim() + "]");
			return hit;
		}

		private static bool HitLaidOut(Rect r)
		{
			int[] range;
			if (!laidOut.TryGetValue(r, out range)) return false;
			bool hit = false;
			for (int i = range[0]; i < range[1] && i < record.items.Count; i++)
			{
				string text = record.items[i].text;
				hit |= Hit(text);
				foreach (string line in text.Split('\n'))
					if (line != text) hit |= Hit(line);
			}
			return hit;
		}

		internal static bool Toggle(bool value, string caption)
		{
			TakeName();
			caption = caption ?? string.Empty;
			bool hit = Hit(caption);
			Add(new Item { text = caption, control = true }, true);
			Show((value ? "[x] " : "[ ] ") + caption.Trim());
			return hit ? !value : value;
		}

		internal static int SelectionGrid(int selected, string[] texts, int xCount)
		{
			TakeName();
			int result = selected;
			int start = record.items.Count;
			List<string> cells = new List<string>();
			for (int i = 0; i < texts.Length; i++)
			{
				string t = texts[i] ?? string.Empty;
				if (Hit(t)) result = i;
				record.items.Add(new Item { text = t, control = true });
				cells.Add((i == selected ? "*[" : "[") + t.Trim() + "]");
			}
			lastStart = start;
			lastEnd = record.items.Count;
			int perRow = Math.Max(1, xCount);
			for (int i = 0; i < cells.Count; i += perRow)
				Show(string.Join("  ", cells.GetRange(i, Math.Min(perRow, cells.Count - i))));
			return result;
		}

		internal static string TextField(string text, int maxLength)
		{
			string name = TakeName();
			string value = text ?? string.Empty;
			string entered;
			if (name != null && typed.TryGetValue(name, out entered))
			{
				typed.Remove(name);
				value = maxLength >= 0 && entered.Length > maxLength ? entered.Substring(0, maxLength) : entered;
				focused = name;
			}
			Add(new Item { text = value }, true);
			Show("<" + (name != null ? name + ": " : string.Empty) + value + ">");
			return value;
		}

		internal static float Slider(float value, float leftValue, float rightValue)
		{
			string name = TakeName();
			float v = Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			string shown = v.ToString("0.##", CultureInfo.InvariantCulture);
			Add(new Item { text = shown }, true);
			Show("<" + (name != null ? name + ": " : string.Empty) + shown + ">");
			return v;
		}

		// Layout groups

		internal static void Spacer() { lastStart = lastEnd = record.items.Count; }

		internal static void BeginGroup() { groups.Push(record.items.Count); }

		internal static void EndGroup()
		{
			if (groups.Count == 0) return;
			lastStart = groups.Pop();
			lastEnd = record.items.Count;
		}

		internal static void BeginRow()
		{
			if (rowDepth == 0) row = new List<string>();
			rowDepth++;
			BeginGroup();
		}

		internal static void EndRow() { EndRow(false); }

		// Closes one horizontal group (or, at the end of an OnGUI call, any left open) and writes
		// the line when the outermost one closes.
		private static void EndRow(bool all)
		{
			if (rowDepth == 0) return;
			if (!all) EndGroup();
			rowDepth = all ? 0 : rowDepth - 1;
			if (rowDepth > 0) return;
			if (row.Count > 0) record.lines.Add(string.Join("  ", row));
			row = null;
		}

		internal static Rect LastRect()
		{
			// Off screen, one per call: it only stands for the item range.
			rectCount++;
			Rect r = new Rect(0f, -rectCount, 0f, 0f);
			laidOut[r] = new int[] { lastStart, lastEnd };
			return r;
		}

		// Windows, groups and areas place what they hold relative to themselves.
		internal static void PushOrigin(Rect r)
		{
			origins.Push(origin);
			origin = new Vector2(origin.x + r.x, origin.y + r.y);
		}

		internal static void PopOrigin()
		{
			if (origins.Count > 0) origin = origins.Pop();
		}

		private static Rect Place(Rect r) { return new Rect(origin.x + r.x, origin.y + r.y, r.width, r.height); }

		// Focus

		private static bool Known(string name) { return name != null && (record.names.Contains(name) || lastNames.Contains(name)); }

		internal static void FocusControl(string name) { focused = Known(name) ? name : null; }

		internal static string FocusedName() { return Known(focused) ? focused : string.Empty; }

		/// <summary>
		/// Whether a click on this caption lands on text the last Repaint drew in a box of its own
		/// (a notice) rather than on a control; box is where, on screen.
		/// </summary>
		internal static bool NoticeAt(string caption, out Rect box)
		{
			box = new Rect();
			string plain = Plain(caption);
			if (plain.Length == 0 || lastRepaint.reachable.Contains(plain)) return false;
			foreach (Item item in lastRepaint.items)
			{
				if (item.control || !item.placed || !Plain(item.text).Contains(plain)) continue;
				box = item.rect;
				return true;
			}
			return false;
		}
	}
}
