/*
 * Runs an in-game window that lists the ground stations returned by the network's disaster list
 * and, for the selected one, offers to pay its repair cost in Credits or to gamble on a free fix.
 * The gamble's chance comes from Science holdings plus a rules bonus. Start finds the shared
 * components and lays out two panes. ShowWindow refreshes the list and chance, puts a mouse shield
 * over the window and pauses the game loop; HideWindow undoes this. Keyboard navigation moves
 * controlIndex through controlNames, which RebuildControlNames refills; ProcessWindow then applies
 * the focus during a GUI pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RepairScreen : MonoBehaviour, UIScreen {
	public Texture2D antennaImg;
	public GUISkin skin;
	
	//current turn number for checking if gambled for repair this turn
	private GameLoop gameLoop;
	private int gambledTurn;
	
	//references to other components
	private Ledger ledger;
	private NearEarthNetwork nen;
	private Rules rules;
	
	private int x;
	private int y;
	private int width = 600;
	private int height = 500;
	private Vector2 scrollPos;
	/// <summary>
	/// Opacity of the whole window. It starts at 0 so each opening fades in, while alphaR starts at
	/// 1 so the right pane is opaque until a selection resets it.
	/// </summary>
	private float alpha;
	private float alphaR = 1.0f;
	private float fadeTime = 1.0f;
	/// <summary>
	/// Alpha gained per second. With fadeTime 1.0 this is 1.0, so a fade from 0 to 1 takes about
	/// one second of repaint frames.
	/// </summary>
	private float fade;
	private bool showWindow;
	private Rect repairWindow;
	
	private Rect verso;
	private Rect recto;
	private int padding = 20;
	
	/// <summary>
	/// Enabled only while the window is open, sized to the window's rect.
	/// </summary>
	private GUITexture mouseShield;
	
	private NearEarthNetworkNode[] disasters;
	
	//chance the gamble has to succeed due to Science and Profession bonus
	private int sciChance;
	private int profChance;
	
	//list of controls currently on the screen
	private List<string> controlNames;
	/// <summary>
	/// -1 means no named control is targeted; ProcessWindow then focuses the hidden "deselect"
	/// button.
	/// </summary>
	private int controlIndex = -1;
	/// <summary>
	/// Index into disasters, or -1 for no selection.
	/// </summary>
	private int selectionIndex = -1;
	private bool controlNeedsFocus;
	
	//how far a single item should move the pane
	private int perItemScrollAmount = 70;
	
	public RepairScreen () {
		fade = 1.0f / fadeTime;
	}
	
	public void Start () {
		GameObject gameManager = GameObject.Find("_GameManager");
		gameLoop = (GameLoop)gameManager.GetComponent(typeof(GameLoop));
		ledger = (Ledger)gameManager.GetComponent(typeof(Ledger));
		rules = (Rules)gameManager.GetComponent(typeof(Rules));
		nen = (NearEarthNetwork)GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork));
		gambledTurn = 0;
		
		//set up NRB's size and placement
		x = Screen.width - (width + 5);
		y = 40;
		repairWindow = new Rect(x, y, width, height);
		
		// With width 600, height 500 and padding 20, the left pane is (20,20,360,460) and the
		// right pane is (400,20,180,460).
		verso = new Rect(padding, padding, ((width * 2 / 3) - (padding * 2)), (height - (padding * 2)));
		recto = new Rect((width * 2 / 3), padding, (width / 3 - padding), (height - (padding * 2)));
		
		//Don't let player roll all science to get 100% chance of success
		sciChance = Mathf.Min(Mathf.FloorToInt((100 * ledger.GetHoldings(Currency.Science)) / 2000), 95);
		
		// Added to sciChance when shown and when gambling, with the sum capped again at 95.
		profChance = rules.GetProfRepairBonus();
		
		mouseShield = (GUITexture)GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
		
		disasters = nen.GetDisasters();
		
		// "close" is always present, so cycling never works on an empty list.
		controlNames = new List<string>{"close"};
	}

	//we fade in if just opened, as a way to make it clear to the player that they can't enter input at once
	public void DrawWindow () {
		if (showWindow) {
			GUI.skin = skin;
			// GUI.Window only works during GUI event processing, so this must be reached from the
			// GUI pass. The returned rect is stored back.
			repairWindow = GUI.Window(6, repairWindow, ProcessWindow, "Repairs");
		}
	}
	
	public void ProcessWindow (int id) {
		//handle initial fade-in
		if (alpha < 1.0f) {
			if (Event.current.type == EventType.Repaint) { // simplistic hack to account for drawing twice per frame
				alpha += (Time.deltaTime * fade);
				Color color = GUI.color;
				color.a = alpha;
				GUI.color = color;
			}
		}
		
		// Focus is requested again on each pass until the focused name matches, since the named
		// control may not yet have been drawn when focus is first asked for.
		if (controlNeedsFocus) {
			if (controlIndex == -1) {
				GUI.FocusControl("deselect");
				controlNeedsFocus = false;
			} else {
				string selected = controlNames[controlIndex];
				GUI.FocusControl(selected);
				if (GUI.GetNameOfFocusedControl() == selected) controlNeedsFocus = false;
			}
		}
		
		GUILayout.BeginArea(verso);
			scrollPos = GUILayout.BeginScrollView(scrollPos);
				GUILayout.BeginVertical();
					GUILayout.Box("Affected Stations", "TitleBox");
					GUILayout.Space(10);
					if (disasters.Length > 0) {
						for (int i=0; i < disasters.Length; i++) {
							NearEarthNetworkNode disaster = disasters[i];
							// The selected row is drawn with the gold border style.
							if (i == selectionIndex) {
								GUILayout.BeginHorizontal("BoxGoldBorder");
							} else {
								GUILayout.BeginHorizontal("Label");
							}
							// A station without its own picture shows the inspector's default.
							GUILayout.Box((disaster.img1) ? disaster.img1 : antennaImg, GUILayout.Width(100), GUILayout.Height(100));
							GUILayout.Space(5);
								GUILayout.BeginVertical();
									GUILayout.Box(disaster.nodeName);
									GUILayout.Label(disaster.loc);
									GUILayout.Label("Capacity: " + disaster.capacityActual + " / " + disaster.capacityNominal);
								GUILayout.EndVertical();
							GUILayout.EndHorizontal();
							// An invisible button over the group just ended makes the whole row
							// clickable.
							if (GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "Label")) {
								selectionIndex = i;
								disaster.Select();
								alphaR = 0; //(re)start the fade-in
								StartCoroutine(RebuildControlNames());
							}
							
						}
					} else {
						GUILayout.Label("There are no affected ground stations at this time.");
					}
				GUILayout.EndVertical();
			GUILayout.EndScrollView();
		GUILayout.EndArea();
		
		//handle selection fade-in
		GUILayout.BeginArea(recto);
			if (alphaR < 1.0f) {
				if (Event.current.type == EventType.Repaint) { // simplistic hack to account for drawing twice per frame
					alphaR += (Time.deltaTime * fade);
					Color color = GUI.color;
					color.a = alphaR;
					GUI.color = color;
				}
			}
		
			GUILayout.BeginVertical();
				GUILayout.Space(6);
				
				if (selectionIndex != -1) {
					NearEarthNetworkNode disaster = disasters[selectionIndex];
					GUILayout.Box("Pay for Repairs", "TitleBox");
					// When Credits fall short, a plain box stands in for the button, so nothing
					// named "pay" is drawn. This matches RebuildControlNames leaving "pay" out.
					if (ledger.GetHoldings(Currency.Credits) >= disaster.costToRepair) {
						GUILayout.Label("You may pay to have the repairs completed.");
						GUILayout.Label("Cost: " + disaster.costToRepair + " Credits");
						GUI.SetNextControlName("pay");
						if (GUILayout.Button("Pay for Repair")) PayToFix(disaster);
					} else {
						GUILayout.Label("You do not have enough credits for the repair.");
						GUILayout.Label("Cost: " + disaster.costToRepair + " Credits");
						GUILayout.Box("Pay for Repair");
					}
					
					GUILayout.Space(20);
					
					GUILayout.Box("Fix it Yourself", "TitleBox");
					GUILayout.Label("You may attempt to fix the problem yourself. Your chance of success is based on the amount"
						+" of Science you have. If you fail in your attempt, you will increase the cost of the repair.");
					// Same test RebuildControlNames uses for "gamble", so the drawn buttons and
					// the focus list agree.
					if (disaster.costToRepair < disaster.cost) {
						GUILayout.Label("Chance: "+ Mathf.Min(sciChance + profChance, 95) + "%");
						GUI.SetNextControlName("gamble");
						if (GUILayout.Button("Attempt to Fix")) Gamble(disaster);
					} else {
						GUILayout.Box("Unable to attempt");
					}
					
				} else {
					GUILayout.Space(10);
					GUILayout.Label("Select a ground station from\nthe list on the left to see your\noptions for repairing it.");
				}
				
			GUILayout.EndVertical();
			
			GUILayout.FlexibleSpace();
			
			GUI.SetNextControlName("close");
			if (GUILayout.Button("Close")) HideWindow();
		GUILayout.EndArea();
		
		// A zero-sized button that gives keyboard focus somewhere to go when no control is
		// targeted.
		GUI.SetNextControlName("deselect");
		GUI.Button(new Rect(0,0,0,0), string.Empty, "Label");
	}
	
	private void PayToFix (NearEarthNetworkNode node) {
		// Credits are charged first, then the station is repaired.
		ledger.NewTransaction(Currency.Credits, node.name + " Repairs", node.costToRepair, TransactionType.Outgo);
		nen.Repair(node);
		// The list is fetched again and the selection cleared, so selectionIndex cannot point into
		// an outdated array.
		disasters = nen.GetDisasters();
		selectionIndex = -1;
		StartCoroutine(RebuildControlNames());
	}
	
	private void Gamble (NearEarthNetworkNode node) {
		// The sum is capped at 95, as shown in the label.
		if (node.GambleOnRepair(Mathf.Min(sciChance + profChance, 95))) {
			// A zero-Credit entry records the repair in the ledger even though nothing is paid.
			ledger.NewTransaction(Currency.Credits, node.name + " Repairs", 0, TransactionType.Outgo);
			nen.Repair(node);
			disasters = nen.GetDisasters();
			selectionIndex = -1;
		}
		
		gambledTurn = gameLoop.GetTurnNumber();
		StartCoroutine(RebuildControlNames());
	}
	
	public void ShowWindow () {
		disasters = nen.GetDisasters();
		// The list may have shrunk since the last opening, so a selection past its end is dropped.
		if (selectionIndex >= disasters.Length) selectionIndex = -1;
		// Holdings may have changed since Start, so the chance is recomputed with the same
		// formula.
		sciChance = Mathf.Min(Mathf.FloorToInt((100 * ledger.GetHoldings(Currency.Science)) / 2000), 95);
		
		mouseShield.pixelInset = Interface.GUIToTextureRect(repairWindow);
		mouseShield.enabled = true;
		
		showWindow = true;
		StartCoroutine(RebuildControlNames());
		
		gameLoop.PauseForScreen();
	}
	
	public void HideWindow () {
		mouseShield.enabled = false;
		showWindow = false;
		// Reset so the next ShowWindow fades in again.
		alpha = 0;
		
		gameLoop.UnpauseForScreen();
	}
	
	public void ToggleWindow () {
		if (showWindow) HideWindow();
		else ShowWindow();
	}
	
	public void ResizeWindow () {
		x = Screen.width - (width + 5);
		y = 40;
		repairWindow = new Rect(x, y, width, height);
		// The shield only follows the window while it is visible.
		if (showWindow) mouseShield.pixelInset = Interface.GUIToTextureRect(repairWindow);
	}
	
	public void CycleActiveControl (bool backward) {
		if (!showWindow) return;
		
		// Wraps in both directions: with three names, forward from -1 gives 0, and backward from
		// -1 or 0 gives 2.
		if (backward) controlIndex = (controlIndex - 1) >= 0 ? controlIndex - 1 : controlNames.Count - 1;
		else controlIndex = (controlIndex + 1) % controlNames.Count;
		
		string selected = controlNames[controlIndex];
		if (selected == "pay" || selected == "gamble") { //ensure we don't somehow reach this state with no selection on screen
			// If the station is no longer selected, the list is rebuilt instead of focusing a
			// button that will not be drawn.
			if (!disasters[selectionIndex].selected) {
				StartCoroutine(RebuildControlNames());
				return;
			}
		}
		
		controlNeedsFocus = true;
	}
	
	public void MoveSelection (KeyCode dir) {
		switch (dir) {
			case KeyCode.UpArrow:
				if (disasters.Length == 0) return;
				// From no selection, Up wraps to the last row and Down gives row 0.
				selectionIndex = (selectionIndex - 1) >= 0 ? selectionIndex - 1 : disasters.Length - 1;
				disasters[selectionIndex].Select();
				
				scrollPos.y = selectionIndex * perItemScrollAmount;
				
				alphaR = 0; //(re)start the fade-in
				
				StartCoroutine(RebuildControlNames());
				break;
			case KeyCode.DownArrow:
				if (disasters.Length == 0) return;
				selectionIndex = (selectionIndex + 1) % disasters.Length;
				disasters[selectionIndex].Select();
				
				scrollPos.y = selectionIndex * perItemScrollAmount;
				
				alphaR = 0; //(re)start the fade-in
				
				StartCoroutine(RebuildControlNames());
				break;
			// These keys scroll by 80 pixels without changing the selection.
			case KeyCode.Minus: scrollPos.y -= 80; break;
			case KeyCode.Equals: scrollPos.y += 80; break;
		}
	}
	
	public void ActivateControl () {
		if (!showWindow) return;
		if (controlIndex == -1) return;
		switch (controlNames[controlIndex]) {
			case "close": HideWindow(); break;
			// The selected flag is checked again before acting, the same guard CycleActiveControl
			// uses.
			case "pay": if (disasters[selectionIndex].selected) PayToFix(disasters[selectionIndex]); break;
			case "gamble": if (disasters[selectionIndex].selected) Gamble(disasters[selectionIndex]); break;
		}
	}
	
	private IEnumerator RebuildControlNames () {
		controlNames = new List<string>{"close"};
		
		// Only a selected station that can be afforded or gambled on adds "pay" or "gamble" after
		// "close".
		if(disasters.Length != 0 && selectionIndex != -1) {
			var disaster = disasters[selectionIndex];
			if (disaster && disaster.selected) {
				if (ledger.GetHoldings(Currency.Credits) >= disaster.costToRepair) controlNames.Add("pay");
				if (disaster.costToRepair < disaster.cost) controlNames.Add("gamble");
			}
		}
		
		controlIndex = -1;
		
		// Waiting one fixed update lets the GUI draw the new set of named controls before focus is
		// requested; with controlIndex at -1, that focus goes to "deselect".
		yield return new WaitForFixedUpdate();
		
		controlNeedsFocus = true;
	}
	
}
