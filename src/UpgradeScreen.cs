/*
 * Draws the Research window, with a left grid of upgrade buttons placed by each upgrade's tree
 * column and row. A right panel shows the selected upgrade's details, Purchase button and
 * requirements. Start reads the upgrades from UpgradeManager, works out the layout and fills a
 * column-by-row lookup grid used for keyboard movement. While the window is shown, DrawWindow
 * hands ProcessWindow to GUI.Window on each GUI pass; ShowWindow and HideWindow switch that flag,
 * the mouse shield and the game pause. MoveSelection, CycleActiveControl and ActivateControl share
 * selection, selectionIndex and the control name list that RebuildControlNames resets after
 * selection changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class UpgradeScreen : MonoBehaviour, UIScreen
{
	private GUIStyle styleUpgradeButton;

	private GUIStyle styleUpgradeButtonSelected;

	private int TREE_WIDTH;

	private int TREE_HEIGHT;

	private int width;

	private int height;

	private int x;

	private int y;

	private int marginTop;

	/// <summary>
	/// Side length in pixels of each upgrade button and of its selection highlight.
	/// </summary>
	private int s;

	/// <summary>
	/// Padding kept at the left, right and bottom edges inside the window.
	/// </summary>
	private int p;

	/// <summary>
	/// Horizontal step between tree columns; a button's x is sp * (treeCol - 1).
	/// </summary>
	private int sp;

	/// <summary>
	/// Vertical step between tree rows; a button's y is spv * (treeRow - 1).
	/// </summary>
	private int spv;

	private int leftGroupX;

	private int leftGroupWidth;

	private int rightGroupX;

	private int rightGroupWidth;

	private int groupY;

	private int groupHeight;

	private Rect leftGroupRect;

	private Rect rightGroupRect;

	private Vector2 scrollPosR;

	public Texture prereqArrows;

	/// <summary>
	/// Fade-in opacity of the window, rising from 0 toward 1 while it is shown and reset to 0 on
	/// hide.
	/// </summary>
	private float alpha;

	private float selectionAlpha;

	private float fadeTime;

	/// <summary>
	/// Opacity gained per second, 1 / fadeTime, so a fadeTime of 1 fades in over about one second;
	/// it also sets the highlight pulse speed.
	/// </summary>
	private float fade;

	private UpgradeManager um;

	private Hashtable upgrades;

	private Upgrade selection;

	private GameLoop loop;

	private bool showWindow;

	private Rect upgradeWindow;

	private GUITexture mouseShield;

	public GUISkin skin;

	private bool controlNeedsFocus;

	/// <summary>
	/// Names of keyboard-focusable controls in cycle order: "close" first, then "purchase" when the
	/// selection can be bought.
	/// </summary>
	private Array controlNames;

	/// <summary>
	/// TREE_WIDTH columns, each an Array of TREE_HEIGHT cells holding the Upgrade at that
	/// zero-based position, or null where none sits.
	/// </summary>
	private Array selectionItems;

	/// <summary>
	/// Index into controlNames of the control to focus, or -1 for none, which focuses the invisible
	/// deselect button.
	/// </summary>
	private int controlIndex;

	/// <summary>
	/// Zero-based column (x) and row (y) of the keyboard selection within selectionItems.
	/// </summary>
	private Vector2 selectionIndex;

	public UpgradeScreen()
	{
		width = 750;
		height = 500;
		marginTop = 25;
		s = 64;
		p = 8;
		sp = 72;
		spv = 80;
		selectionAlpha = 0.4f;
		fadeTime = 1f;
		fade = 1 / fadeTime;
		TREE_WIDTH = 7;
		TREE_HEIGHT = 6;
		controlIndex = -1;
		selectionIndex = new Vector2(0f, 0f);
	}

	public void Start()
	{
		um = (UpgradeManager)GameObject.Find("_GameManager").GetComponent(typeof(UpgradeManager));
		upgrades = um.GetUpgrades();
		styleUpgradeButton = skin.GetStyle("Label");
		styleUpgradeButtonSelected = skin.GetStyle("UpgradeSelected");
		int screenWidth = Screen.width;
		// The window hugs the right screen edge with a 5 pixel gap: at 1280 pixels wide, x = 1280
		// - 755 = 525.
		x = screenWidth - (width + 5);
		y = 40;
		upgradeWindow = new Rect((float)x, (float)y, (float)width, (float)height);
		leftGroupX = p;
		// With the constructor values, the left group is 7 * 72 = 504 wide. The right group starts
		// at 8 + 504 = 512 and is 750 - 512 - 8 = 230 wide, and both groups are 500 - 25 - 8 = 467
		// tall.
		leftGroupWidth = 7 * sp;
		rightGroupX = leftGroupX + leftGroupWidth;
		rightGroupWidth = width - rightGroupX - p;
		groupY = marginTop;
		groupHeight = height - groupY - p;
		leftGroupRect = new Rect((float)leftGroupX, (float)groupY, (float)leftGroupWidth, (float)groupHeight);
		rightGroupRect = new Rect((float)rightGroupX, (float)groupY, (float)rightGroupWidth, (float)groupHeight);
		loop = (GameLoop)GameObject.Find("_GameManager").GetComponent(typeof(GameLoop));
		mouseShield = (GUITexture)GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
		controlNames = new Array { "close" };
		selectionItems = new Array();
		int col = 0;
		while (col < TREE_WIDTH)
		{
			// Every column exists before the loop below writes cells into it by index.
			selectionItems[col] = new Array(TREE_HEIGHT);
			col++;
		}
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(upgrades);
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				Upgrade upgrade = (Upgrade)RuntimeServices.Coerce(dictionaryEntry.Value, typeof(Upgrade));
				// treeCol and treeRow are 1-based, so an upgrade at column 1, row 1 lands in cell
				// [0][0]; the grid covers columns 1 to 7 and rows 1 to 6.
				Array column = (Array)selectionItems[upgrade.treeCol - 1];
				column[upgrade.treeRow - 1] = upgrade;
				UnityRuntimeServices.Update(enumerator, dictionaryEntry);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	public virtual void DrawWindow()
	{
		if (showWindow)
		{
			GUI.skin = skin;
			upgradeWindow = GUI.Window(6, upgradeWindow, ProcessWindow, "Research");
		}
	}

	public virtual void ProcessWindow(int id)
	{
		// Opacity grows only on Repaint events, so it advances once per frame rather than once per
		// GUI event. Once it reaches 1, it stays there.
		if (!(alpha >= 1f) && Event.current.type == EventType.Repaint)
		{
			alpha += Time.deltaTime * fade;
			Color color = GUI.color;
			color.a = alpha;
			GUI.color = color;
		}
		if (controlNeedsFocus)
		{
			// -1 sends focus to the full-area deselect button drawn below, so no visible control
			// looks focused.
			if (controlIndex == -1)
			{
				GUI.FocusControl("deselect");
				controlNeedsFocus = false;
			}
			else
			{
				object control = controlNames[controlIndex];
				string controlName = (string)RuntimeServices.Coerce(control, typeof(string));
				GUI.FocusControl(controlName);
				// A named control can take focus only after it has been drawn, so the request
				// repeats on later passes until the focused name matches.
				if (GUI.GetNameOfFocusedControl() == controlName)
				{
					controlNeedsFocus = false;
				}
			}
		}
		// prereqArrows is drawn as the group background behind the buttons.
		GUI.BeginGroup(leftGroupRect, prereqArrows);
		Upgrade upgrade = null;
		Texture texture = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(upgrades);
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
				upgrade = (Upgrade)RuntimeServices.Coerce(dictionaryEntry.Value, typeof(Upgrade));
				if (upgrade.active)
				{
					texture = upgrade.img;
				}
				else
				{
					texture = upgrade.imgDim;
				}
				if (RuntimeServices.EqualityOperator(upgrade, selection))
				{
					Color selectedColor = GUI.color;
					selectedColor.a = selectionAlpha;
					GUI.color = selectedColor;
					// PingPong returns 0 to 0.6, so the highlight opacity swings between 0.4 and
					// 1.0. The new value shows on the next pass, because the color was already set
					// above.
					selectionAlpha = Mathf.PingPong(Time.time / 2 * fade, 0.6f) + 0.4f;
					GUI.Label(new Rect((float)(sp * (upgrade.treeCol - 1)), (float)(spv * (upgrade.treeRow - 1)), (float)s, (float)s), string.Empty, styleUpgradeButtonSelected);
				}
				// Buttons are drawn fully opaque whatever the fade is, then the fade opacity is
				// restored for the next item.
				Color buttonColor = GUI.color;
				buttonColor.a = 1f;
				GUI.color = buttonColor;
				if (GUI.Button(new Rect((float)(sp * (upgrade.treeCol - 1)), (float)(spv * (upgrade.treeRow - 1)), (float)s, (float)s), texture, styleUpgradeButton))
				{
					selection = upgrade;
					selectionIndex = new Vector2((float)(upgrade.treeCol - 1), (float)(upgrade.treeRow - 1));
					RebuildControlNames();
					// Using the event stops the deselect button, drawn later over the whole group,
					// from also reacting to this click.
					Event.current.Use();
				}
				Color fadeColor = GUI.color;
				fadeColor.a = alpha;
				GUI.color = fadeColor;
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
		// This invisible Label-styled button covers the whole tree area, so a click not taken by
		// an upgrade button clears the selection.
		GUI.SetNextControlName("deselect");
		if (GUI.Button(new Rect(0f, 0f, (float)leftGroupWidth, (float)groupHeight), string.Empty, "Label"))
		{
			selection = null;
			RebuildControlNames();
		}
		GUI.EndGroup();
		GUI.BeginGroup(rightGroupRect);
		GUILayout.BeginArea(new Rect(0f, 0f, (float)rightGroupWidth, (float)groupHeight));
		GUILayout.Box("Details", "TitleBoxLeft");
		if (selection != null)
		{
			GUILayout.Box(selection.name, "BoxLeft");
			scrollPosR = GUILayout.BeginScrollView(scrollPosR);
			GUILayout.Label(selection.description);
			GUILayout.Label(string.Format("Cost: {0} Credits, {1} Science", selection.costCredits, selection.costScience));
			GUILayout.Label("Effect: " + selection.effectDesc);
			if (!string.IsNullOrEmpty(selection.unlockText))
			{
				GUI.color = new Color(0.8f, 0.8f, 1f);
				GUILayout.Label(selection.unlockText);
				GUI.color = Color.white;
			}
			GUILayout.EndScrollView();
			GUILayout.Space(10f);
			if (selection.active)
			{
				GUILayout.Box("Already Researched", "BoxLeft");
			}
			else
			{
				// IsAvailable returns an empty string when the upgrade can be bought; otherwise it
				// returns a reason, shown in place of the Purchase button.
				string message = um.IsAvailable(selection);
				if (message != string.Empty)
				{
					GUILayout.Box(message, "BoxLeft");
				}
				else
				{
					GUI.SetNextControlName("purchase");
					if (GUILayout.Button("Purchase"))
					{
						um.Purchase(selection);
					}
				}
			}
			GUILayout.Space(10f);
			if (selection.reqs.Length > 0)
			{
				GUILayout.Box("Requirements", "TitleBoxLeft");
				int i = 0;
				string[] reqs = selection.reqs;
				int reqCount = reqs.Length;
				while (i < reqCount)
				{
					// Each requirement is a key into upgrades. Unresearched ones become buttons
					// that jump the selection to that upgrade.
					Upgrade required = (Upgrade)RuntimeServices.Coerce(upgrades[reqs[i]], typeof(Upgrade));
					if (required.active)
					{
						GUILayout.Box(required.name, "BoxLeft");
					}
					else if (GUILayout.Button(required.name))
					{
						selection = required;
						selectionIndex = new Vector2((float)(required.treeCol - 1), (float)(required.treeRow - 1));
						RebuildControlNames();
					}
					i++;
				}
			}
		}
		else
		{
			GUILayout.Space(20f);
			GUILayout.Box("Select an Upgrade from the tree on\n" + "the left to learn more about it.", "BoxLeft");
			GUILayout.Space(20f);
			scrollPosR = GUILayout.BeginScrollView(scrollPosR);
			GUILayout.Label("This is the Research screen. Here you will purchase upgrades to your network with Credits and Science. Upgrades provide valuable bonuses to things such as network capacity and satellite contract income. Select nodes in the tree to read about the different technologies that improve space communication.\n\nAs you progress along the tree by purchasing upgrades, you will unlock new ground stations in the Store.");
			GUILayout.EndScrollView();
		}
		GUILayout.Space(10f);
		GUILayout.FlexibleSpace();
		// Named "close" so that keyboard cycling can focus and activate it.
		GUI.SetNextControlName("close");
		if (GUILayout.Button("Close"))
		{
			HideWindow();
		}
		GUILayout.EndArea();
		GUI.EndGroup();
	}

	public virtual void SelectUpgrade(string id)
	{
		// An unknown id yields null, which converts to false, so the current selection stays.
		// selectionIndex and controlNames are left unchanged here.
		if (RuntimeServices.ToBool(upgrades[id]))
		{
			selection = (Upgrade)RuntimeServices.Coerce(upgrades[id], typeof(Upgrade));
		}
	}

	public virtual void ShowWindow()
	{
		// The shield is placed over the window's screen area while it is open, and the game loop
		// stays paused until HideWindow.
		mouseShield.pixelInset = Interface.GUIToTextureRect(upgradeWindow);
		mouseShield.enabled = true;
		showWindow = true;
		RebuildControlNames();
		loop.PauseForScreen();
	}

	public virtual void HideWindow()
	{
		mouseShield.enabled = false;
		showWindow = false;
		// Resetting alpha makes the window fade in again the next time it is shown.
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
		int screenWidth = Screen.width;
		x = screenWidth - (width + 5);
		y = 40;
		upgradeWindow = new Rect((float)x, (float)y, (float)width, (float)height);
		// A hidden window gets its shield rect from ShowWindow, so only a shown window needs the
		// shield moved here.
		if (showWindow)
		{
			mouseShield.pixelInset = Interface.GUIToTextureRect(upgradeWindow);
		}
	}

	public virtual void CycleActiveControl(bool backward)
	{
		if (!showWindow)
		{
			return;
		}
		if (backward)
		{
			// Both directions wrap. From -1, forward gives (-1 + 1) % n = 0 and backward gives n -
			// 1; with ["close", "purchase"], forward cycles 0, 1, 0.
			controlIndex = ((controlIndex - 1 >= 0) ? (controlIndex - 1) : (controlNames.length - 1));
		}
		else
		{
			controlIndex = (controlIndex + 1) % controlNames.length;
		}
		// The focus itself is applied on the next ProcessWindow pass.
		controlNeedsFocus = true;
	}

	public virtual void MoveSelection(KeyCode dir)
	{
		if (!showWindow)
		{
			return;
		}
		if (dir == KeyCode.UpArrow)
		{
			// Moving up from row 0 wraps to row TREE_HEIGHT - 1 = 5, and down from 5 gives (5 + 1)
			// % 6 = 0; columns wrap the same way over 7.
			selectionIndex.y = ((selectionIndex.y - 1f >= 0f) ? (selectionIndex.y - 1f) : (TREE_HEIGHT - 1));
		}
		else if (dir == KeyCode.DownArrow)
		{
			selectionIndex.y = (selectionIndex.y + 1f) % TREE_HEIGHT;
		}
		else if (dir == KeyCode.LeftArrow)
		{
			selectionIndex.x = ((selectionIndex.x - 1f >= 0f) ? (selectionIndex.x - 1f) : (TREE_WIDTH - 1));
		}
		else if (dir == KeyCode.RightArrow)
		{
			selectionIndex.x = (selectionIndex.x + 1f) % TREE_WIDTH;
		}
		else if (dir == KeyCode.Minus)
		{
			// Minus scrolls the details back to the top and Equals scrolls 80 pixels down. Neither
			// moves the cell, but the cell's upgrade is still reselected below.
			scrollPosR.y = 0f;
		}
		else if (dir == KeyCode.Equals)
		{
			scrollPosR.y = scrollPosR.y + 80f;
		}
		selection = (Upgrade)RuntimeServices.Coerce(((Array)selectionItems[(int)selectionIndex.x])[(int)selectionIndex.y], typeof(Upgrade));
		// Arrow keys recurse in the same direction until a filled cell is found; with no upgrades
		// at all this would never end. The scroll keys leave an empty cell unselected.
		if (UnityRuntimeServices.Equals(selection, null) && dir != KeyCode.Minus && dir != KeyCode.Equals)
		{
			MoveSelection(dir);
		}
		else
		{
			RebuildControlNames();
		}
	}

	public virtual void ActivateControl()
	{
		// Nothing happens until a control has been cycled to.
		if (!showWindow || controlIndex == -1)
		{
			return;
		}
		object control = controlNames[controlIndex];
		if (RuntimeServices.EqualityOperator(control, "close"))
		{
			HideWindow();
		}
		else
		{
			if (!RuntimeServices.EqualityOperator(control, "purchase"))
			{
				return;
			}
			// Availability and researched state are checked again before buying. Rebuilding
			// afterwards drops "purchase" once the upgrade can no longer be bought, and clears the
			// focus index.
			if (um.IsAvailable(selection) == string.Empty && !selection.active)
			{
				um.Purchase(selection);
				RebuildControlNames();
			}
		}
	}

	private void RebuildControlNames()
	{
		controlNames = new Array { "close" };
		if (selection != null && um.IsAvailable(selection) == string.Empty)
		{
			// Writing at index length appends, giving ["close", "purchase"].
			controlNames[controlNames.length] = "purchase";
		}
		// Every selection change sends keyboard focus back to the deselect button on the next
		// pass.
		controlIndex = -1;
		controlNeedsFocus = true;
	}

	public void Main()
	{
	}
}
