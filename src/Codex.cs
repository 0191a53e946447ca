/*
 * Shows a tabbed reference window with a clickable list on the left page (verso) and the chosen
 * entry's pictures and text on the right page (recto), covering the nodes of three communication
 * networks and the missions. ShowWindow refreshes the node arrays, fills empty selections, covers
 * the window with the mouse shield and pauses the game. DrawWindow then draws ProcessWindow on
 * each GUI pass until HideWindow reverses those steps. Mouse clicks, MoveSelection and SelectTab
 * change the tab or the per-tab selection fields and reset a fade level, which ProcessWindow
 * raises again on each repaint. Keyboard focus runs through controlNames, controlIndex and
 * controlNeedsFocus, and RebuildControlNames resets them after every tab or selection change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Codex : MonoBehaviour, UIScreen
{
	/// <summary>
	/// MoveSelection steps left and right by adding or subtracting one from the integer value, so
	/// the arrow keys walk the tabs in this declared order and stop at NEN and MISSIONS.
	/// </summary>
	public enum Tabs
	{
		NEN,
		SN,
		DSN,
		MISSIONS
	}
	
	/// <summary>
	/// Window size in pixels; Awake derives the window and page rectangles from these.
	/// </summary>
	int width = 750;
	int height = 500;
	
	
	int padding = 20;
	int tabHeight = 30;
	
	
	/// <summary>
	/// SelectTab rewrites all eight captions and styles, so the active tab shows its full name and
	/// the gold-bordered style. The initial values match NEN, the starting currentTab.
	/// </summary>
	string nenLabel = "Near Earth Network";
	string snLabel = "SN";
	string dsnLabel = "DSN";
	string missionsLabel = "Missions";
	
	string nenStyle = "BoxGoldBorder";
	string snStyle = "Button";
	string dsnStyle = "Button";
	string missionsStyle = "Button";
	
	
	/// <summary>
	/// This network-wide text is appended below a selected node's own description in the recto;
	/// missions have no such paragraph.
	/// </summary>
	string nenDescription = "The Near Earth Network (NEN) provides communication and navigation services for satellites in low Earth orbit. Communication takes place directly between satellites and ground stations whenever a satellite comes into view of a ground station.";
	string snDescription = "The Space Network (SN) provides communication and navigation services for low Earth orbiting missions that require continuous coverage. The constellation of geosynchronous relay satellites that forms the Tracking and Data Relay Satellite System (TDRSS) provides visibility to all points in low Earth orbit.";
	string dsnDescription = "The Deep Space Network (DSN) provides communications and navigation services for interplanetary spacecraft. Communication must be relayed through whichever of the three strategically placed deep space tracking stations is visible to the spacecraft.";
	
	private GameLoop gameLoop;
	
	public GUISkin skin;
	public Texture2D antennaImg;
	
	Tabs currentTab = Tabs.NEN;
	
	/// <summary>
	/// fadeTime is the seconds for a full fade. alpha fades the whole window, alphaV the verso list
	/// and alphaR the recto details, and each rises toward 1 only on repaint events.
	/// </summary>
	float fadeTime = 1f;
	float fade;
	float alpha;
	float alphaV = 1f;
	float alphaR = 1f;
	
	/// <summary>
	/// controlIndex indexes controlNames, with -1 meaning none. controlNeedsFocus asks
	/// ProcessWindow to move focus on its next passes.
	/// </summary>
	int controlIndex = -1;
	bool controlNeedsFocus;
	UnityScript.Lang.Array controlNames;
	
	/// <summary>
	/// Pixels per list step for MoveSelection's verso scrolling.
	/// </summary>
	int versoScrollAmount = 112;
	Vector2 versoScrollPos;
	Vector2 rectoScrollPos;
	
	bool showWindow;
	
	int x;
	int y;
	Rect codexWindow;
	Rect verso;
	Rect recto;
	Rect tabs;
	
	GUITexture mouseShield;
	
	NearEarthNetwork nen;
	SpaceNetwork sn;
	DeepSpaceNetwork dsn;
	Mission[] missions;
	
	/// <summary>
	/// ShowWindow refetches these arrays. Each selected field pairs with an index into its array,
	/// and that index also decides which row gets the gold border and which rows are clickable.
	/// </summary>
	NearEarthNetworkNode[] nenComponents;
	SpaceNetworkNode[] snComponents;
	DeepSpaceNetworkNode[] dsnComponents;
	
	NearEarthNetworkNode selectedNENComponent;
	int selectedNENComponentIndex;
	SpaceNetworkNode selectedSNComponent;
	int selectedSNComponentIndex;
	DeepSpaceNetworkNode selectedDSNComponent;
	int selectedDSNComponentIndex;
	Mission selectedMission;
	int selectedMissionIndex;
	
	/// <summary>
	/// Field initializers run before this body, so fade is 1 / 1 = 1 alpha unit per second.
	/// </summary>
	public Codex()
	{
		fade = 1f / fadeTime;
	}
	
	/// <summary>
	/// The game manager, network container and mouse shield are looked up by object name, so those
	/// objects must exist in the scene when Awake runs. Missions are found only once here, unlike
	/// the network nodes.
	/// </summary>
	public void Awake()
	{
		GameObject gm = GameObject.Find("_GameManager");
		GameObject networksContainer = GameObject.Find("_Networks");
		
		gameLoop = (GameLoop)gm.GetComponent(typeof(GameLoop));
		
		nen = (NearEarthNetwork)networksContainer.GetComponent(typeof(NearEarthNetwork));
		sn = (SpaceNetwork)networksContainer.GetComponent(typeof(SpaceNetwork));
		dsn = (DeepSpaceNetwork)networksContainer.GetComponent(typeof(DeepSpaceNetwork));
		
		missions = (Mission[])FindObjectsOfType(typeof(Mission));
		
		// The window is right-aligned, 5 pixels from the screen edge; on a 1920 pixel wide screen
		// x is 1920 - 755 = 1165.
		x = (Screen.width - (width + 5));
		y = 40;
		
		codexWindow = new Rect(x, y, width, height);
		// With width 750, height 500, padding 20 and tabHeight 30, verso is (20, 50, 335, 430),
		// just below the tabs at (20, 20, 335, 30). Recto is (395, 20, 335, 460), the right half
		// with no tab row.
		verso = new Rect(padding, padding + tabHeight, width / 2 - padding * 2, height - padding * 2 - tabHeight);
		recto = new Rect(width / 2 + padding, padding, width / 2 - padding * 2, height - padding * 2);
		
		tabs = new Rect(padding, padding, width / 2 - padding * 2, tabHeight);
		
		
		mouseShield = (GUITexture)GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
		
		// This is the same single-entry list RebuildControlNames builds, so CycleActiveControl has
		// a non-empty list before the first rebuild.
		controlNames = new UnityScript.Lang.Array(new string[] {"close"});
	}
	
	public void DrawWindow()
	{
		// Nothing is drawn while hidden. The rect GUI.Window returns is stored back, so the window
		// keeps the position the window system reports.
		if(showWindow)
		{
			GUI.skin = skin;
			
			codexWindow = GUI.Window(47, codexWindow, ProcessWindow, "Codex");
			
		}
	}
	
	/// <summary>
	/// Draws, top to bottom, the tab row, the scrolling verso list for the current tab, the recto
	/// details with the Close button, and then a zero-size focus target. Areas are relative to the
	/// window, and GUI.color carries each fade level into every control drawn after it is set.
	/// </summary>
	public void ProcessWindow(int id)
	{
	// Only repaint events advance the fade, so layout and input events in the same frame don't add
	// deltaTime again; at one repaint per frame, alpha reaches 1 after about a second.
	if(alpha < 1 && Event.current.type == EventType.Repaint)	//screen fade in
		{
			alpha += Time.deltaTime * fade;
			Color tempColor = GUI.color;
			tempColor.a = alpha;
			GUI.color = tempColor;
			
			// While the window fades in, both pages follow it, so their own fade blocks below
			// apply the same alpha instead of drawing fully opaque.
			alphaR = alpha;
			alphaV = alpha;
		}
		
		// Focus is retried on each pass until it sticks, because a named control such as "close"
		// is only created later in the pass. Index -1 sends focus to the empty "deselect" button
		// and finishes in one pass.
		if(controlNeedsFocus)
			if(controlIndex == -1)
			{
				GUI.FocusControl("deselect");
				controlNeedsFocus = false;
			}
			else
			{
				string ctrlName = (string)controlNames[controlIndex];
				GUI.FocusControl(ctrlName);
				if(GUI.GetNameOfFocusedControl() == ctrlName)
					controlNeedsFocus = false;
			}
		
		GUILayout.BeginArea(tabs);
		
		GUILayout.BeginHorizontal();
		// Only the button's label and style mark the active tab; clicking the active tab does
		// nothing because SelectTab returns early.
		if(GUILayout.Button(nenLabel, nenStyle))
		{
			SelectTab(Tabs.NEN);
		}
		
		if(GUILayout.Button(snLabel, snStyle))
		{
			SelectTab(Tabs.SN);
		}
		
		if(GUILayout.Button(dsnLabel, dsnStyle))
		{
			SelectTab(Tabs.DSN);
		}
		
		if(GUILayout.Button(missionsLabel, missionsStyle))
		{
			SelectTab(Tabs.MISSIONS);
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(verso);
		// The fade restarts after SelectTab sets alphaV to 0, so a new tab's list fades in.
		if(alphaV < 1 && Event.current.type == EventType.Repaint)	//screen fade in
		{
			alphaV += Time.deltaTime * fade;
			Color tempColor = GUI.color;
			tempColor.a = alphaV;
			GUI.color = tempColor;
		}
			
		versoScrollPos = GUILayout.BeginScrollView(versoScrollPos);
		
		
		if(currentTab == Tabs.NEN)
		{
			for(int i = 0; i < nenComponents.Length; i++)
			{
				NearEarthNetworkNode node = nenComponents[i];
				
				// The selected row is framed with the gold border; the other rows use the plain
				// label style.
				if(i == selectedNENComponentIndex)
					GUILayout.BeginHorizontal("BoxGoldBorder");
				else
					GUILayout.BeginHorizontal("Label");
				
				Texture2D thumbnail = node.img1;
				// Unity's object bool test makes an unassigned or destroyed texture fall back to
				// antennaImg.
				Texture2D img = (thumbnail ? thumbnail : antennaImg);
				GUILayout.Box(img, GUILayout.Width(100), GUILayout.Height(100));
				GUILayout.Space(5);
					GUILayout.BeginVertical();
					GUILayout.Box(node.nodeName);
					GUILayout.Label(node.loc);
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				// An invisible button over the whole row makes the row clickable, since
				// GetLastRect gives the horizontal group just closed. The selected row gets no
				// button, so clicking it again changes nothing. A click resets alphaR so the
				// details fade in, selects the node only if it is activated, and clears keyboard
				// focus.
				if(selectedNENComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), "", "Label"))
				{
					selectedNENComponent = node;
					selectedNENComponentIndex = i;
					alphaR = 0;
					
					if(node.activated)
						node.Select();
					
					StartCoroutine(RebuildControlNames());
				}
			}
		}
			
		if(currentTab == Tabs.SN)
		{
			// Same row layout as the NEN list, but captioned with shortName.
			for(int i = 0; i < snComponents.Length; i++)
			{
				SpaceNetworkNode node = snComponents[i];
				
				if(i == selectedSNComponentIndex)
					GUILayout.BeginHorizontal("BoxGoldBorder");
				else
					GUILayout.BeginHorizontal("Label");
				
				Texture2D thumbnail = node.img1;
				Texture2D img = (thumbnail ? thumbnail : antennaImg);
				GUILayout.Box(img, GUILayout.Width(100), GUILayout.Height(100));
				GUILayout.Space(5);
					GUILayout.BeginVertical();
					GUILayout.Box(node.shortName);
					GUILayout.Label(node.loc);
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				if(selectedSNComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), "", "Label"))
				{
					selectedSNComponent = node;
					selectedSNComponentIndex = i;
					alphaR = 0;
					
					if(node.activated)
						node.Select();
					
					StartCoroutine(RebuildControlNames());
				}
			}
		}
		
		if(currentTab == Tabs.DSN)
		{
			for(int i = 0; i < dsnComponents.Length; i++)
			{
				DeepSpaceNetworkNode node = dsnComponents[i];
				
				if(i == selectedDSNComponentIndex)
					GUILayout.BeginHorizontal("BoxGoldBorder");
				else
					GUILayout.BeginHorizontal("Label");
				
				Texture2D thumbnail = node.img1;
				Texture2D img = (thumbnail ? thumbnail : antennaImg);
				GUILayout.Box(img, GUILayout.Width(100), GUILayout.Height(100));
				GUILayout.Space(5);
					GUILayout.BeginVertical();
					GUILayout.Box(node.shortName);
					GUILayout.Label(node.loc);
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				if(selectedDSNComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), "", "Label"))
				{
					selectedDSNComponent = node;
					selectedDSNComponentIndex = i;
					alphaR = 0;
					
					if(node.activated)
						node.Select();
					
					StartCoroutine(RebuildControlNames());
				}
			}
		}
		
		if(currentTab == Tabs.MISSIONS)
		{
			// Mission rows show the network name in place of a location.
			for(int i = 0; i < missions.Length; i++)
			{
				Mission mission = missions[i];
				
				if(i == selectedMissionIndex)
					GUILayout.BeginHorizontal("BoxGoldBorder");
				else
					GUILayout.BeginHorizontal("Label");
				
				Texture2D thumbnail = mission.img1;
				Texture2D img = (thumbnail ? thumbnail : antennaImg);
				GUILayout.Box(img, GUILayout.Width(100), GUILayout.Height(100));
				GUILayout.Space(5);
					GUILayout.BeginVertical();
					GUILayout.Box(mission.missionName);
					GUILayout.Label(mission.network);
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				if(selectedMissionIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), "", "Label"))
				{
					selectedMission = mission;
					selectedMissionIndex = i;
					alphaR = 0;
					
					if(mission.activated)
						mission.Select();
					
					StartCoroutine(RebuildControlNames());
				}
			}
		}
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(recto);
			// The fade restarts when a click or arrow key sets alphaR to 0.
			if(alphaR < 1 && Event.current.type == EventType.Repaint)	//screen fade in
			{
				alphaR += Time.deltaTime * fade;
				Color tempColor = GUI.color;
				tempColor.a = alphaR;
				GUI.color = tempColor;
			}
			
			if(currentTab == Tabs.NEN)
			{
				// Unity's object bool test means an unassigned or destroyed selection shows the
				// hint text instead.
				if(selectedNENComponent)
				{
					GUILayout.Box(selectedNENComponent.nodeName, "TitleBox");
					GUILayout.Space(10);
					
					// Both large pictures fall back to antennaImg, like the thumbnails.
					Texture2D picture2 = selectedNENComponent.img2;
					Texture2D leftImg = (picture2 ? picture2 : antennaImg);
					Texture2D picture3 = selectedNENComponent.img3;
					Texture2D rightImg = (picture3 ? picture3 : antennaImg);
					
					GUILayout.BeginHorizontal();
					GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.FlexibleSpace();
					GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.EndHorizontal();
					
					GUILayout.Space(10);
					
					GUILayout.Label("Location: " + selectedNENComponent.loc);
					
					GUILayout.Space(10);
					
					// All tabs share this scroll position, and the Minus and Equals keys in
					// MoveSelection move it by 80 pixels.
					rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
					GUILayout.Label(selectedNENComponent.description);
					
					GUILayout.Space(10);
					GUILayout.Label(nenDescription);
					
					
					GUILayout.EndScrollView();
				
					GUILayout.Space(10);
				}
				else
				{
					GUILayout.Label("Select a ground station at the left to learn about it.");
				}
			}
			else if(currentTab == Tabs.SN)
			{
				if(selectedSNComponent)
				{
					// The title uses nodeName while the verso row uses shortName.
					GUILayout.Box(selectedSNComponent.nodeName, "TitleBox");
					GUILayout.Space(10);
					
					Texture2D picture2 = selectedSNComponent.img2;
					Texture2D leftImg = (picture2 ? picture2 : antennaImg);
					Texture2D picture3 = selectedSNComponent.img3;
					Texture2D rightImg = (picture3 ? picture3 : antennaImg);
					
					GUILayout.BeginHorizontal();
					GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.FlexibleSpace();
					GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.EndHorizontal();
					
					GUILayout.Space(10);
					
					GUILayout.Label("Location: " + selectedSNComponent.loc);
					
					GUILayout.Space(10);
					
					rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
					GUILayout.Label(selectedSNComponent.description);
					
					GUILayout.Space(10);
					GUILayout.Label(snDescription);
					
					
					GUILayout.EndScrollView();
				
					GUILayout.Space(10);
				}
				else
				{
					GUILayout.Label("Select a network node at the left to learn about it.");
				}
			}
			else if(currentTab == Tabs.DSN)
			{
				if(selectedDSNComponent)
				{
					GUILayout.Box(selectedDSNComponent.nodeName, "TitleBox");
					GUILayout.Space(10);
					
					Texture2D picture2 = selectedDSNComponent.img2;
					Texture2D leftImg = (picture2 ? picture2 : antennaImg);
					Texture2D picture3 = selectedDSNComponent.img3;
					Texture2D rightImg = (picture3 ? picture3 : antennaImg);
					
					GUILayout.BeginHorizontal();
					GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.FlexibleSpace();
					GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.EndHorizontal();
					
					GUILayout.Space(10);
					
					GUILayout.Label("Location: " + selectedDSNComponent.loc);
					
					GUILayout.Space(10);
					
					rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
					GUILayout.Label(selectedDSNComponent.description);
					
					GUILayout.Space(10);
					GUILayout.Label(dsnDescription);
					
					
					GUILayout.EndScrollView();
				
					GUILayout.Space(10);
				}
				else
				{
					// Only the DSN hint has extra space above it.
					GUILayout.Space(20);
					GUILayout.Label("Select a ground station at the left to learn about it.");
				}
			}
			else if(currentTab == Tabs.MISSIONS)
			{
				if(selectedMission)
				{
					GUILayout.Box(selectedMission.missionName, "TitleBox");
					GUILayout.Space(10);
					
					Texture2D picture2 = selectedMission.img2;
					Texture2D leftImg = (picture2 ? picture2 : antennaImg);
					Texture2D picture3 = selectedMission.img3;
					Texture2D rightImg = (picture3 ? picture3 : antennaImg);
					
					GUILayout.BeginHorizontal();
					GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.FlexibleSpace();
					GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
					GUILayout.EndHorizontal();
					
					GUILayout.Space(10);
					
					GUILayout.Label("Network: " + selectedMission.network);
					
					GUILayout.Space(10);
					
					rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
					GUILayout.Label(selectedMission.description);
					
					
					GUILayout.EndScrollView();
				
					GUILayout.Space(10);
				}
				else
				{
					GUILayout.Label("Select a mission at the left to learn about it.");
				}
			}
			
			// Naming the button lets keyboard focus find it through controlNames.
			GUI.SetNextControlName("close");
			if(GUILayout.Button("Close"))
			{
				HideWindow();
			}
			
			// Restores the window-wide alpha so controls drawn after this area fade with the
			// window rather than with the recto.
			Color windowColor = GUI.color;
			windowColor.a = alpha;
			GUI.color = windowColor;
			
		GUILayout.EndArea();
		
		GUI.SetNextControlName("deselect");	//empty control to move focus to when nothing is selected
		GUI.Button(new Rect(0,0,0,0), "", "Label");
	}
	
	/// <summary>
	/// Returns at once for the current tab, so re-selecting it keeps the fade and focus state.
	/// Otherwise it restyles the four tab buttons, switches the tab, fades the new list in from 0
	/// and clears keyboard focus. Each tab keeps its own selection.
	/// </summary>
	public void SelectTab(Tabs tab)
	{
		if(currentTab == tab)
			return;
		
		switch(tab)
		{
			case Tabs.NEN:
				nenLabel = "Near Earth Network";
				snLabel = "SN";
				dsnLabel = "DSN";
				missionsLabel = "Missions";
				
				nenStyle = "BoxGoldBorder";
				snStyle = "Button";
				dsnStyle = "Button";
				missionsStyle = "Button";
				break;
				
			case Tabs.SN:
				nenLabel = "NEN";
				snLabel = "Space Network";
				dsnLabel = "DSN";
				missionsLabel = "Missions";
				
				nenStyle = "Button";
				snStyle = "BoxGoldBorder";
				dsnStyle = "Button";
				missionsStyle = "Button";
				break;
				
			case Tabs.DSN:
				nenLabel = "NEN";
				snLabel = "SN";
				dsnLabel = "Deep Space Network";
				missionsLabel = "Missions";
				
				nenStyle = "Button";
				snStyle = "Button";
				dsnStyle = "BoxGoldBorder";
				missionsStyle = "Button";
				break;
			
			case Tabs.MISSIONS:
				// Missions keeps its short caption even when active; only its style changes.
				nenLabel = "NEN";
				snLabel = "SN";
				dsnLabel = "DSN";
				missionsLabel = "Missions";
				
				nenStyle = "Button";
				snStyle = "Button";
				dsnStyle = "Button";
				missionsStyle = "BoxGoldBorder";
				break;
				
			default:
				break;
		}
		
		currentTab = tab;
		alphaV = 0;
		StartCoroutine(RebuildControlNames());
	}
	
	public void ShowWindow()
	{
		// The node arrays are refetched on each open, so the lists follow the networks' current
		// components. This must run before the window first draws, since ProcessWindow reads the
		// arrays' Length.
		nenComponents = nen.GetComponents();
		snComponents = sn.GetComponents();
		dsnComponents = dsn.GetComponents();
		
		// Only an empty selection gets a default, so the user's choice is kept across open and
		// close. An empty array leaves the selection empty.
		if(!selectedNENComponent && nenComponents != null && nenComponents.Length > 0)
		{
			selectedNENComponent = nenComponents[0];
			selectedNENComponentIndex = 0;
		}
		
		if(!selectedSNComponent && snComponents != null && snComponents.Length > 0)
		{
			selectedSNComponent = snComponents[0];
			selectedSNComponentIndex = 0;
		}
		
		if(!selectedDSNComponent && dsnComponents != null && dsnComponents.Length > 0)
		{
			selectedDSNComponent = dsnComponents[0];
			selectedDSNComponentIndex = 0;
		}
		
		if(!selectedMission && missions != null && missions.Length > 0)
		{
			selectedMission = missions[0];
			selectedMissionIndex = 0;
		}
		
		// The result of Interface.GUIToTextureRect for the window rect becomes the shield's
		// pixelInset, covering the window area.
		mouseShield.pixelInset = Interface.GUIToTextureRect(codexWindow);
		mouseShield.enabled = true;
		showWindow = true;
		StartCoroutine(RebuildControlNames());
		// HideWindow undoes this pause with UnpauseForScreen, so the two calls stay paired.
		gameLoop.PauseForScreen();
	}
	
	public void HideWindow()
	{
		// Resetting alpha to 0 makes the next ShowWindow fade the window in again; the selections
		// and the tab are kept.
		mouseShield.enabled = false;
		showWindow = false;
		alpha = 0;
		gameLoop.UnpauseForScreen();
	}
	
	public void ToggleWindow()
	{
		if(showWindow)
		{
			HideWindow();
		}
		else
		{
			ShowWindow();
		}
	}
	
	public void ResizeWindow()
	{
		// Repeats Awake's placement for the current screen width. The shield is only updated while
		// visible, because ShowWindow sets it on each open.
		x = (Screen.width - (width + 5));
		y = 40;
		
		codexWindow = new Rect(x, y, width, height);
		
		if(showWindow)
		{
			mouseShield.pixelInset = Interface.GUIToTextureRect(codexWindow);
		}
	}
	
	/// <summary>
	/// Steps through controlNames with wraparound, and ProcessWindow does the actual focus change.
	/// Backward from -1 or 0 goes to the last entry, and forward from -1 goes to 0. With the single
	/// "close" entry, both directions land on 0.
	/// </summary>
	public void CycleActiveControl(bool backward)
	{
		if(!showWindow)
			return;
		
		if(backward)
		{
			controlIndex = ((controlIndex - 1) >= 0 ? (controlIndex - 1) : controlNames.length - 1);
		}
		else
		{
			controlIndex = (++controlIndex % controlNames.length);
		}
		
		controlNeedsFocus = true;
	}
	
	public void MoveSelection(KeyCode dir)
	{
		// Left and Right move one tab and stop at the ends: from MISSIONS (3) with 4 tabs, Right
		// picks MISSIONS again and SelectTab returns early. Up and Down move the selection one row
		// within the current tab and clamp to the first and last index.
		switch(dir)
		{
			case KeyCode.LeftArrow:
				SelectTab((((int)currentTab - 1) >= 0 ? (Tabs)((int)currentTab - 1) : Tabs.NEN));
				StartCoroutine(RebuildControlNames());
				break;
			
			case KeyCode.RightArrow:
				// Counts the enum's names, 4 here.
				int totalTabs = System.Enum.GetNames(typeof(Tabs)).Length;
				SelectTab((((int)currentTab + 1) >= totalTabs ? (Tabs)(totalTabs - 1) : (Tabs)((int)currentTab + 1)));
				StartCoroutine(RebuildControlNames());
				break;
			
			case KeyCode.UpArrow:
				switch(currentTab)
				{
					case Tabs.NEN:
						selectedNENComponentIndex = ((selectedNENComponentIndex - 1) >= 0 ? (selectedNENComponentIndex -1 ) : 0);
						selectedNENComponent = nenComponents[selectedNENComponentIndex];
						// The scroll offset is one step less than the new index: index 3 gives (3
						// - 1) * 112 = 224, and index 0 gives -112.
						versoScrollPos.y = ((selectedNENComponentIndex - 1) * versoScrollAmount);
						alphaR = 0;
						if(selectedNENComponent.activated)
							selectedNENComponent.Select();
						break;
					
					case Tabs.SN:
						selectedSNComponentIndex = ((selectedSNComponentIndex - 1) >= 0 ? (selectedSNComponentIndex -1 ) : 0);
						selectedSNComponent = snComponents[selectedSNComponentIndex];
						versoScrollPos.y = ((selectedSNComponentIndex - 1) * versoScrollAmount);
						alphaR = 0;
						if(selectedSNComponent.activated)
							selectedSNComponent.Select();
						break;
					
					case Tabs.DSN:
						selectedDSNComponentIndex = ((selectedDSNComponentIndex - 1) >= 0 ? (selectedDSNComponentIndex -1 ) : 0);
						selectedDSNComponent = dsnComponents[selectedDSNComponentIndex];
						versoScrollPos.y = ((selectedDSNComponentIndex - 1) * versoScrollAmount);
						if(selectedDSNComponent.activated)
							selectedDSNComponent.Select();
						alphaR = 0;
						break;
					
					case Tabs.MISSIONS:
						selectedMissionIndex = ((selectedMissionIndex - 1) >= 0 ? (selectedMissionIndex -1 ) : 0);
						selectedMission = missions[selectedMissionIndex];
						versoScrollPos.y = ((selectedMissionIndex - 1) * versoScrollAmount);
						if(selectedMission.activated)
							selectedMission.Select();
						alphaR = 0;
						break;
						
				}
				// Clears keyboard focus after the selection moves, as a mouse click does.
				StartCoroutine(RebuildControlNames());
				break;
			
			case KeyCode.DownArrow:
				switch(currentTab)
				{
					case Tabs.NEN:
						selectedNENComponentIndex = ((selectedNENComponentIndex + 1) >= nenComponents.Length ? (nenComponents.Length - 1) : (selectedNENComponentIndex + 1));
						selectedNENComponent = nenComponents[selectedNENComponentIndex];
						versoScrollPos.y = ((selectedNENComponentIndex - 1) * versoScrollAmount);
						alphaR = 0;
						if(selectedNENComponent.activated)
							selectedNENComponent.Select();
						break;
					
					case Tabs.SN:
						selectedSNComponentIndex = ((selectedSNComponentIndex + 1) >= snComponents.Length ? (snComponents.Length - 1) : (selectedSNComponentIndex + 1));
						selectedSNComponent = snComponents[selectedSNComponentIndex];
						versoScrollPos.y = ((selectedSNComponentIndex - 1) * versoScrollAmount);
						alphaR = 0;
						if(selectedSNComponent.activated)
							selectedSNComponent.Select();
						break;
					
					case Tabs.DSN:
						selectedDSNComponentIndex = ((selectedDSNComponentIndex + 1) >= dsnComponents.Length ? (dsnComponents.Length - 1) : (selectedDSNComponentIndex + 1));
						selectedDSNComponent = dsnComponents[selectedDSNComponentIndex];
						versoScrollPos.y = ((selectedDSNComponentIndex - 1) * versoScrollAmount);
						alphaR = 0;
						if(selectedDSNComponent.activated)
							selectedDSNComponent.Select();
						break;
					
					case Tabs.MISSIONS:
						selectedMissionIndex = ((selectedMissionIndex + 1) >= missions.Length ? (missions.Length - 1) : (selectedMissionIndex + 1));
						selectedMission = missions[selectedMissionIndex];
						versoScrollPos.y = ((selectedMissionIndex - 1) * versoScrollAmount);
						if(selectedMission.activated)
							selectedMission.Select();
						alphaR = 0;
						break;
				}
				StartCoroutine(RebuildControlNames());
				break;
			
			case KeyCode.Minus:
				
				// Minus scrolls the recto up and Equals scrolls it down by 80 pixels;
				// ProcessWindow passes the value to BeginScrollView on its next pass.
				rectoScrollPos.y = rectoScrollPos.y - 80;
				break;
			
			case KeyCode.Equals:
				
				rectoScrollPos.y = rectoScrollPos.y + 80;
				break;
			
			default:
				break;
		}
	}
	
	public void ActivateControl()
	{
		// Acts on the entry chosen by CycleActiveControl. "close" is the only entry it handles,
		// and it hides the window.
		if(!showWindow)
			return;
		
		if(controlIndex == -1)
			return;

		object ctrlName = controlNames[controlIndex];
		
		// object.Equals compares string contents here, because the stored entry is a string.
		if(object.Equals(ctrlName, "close"))
			HideWindow();
	}
	
	private IEnumerator RebuildControlNames()
	{
		// The list goes back to "close" and the index is cleared at once. After the next fixed
		// update, controlNeedsFocus is set so ProcessWindow moves focus to the "deselect" button.
		controlNames = new UnityScript.Lang.Array(new string[] {"close"});
		controlIndex = -1;
		// let the game init the new list
		yield return new WaitForFixedUpdate();
		controlNeedsFocus = true;
	}
	
	/// <summary>
	/// Has an empty body, so calling it does nothing.
	/// </summary>
	public void Main() {
		
	}
}
