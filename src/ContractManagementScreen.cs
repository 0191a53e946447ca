/*
 * Draws a fading contract management window that lists the network's contracts as sortable rows
 * and lets the player select a satellite and decommission it, by mouse or keyboard. ShowWindow
 * takes the contract array from nen, rebuilds the list of focusable control names in a coroutine,
 * pauses the game loop and enables a mouse shield over the window. HideWindow undoes those steps.
 * DrawWindow has to run inside Unity's OnGUI pass, where ProcessWindow applies any pending
 * keyboard focus and then draws the sort headers, the rows and a Close button. The keyboard
 * handlers share controlIndex, controlNames, currentContractIndex and currentContractName with the
 * drawing code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ContractManagementScreen : MonoBehaviour, UIScreen{
	public GUISkin skin;
	
	private GameLoop loop;
	private NearEarthNetwork nen;
	
	private int x;
	private int y;
	private int width = 750;
	private int height = 500;
	
	private float alpha;
	private float fadeTime = 1.0f;
	/// <summary>
	/// Gain of alpha per second; at 1.0 the window fades from 0 to fully opaque in about one second
	/// of repaints.
	/// </summary>
	private float fade = 1.0f/1.0f;
	
	private Vector2 scrollPos;
	
	private bool showWindow;
	
	private Rect managementWindow;
	
	private GUITexture mouseShield;
	
	private int nameColumnWidth = 130;
	private int columnWidth = 90;
	
	private string selectedSort = "name";
	
	private Contract[] currentContracts;
	/// <summary>
	/// -1 means no row is selected; the name is kept beside the index so the selection can be found
	/// again after a re-sort moves rows.
	/// </summary>
	private int currentContractIndex = -1;
	private string currentContractName;
	
	private List<string> controlNames;
	/// <summary>
	/// -1 means focus goes to the invisible "deselect" button rather than to a named control.
	/// </summary>
	private int controlIndex = -1;
	private bool controlNeedsFocus;
	
	public void Start(){
		loop = (GameLoop)GameObject.Find("_GameManager").GetComponent(typeof(GameLoop));
		nen = (NearEarthNetwork)GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork));
		
		// Anchors the window to the right edge with a 5 pixel margin, e.g. a 1920 wide screen
		// gives x = 1920 - 755 = 1165.
		x = Screen.width - (width + 5);
		y = 40;
		
		managementWindow = new Rect(x,y,width,height);
		
		mouseShield = (GUITexture)GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
		
		// Seeds a non-empty list so CycleActiveControl's modulo has a non-zero count before the
		// first ShowWindow.
		controlNames = new List<string>{"close"};
	}
	
	public void DrawWindow(){
		if(showWindow){
			GUI.skin = skin;	
			managementWindow = GUI.Window(2,managementWindow,ProcessWindow,"Contract Management");
		}
	}
	
	public void ProcessWindow(int id){
		if(alpha < 1.0f){
			// Alpha advances only on Repaint events, so layout and input passes in the same frame
			// do not speed up the fade.
			if(Event.current.type == EventType.Repaint){
				alpha += Time.deltaTime*fade;
				GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			}
		}
		
		// The request stays pending until GetNameOfFocusedControl reports the named control, so
		// FocusControl is retried on later GUI passes if it does not take at once.
		if(controlNeedsFocus){
			if(controlIndex == -1){
				GUI.FocusControl("deselect");
				controlNeedsFocus = false;
			}
			else{
				string ctrlName = controlNames[controlIndex];
				GUI.FocusControl(ctrlName);
				if(GUI.GetNameOfFocusedControl() == ctrlName) controlNeedsFocus = false;
			}
		}
		
		//this is an invisible button that takes focus when one of the other buttons is clicked
		GUI.SetNextControlName("deselect");
		GUI.Button(new Rect(0,0,0,0),"","Label");
		
		// Local copy of the array, so a Decommission click that replaces currentContracts partway
		// through the loop does not change the array being drawn in this pass.
		Contract[] contracts = currentContracts;
		
		GUILayout.Space(6);
		
		GUILayout.BeginHorizontal();
			GUILayout.Space(8);
			// The active sort column is drawn in the BoxGoldBorder style; each header re-sorts
			// through nen and then looks the remembered contract name up again in
			// currentContracts.
			if(GUILayout.Button("Name",(selectedSort == "name")?"BoxGoldBorder":"Button",GUILayout.Width(nameColumnWidth))){
				nen.SortContracts("name");
				selectedSort = "name";
				RecalcContractIndexByName();
			}
			if(GUILayout.Button("Capacity",(selectedSort == "capacity")?"BoxGoldBorder":"Button",GUILayout.Width(columnWidth))){
				nen.SortContracts("capacity");
				selectedSort = "capacity";
				RecalcContractIndexByName();
			}
			if(GUILayout.Button("Credits/Rnd",(selectedSort == "credits")?"BoxGoldBorder":"Button",GUILayout.Width(columnWidth))){
				nen.SortContracts("credits");
				selectedSort = "credits";
				RecalcContractIndexByName();
			}
			if(GUILayout.Button("Science/Rnd",(selectedSort == "science")?"BoxGoldBorder":"Button",GUILayout.Width(columnWidth))){
				nen.SortContracts("science");
				selectedSort = "science";
				RecalcContractIndexByName();
			}
			if(GUILayout.Button("Bonus",(selectedSort == "bonus")?"BoxGoldBorder":"Button",GUILayout.Width(columnWidth))){
				nen.SortContracts("bonus");
				selectedSort = "bonus";
				RecalcContractIndexByName();
			}
			if(GUILayout.Button("Rounds Left",(selectedSort == "turns")?"BoxGoldBorder":"Button",GUILayout.Width(columnWidth))){
				nen.SortContracts("turns");
				selectedSort = "turns";
				RecalcContractIndexByName();
			}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(6);
		
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.BeginVertical();

			if(contracts.Length == 0) GUILayout.Box("No Contracts");
			
			// Alternates the row style between Label and Box to stripe the rows.
			bool fill = true;
			for(int i = 0; i < contracts.Length; i++){
				Contract contract = contracts[i];
			
				GUILayout.BeginHorizontal(fill?"Label":"Box",GUILayout.Height(30));
					// Only an unselected row shows its name as a button; clicking it selects the
					// satellite and rebuilds the control names so "terminate" can be reached.
					if(!contract.sat.selected && GUILayout.Button(contract.name,GUILayout.Width(nameColumnWidth))){
						contract.sat.Select();
						currentContractIndex = i;
						currentContractName = contract.name;
						StartCoroutine(RebuildControlNames());
					}
					if(contract.sat.selected) GUILayout.Box(contract.name,"BoxGoldBorder",GUILayout.Width(nameColumnWidth),GUILayout.Height(22));
					GUILayout.Label("    " + contract.capacityRequired,GUILayout.Width(columnWidth));
					GUILayout.Label("    " + contract.creditsPerTurn,GUILayout.Width(columnWidth));
					GUILayout.Label("    " + contract.sciencePerTurn,GUILayout.Width(columnWidth));
					GUILayout.Label("  " + contract.bonusAmount + " " + contract.bonusCurrency,GUILayout.Width(columnWidth));
					// Rounds left is duration minus turns flown, e.g. 10 - 3 = 7.
					GUILayout.Label("    " + (contract.contractDuration-contract.turnsFlown),GUILayout.Width(columnWidth));
					if(contract.sat.selected){
						GUI.contentColor = contract.sat.color;
						GUI.SetNextControlName("terminate");
						// After a termination the selection is cleared and the contracts are
						// fetched again, so the next pass draws the new list.
						if(GUILayout.Button("Decommission")){
							nen.Terminate(contract,Satellite.TerminationType.Decommission);
							currentContractIndex = -1;
							currentContractName = string.Empty;
							currentContracts = nen.GetContracts();
							
							StartCoroutine(RebuildControlNames());
						}
						GUI.contentColor = Color.white;
					}
					else{
						// An unselected row shows a swatch in the satellite's colour; GUI.color
						// then goes back to white at the current fade alpha.
						GUI.color = contract.sat.color;
						GUILayout.Label(" ███████████");
						GUI.color = new Color(1,1,1,alpha);
					}
					fill = !fill;
				GUILayout.EndHorizontal();
				
				// GetLastRect after EndHorizontal gives the whole row, so this invisible button
				// makes any part of an unselected row clickable.
				if(!contract.sat.selected && GUI.Button(GUILayoutUtility.GetLastRect(),"","Label")){
					contract.sat.Select();
					currentContractIndex = i;
					currentContractName = contract.name;
					StartCoroutine(RebuildControlNames());
				}
			}
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		
		GUI.SetNextControlName("close");
		if(GUILayout.Button("Close")){
			HideWindow();
		}
	}
	
	public void ShowWindow(){
		mouseShield.pixelInset = Interface.GUIToTextureRect(managementWindow);
		mouseShield.enabled = true;
		
		// currentContracts must be set before the coroutine and RecalcContractIndexByName read it.
		currentContracts = nen.GetContracts();
		
		StartCoroutine(RebuildControlNames());
		
		RecalcContractIndexByName();
		
		showWindow = true;
		loop.PauseForScreen();
	}
	
	public void HideWindow(){
		mouseShield.enabled = false;
		showWindow = false;
		// Resetting alpha makes the next ShowWindow fade in from transparent again.
		alpha = 0;
		loop.UnpauseForScreen();
	}
	
	public void ToggleWindow(){
		if(showWindow) HideWindow();
		else ShowWindow();
	}
	
	public void ResizeWindow(){
		x = Screen.width - (width + 5);
		y = 40;
		
		managementWindow = new Rect(x,y,width,height);
		// The shield is moved only while it is shown; ShowWindow positions it again on opening.
		if(showWindow) mouseShield.pixelInset = Interface.GUIToTextureRect(managementWindow);
	}
	
	public void CycleActiveControl(bool backward){
		if(!showWindow)	return;
		if(backward){
			// Backward from 0 or -1 wraps to the last control; forward from -1 goes to 0, and with
			// ["close","terminate"] forward from 1 wraps to 0.
			if(controlIndex-1 >= 0) controlIndex -= 1;
			else controlIndex = controlNames.Count - 1;
		}else{
			controlIndex = (controlIndex + 1)%controlNames.Count;
		}
		controlNeedsFocus = true;
	}
	
	public void MoveSelection(KeyCode dir){
		if(!showWindow)	return;
		switch(dir){
			case KeyCode.UpArrow:
				if(currentContracts.Length > 0){
					// Up from -1 or 0 stays at 0; Down clamps at the end, e.g. with 5 contracts
					// index 4 stays 4.
					currentContractIndex = (currentContractIndex-1 >= 0)?currentContractIndex-1:0;
					currentContractName = currentContracts[currentContractIndex].name;
					currentContracts[currentContractIndex].sat.Select();
				}
				break;
			case KeyCode.DownArrow:
				if(currentContracts.Length > 0){
					currentContractIndex = (currentContractIndex+1 < currentContracts.Length)?currentContractIndex+1:currentContracts.Length-1;
					currentContractName = currentContracts[currentContractIndex].name;
					currentContracts[currentContractIndex].sat.Select();
				}
				break;
			case KeyCode.LeftArrow:
				// Left and Right step through the columns in the order name, capacity, credits,
				// science, bonus, turns, and stop at either end.
				switch(selectedSort){
					case "name":
						break;
					case "capacity":
						nen.SortContracts("name");
						selectedSort = "name";
						break;
					case "credits":
						nen.SortContracts("capacity");
						selectedSort = "capacity";
						break;
					case "science":
						nen.SortContracts("credits");
						selectedSort = "credits";
						break;
					case "bonus":
						nen.SortContracts("science");
						selectedSort = "science";
						break;
					case "turns":
						nen.SortContracts("bonus");
						selectedSort = "bonus";
						break;
				}
				RecalcContractIndexByName();
				break;
			case KeyCode.RightArrow:
				switch(selectedSort){
					case "name":
						nen.SortContracts("capacity");
						selectedSort = "capacity";
						break;
					case "capacity":
						nen.SortContracts("credits");
						selectedSort = "credits";
						break;
					case "credits":
						nen.SortContracts("science");
						selectedSort = "science";
						break;
					case "science":
						nen.SortContracts("bonus");
						selectedSort = "bonus";
						break;
					case "bonus":
						nen.SortContracts("turns");
						selectedSort = "turns";
						break;
					case "turns":
						break;
				}
				
				RecalcContractIndexByName();
				break;
			case KeyCode.Minus:
				// Minus jumps to the top of the list; Equals scrolls down 80 pixels.
				scrollPos.y = 0;
				break;
			case KeyCode.Equals:
				scrollPos.y += 80;
				break;
		}
		// Every key handled here, including the scroll keys, rebuilds the control names, which
		// resets controlIndex to -1.
		StartCoroutine(RebuildControlNames());
	}
	
	public void ActivateControl(){
		if(!showWindow)	return;
		if(controlIndex == -1) return;
		switch(controlNames[controlIndex]){
			case "close":
				HideWindow();
				break;
			case "terminate":
				// Terminate acts on the first contract whose satellite is selected, found again
				// here, not on the stored index.
				RecalcContractIndexBySelected();
				if(currentContractIndex == -1) return;
				nen.Terminate(currentContracts[currentContractIndex],Satellite.TerminationType.Decommission);
				currentContractIndex = -1;
				currentContractName = "";
				currentContracts = nen.GetContracts();
				StartCoroutine(RebuildControlNames());
				break;
		}
	}
	
	/// <summary>
	/// A linear search by name; if the name is absent, for example empty after a decommission, the
	/// index becomes -1.
	/// </summary>
	private void RecalcContractIndexByName(){
		for(int i = 0; i < currentContracts.Length; i++){
			if(currentContracts[i].name == currentContractName){
				currentContractIndex = i;
				return;
			}
		}
		currentContractIndex = -1;
	}
	
	/// <summary>
	/// Picks the first contract whose satellite reports selected, or -1 if there is none.
	/// </summary>
	private void RecalcContractIndexBySelected(){
		for(int i = 0; i < currentContracts.Length; i++){
			if(currentContracts[i].sat.selected){
				currentContractIndex = i;
				return;
			}
		}
		currentContractIndex = -1;
	}
	
	public IEnumerator RebuildControlNames(){
		// The list is rebuilt at once, before the yield; "terminate" is added only while some
		// contract is selected. RecalcContractIndexBySelected also overwrites currentContractIndex
		// here, but leaves it unchanged when there are no contracts.
		controlNames = new List<string>{"close"};
		
		if(currentContracts.Length > 0){
			RecalcContractIndexBySelected();
			if(currentContractIndex != -1){
				controlNames.Add("terminate");
			}
		}
		
		controlIndex = -1;
		
		// Focus is requested only after one fixed update, so the move to "deselect" happens after
		// that wait and not in the current GUI pass.
		yield return new WaitForFixedUpdate();
		
		controlNeedsFocus = true;
	}
}
