/*
 * Shows a draggable-free "Log" window listing one round's credits and science ledger entries, with
 * the net change of each. Start looks up the game loop, ledger and mouse shield, and must run
 * before ShowWindow. ShowWindow loads the current round and pauses the loop; Previous and Next
 * reload other rounds through GetTransactionsForTurn; HideWindow unpauses. DrawWindow is called
 * from outside each GUI pass and hands drawing to ProcessWindow, which also fades the window in
 * and applies pending keyboard focus. CycleActiveControl, MoveSelection and ActivateControl give
 * keyboard control over the buttons named in controlNames.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LogScreen : MonoBehaviour, UIScreen
{
	public GUISkin skin;
	/// <summary>
	/// Window position in screen pixels, set by Start and ResizeWindow so the window sits 5 pixels
	/// from the right edge and 40 from the top.
	/// </summary>
	private int x;
	private int y;
	private int width;
	private int height;
	private int fieldWidth;
	private Vector2 scrollPos;
	/// <summary>
	/// Current window opacity, raised towards 1 on repaint and reset to 0 by HideWindow, Previous
	/// and Next so each new page fades in again.
	/// </summary>
	private float alpha;
	private float fadeTime;
	/// <summary>
	/// Opacity gained per second; with fadeTime 1.0 it is 1.0, so the fade takes about one second.
	/// </summary>
	private float fade;
	private Rect logWindow;
	/// <summary>
	/// Enabled only while the window is shown, with its inset matched to logWindow.
	/// </summary>
	private GUITexture mouseShield;
	private bool showWindow;
	private bool enablePrevButton;
	private bool enableNextButton;
	private GameLoop loop;
	private Ledger ledger;
	private Entry[] creditsTransactions;
	private Entry[] scienceTransactions;
	private int turn;
	/// <summary>
	/// Inclusive range of rounds that can be shown: the lower bound stays 1, the upper bound is
	/// refreshed to the current turn on every load.
	/// </summary>
	private int minIndex;
	private int maxIndex;
	private string tab;
	/// <summary>
	/// Names of the controls keyboard cycling can reach; "close" is always first, with "prev" and
	/// "next" added only while those buttons are enabled.
	/// </summary>
	private UnityScript.Lang.Array controlNames;
	/// <summary>
	/// Index into controlNames of the keyboard-selected control; -1 means none, which focuses the
	/// hidden "deselect" control instead.
	/// </summary>
	private int controlIndex;
	/// <summary>
	/// Set when focus must be applied; ProcessWindow keeps retrying on each GUI pass until the
	/// named control actually holds focus.
	/// </summary>
	private bool controlNeedsFocus;

	public LogScreen()
	{
		this.width = 400;
		this.height = 500;
		this.fieldWidth = 75;
		this.fadeTime = 1.0f;
		this.fade = 1.0f / this.fadeTime;
		this.minIndex = 1;
		this.maxIndex = 1;
		this.tab = "\t";
		this.controlIndex = -1;
	}

	public virtual void ShowWindow()
	{
		// Converts the GUI rectangle into texture coordinates so the shield covers the window
		// area.
		this.mouseShield.pixelInset = Interface.GUIToTextureRect(this.logWindow);
		this.mouseShield.enabled = true;
		// The window always opens on the current turn, whatever round was viewed last.
		this.turn = this.loop.GetTurnNumber();
		this.GetTransactionsForTurn(this.turn);
		this.showWindow = true;
		this.loop.PauseForScreen();
	}

	public virtual void HideWindow()
	{
		this.mouseShield.enabled = false;
		this.showWindow = false;
		// Resetting alpha here makes the next ShowWindow fade in from transparent.
		this.alpha = 0;
		this.loop.UnpauseForScreen();
	}

	public virtual void ToggleWindow()
	{
		if (this.showWindow)
		{
			this.HideWindow();
		}
		else
		{
			this.ShowWindow();
		}
	}

	public virtual void ResizeWindow()
	{
		// Example: with a 1280-pixel screen and width 400, x is 1280 - 405 = 875.
		this.x = checked(UnityEngine.Screen.width - (this.width + 5));
		this.y = 40;
		this.logWindow = new Rect(this.x, this.y, this.width, this.height);
		// Only update the shield while visible, since ShowWindow sets its inset anyway when
		// opening.
		if (this.showWindow)
		{
			this.mouseShield.pixelInset = Interface.GUIToTextureRect(this.logWindow);
		}
	}

	public virtual void Start()
	{
		// Both components are fetched from the object named "_GameManager"; the shared loop pauses
		// and reports the turn, the ledger supplies entries.
		this.loop = (GameLoop)UnityEngine.GameObject.Find("_GameManager").GetComponent(typeof(GameLoop));
		this.ledger = (Ledger)UnityEngine.GameObject.Find("_GameManager").GetComponent(typeof(Ledger));
		this.x = checked(UnityEngine.Screen.width - (this.width + 5));
		this.y = 40;
		this.logWindow = new Rect(this.x, this.y, this.width, this.height);
		this.mouseShield = (GUITexture)UnityEngine.GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
		this.controlNames = (UnityScript.Lang.Array)(System.Array)new string[]{"close"};
	}

	public virtual void DrawWindow()
	{
		if (this.showWindow)
		{
			GUI.skin = this.skin;
			// The rect returned by GUI.Window is stored back so the next pass reuses it.
			this.logWindow = UnityEngine.GUI.Window(3, this.logWindow, new GUI.WindowFunction(this.ProcessWindow), "Log");
		}
	}

	public virtual void ProcessWindow(int id)
	{
		if (!(this.alpha >= 1.0f))
		{
			// Alpha only advances on Repaint events because ProcessWindow runs several times per
			// frame for layout and input, which would speed up the fade.
			if (UnityEngine.Event.current.type == EventType.Repaint)
			{
				this.alpha = this.alpha + (Time.deltaTime * this.fade);
				Color color = UnityEngine.GUI.color;
				color.a = this.alpha;
				UnityEngine.GUI.color = color;
			}
		}
		if (this.controlNeedsFocus)
		{
			if (this.controlIndex == -1)
			{
				// "deselect" names the zero-size button drawn last, so focusing it removes visible
				// focus from every real button.
				GUI.FocusControl("deselect");
				this.controlNeedsFocus = false;
			}
			else
			{
				string name = (string)RuntimeServices.Coerce(this.controlNames[this.controlIndex], typeof(string));
				UnityEngine.GUI.FocusControl(name);
				// FocusControl may not take effect on the same pass, so the flag is cleared only
				// once focus is confirmed.
				if (UnityEngine.GUI.GetNameOfFocusedControl() == name)
				{
					this.controlNeedsFocus = false;
				}
			}
		}
		this.scrollPos = UnityEngine.GUILayout.BeginScrollView(this.scrollPos, new UnityEngine.GUILayoutOption[] { });
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { });
		UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
		UnityEngine.GUI.SetNextControlName("prev");
		// A disabled button is drawn as a plain Box of the same width so the title keeps its
		// place.
		if (this.enablePrevButton)
		{
			if (UnityEngine.GUILayout.Button("Previous", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) }))
			{
				this.Previous();
			}
		}
		else
		{
			UnityEngine.GUILayout.Box("Previous", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
		}
		UnityEngine.GUILayout.Box(RuntimeServices.op_Addition("Report for Round ", this.turn), "TitleBox", new UnityEngine.GUILayoutOption[] { });
		UnityEngine.GUI.SetNextControlName("next");
		if (this.enableNextButton)
		{
			if (UnityEngine.GUILayout.Button("Next", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) }))
			{
				this.Next();
			}
		}
		else
		{
			UnityEngine.GUILayout.Box("Next", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
		}
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.Space(10);
		string contractBonus;
		int net;
		string netString;
		if (UnityScript.Lang.Extensions.get_length(this.creditsTransactions) != 0)
		{
			net = 0;
			UnityEngine.GUILayout.Box("Credits Income and Expenses", new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Box("Source", new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Box("Credit (+)", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
			UnityEngine.GUILayout.Box("Debit (-)", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
			UnityEngine.GUILayout.EndHorizontal();
			for (var i = 0; i < this.creditsTransactions.Length; i++)
			{
				Entry entry = this.creditsTransactions[i];
				// Income entries add their amount and all others subtract it; example: incomes of
				// 100 and 50 and an expense of 30 give net 120.
				net += (entry.IsIncome() ? entry.amount : 0 - entry.amount);
				contractBonus = ((entry.type != TransactionType.ContractBonus) ? string.Empty : " (Contract Bonus)");
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.tab, entry.name), contractBonus), new UnityEngine.GUILayoutOption[] { });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(this.tab, entry.AmountIn()), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(this.tab, entry.AmountOut()), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
				UnityEngine.GUILayout.EndHorizontal();
			}
			// Only positive totals get a "+" prefix; zero shows as "0" and negative totals carry
			// their own minus sign, so 120 shows "+120" and -30 shows "-30".
			netString = net <= 0 ? string.Empty : "+";
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Label(string.Empty, new UnityEngine.GUILayoutOption[] { });
			// Twice the column width plus 5 spans both amount columns.
			UnityEngine.GUILayout.Box(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Net Change: \t", netString), net), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(checked(this.fieldWidth * 2 + 5)) });
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.Space(10);
		}
		else
		{
			UnityEngine.GUILayout.Box("No Credits Transactions", new UnityEngine.GUILayoutOption[] { });
		}
		// Same table layout as the credits section, with net reset so the two totals stay
		// separate.
		if (UnityScript.Lang.Extensions.get_length(this.scienceTransactions) != 0)
		{
			net = 0;
			UnityEngine.GUILayout.Box("Science", new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Box("Source", new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Box("Credit (+)", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
			UnityEngine.GUILayout.Box("Debit (-)", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
			UnityEngine.GUILayout.EndHorizontal();
			for (var j = 0; j < this.scienceTransactions.Length; j++)
			{
				Entry entry = this.scienceTransactions[j];
				net += (entry.IsIncome() ? entry.amount : 0 - entry.amount);
				contractBonus = ((entry.type != TransactionType.ContractBonus) ? string.Empty : " (Contract Bonus)");
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.tab, entry.name), contractBonus), new UnityEngine.GUILayoutOption[] { });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(this.tab, entry.AmountIn()), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
				UnityEngine.GUILayout.Label(RuntimeServices.op_Addition(this.tab, entry.AmountOut()), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(this.fieldWidth) });
				UnityEngine.GUILayout.EndHorizontal();
			}
			netString = net <= 0 ? string.Empty : "+";
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Label(string.Empty, new UnityEngine.GUILayoutOption[] { });
			UnityEngine.GUILayout.Box(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Net Change: \t", netString), net), new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(checked(this.fieldWidth * 2 + 5)) });
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.Space(10);
		}
		else
		{
			UnityEngine.GUILayout.Box("No Science Transactions", new UnityEngine.GUILayoutOption[] { });
		}
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUI.SetNextControlName("close");
		if (UnityEngine.GUILayout.Button("Close", new UnityEngine.GUILayoutOption[] { }))
		{
			this.HideWindow();
		}
		UnityEngine.GUI.SetNextControlName("deselect");
		// Invisible zero-size button that exists only to receive focus when no real control should
		// hold it.
		UnityEngine.GUI.Button(new Rect(0, 0, 0, 0), string.Empty, "Label");
	}

	public virtual void GetTransactionsForTurn(int round)
	{
		this.maxIndex = this.loop.GetTurnNumber();
		// Clamps round into minIndex..maxIndex; with current turn 5, round 0 becomes 1 and round 7
		// becomes 5, while the turn field itself keeps the unclamped value.
		round = round >= this.minIndex ? round <= this.maxIndex ? round : this.maxIndex : this.minIndex;
		// At round 1 Previous is disabled; at the current turn Next is disabled.
		this.enablePrevButton = round > this.minIndex;
		this.enableNextButton = round < this.maxIndex;
		this.creditsTransactions = this.ledger.GetTransactions(Currency.Credits, round);
		this.scienceTransactions = this.ledger.GetTransactions(Currency.Science, round);
		// The control list depends on the button flags just set, so it is rebuilt after every
		// load.
		this.StartCoroutine(this.RebuildControlNames());
	}

	public virtual void Previous()
	{
		this.turn = checked(this.turn - 1);
		this.GetTransactionsForTurn(this.turn);
		this.alpha = 0;
	}

	public virtual void Next()
	{
		this.turn = checked(this.turn + 1);
		this.GetTransactionsForTurn(this.turn);
		this.alpha = 0;
	}

	public virtual void CycleActiveControl(bool backward)
	{
		if (!this.showWindow)
		{
			return;
		}
		if (backward)
		{
			// Wraps in both directions; with three names, backward from 0 or from -1 lands on 2,
			// and forward from 2 or from -1 lands on 0.
			this.controlIndex = this.controlIndex - 1 >= 0 ? this.controlIndex - 1 : checked(this.controlNames.length - 1);
		}
		else
		{
			this.controlIndex = checked((this.controlIndex + 1) % this.controlNames.length);
		}
		this.controlNeedsFocus = true;
	}

	public virtual void MoveSelection(UnityEngine.KeyCode dir)
	{
		if (!this.showWindow)
		{
			return;
		}
		if (dir == KeyCode.LeftArrow)
		{
			if (this.enablePrevButton)
			{
				this.Previous();
			}
		}
		else if (dir == KeyCode.RightArrow)
		{
			if (this.enableNextButton)
			{
				this.Next();
			}
		}
		else if (dir == KeyCode.Minus)
		{
			// Minus jumps the scroll view back to the top; Equals scrolls down 80 pixels per
			// press.
			this.scrollPos.y = 0;
		}
		else if (dir == KeyCode.Equals)
		{
			this.scrollPos.y = this.scrollPos.y + 80;
		}
	}

	public virtual void ActivateControl()
	{
		if (!this.showWindow)
		{
			return;
		}
		// With no selected control there is nothing to activate.
		if (this.controlIndex == -1)
		{
			return;
		}
		object controlName = this.controlNames[this.controlIndex];
		if (RuntimeServices.EqualityOperator(controlName, "close"))
		{
			this.HideWindow();
		}
		else if (RuntimeServices.EqualityOperator(controlName, "prev"))
		{
			this.Previous();
		}
		else if (RuntimeServices.EqualityOperator(controlName, "next"))
		{
			this.Next();
		}
	}

	private IEnumerator RebuildControlNames()
	{
		this.controlNames = (UnityScript.Lang.Array)(System.Array)new string[]{"close"};
		if (this.enablePrevButton)
		{
			// Writing at index length places the name after the existing entries, so the order is
			// close, prev, next.
			this.controlNames[this.controlNames.length] = "prev";
		}
		if (this.enableNextButton)
		{
			this.controlNames[this.controlNames.length] = "next";
		}
		// Clears the selection because earlier indices may point at names that no longer exist.
		this.controlIndex = -1;
		// Waits one fixed update before asking for focus, so the flag is set only after that wait.
		yield return new WaitForFixedUpdate();
		this.controlNeedsFocus = true;
	}

	public virtual void Main()
	{
	}
}
