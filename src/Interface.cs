/*
 * Routes mouse clicks, hotkeys and keyboard navigation to a set of UIScreen components, with only
 * one held as the active screen at a time. It also writes credits, science, round, selection and
 * network capacity into GUIText fields. Start collects the screens from this object, and the
 * button Clickables and the network from named scene objects. Each frame Update handles input
 * through one else-if chain; Toggle and Show change the active screen, and OnGUI draws it. While
 * the event screen is active and showing, IsInputBlocked drops clicks and screen changes.
 */
using System;
using System.Collections;
using UnityEngine;
using Rect          = UnityEngine.Rect;
using Vector2       = UnityEngine.Vector2;
using WaitForSeconds = UnityEngine.WaitForSeconds;
using Input         = UnityEngine.Input;
using Screen        = UnityEngine.Screen;
using Camera        = UnityEngine.Camera;
using Physics       = UnityEngine.Physics;

using KeyCode       = UnityEngine.KeyCode;

	[Serializable]
	[RequireComponent(typeof(ClientOfferScreen))]
	[RequireComponent(typeof(ContractManagementScreen))]
	[RequireComponent(typeof(LogScreen))]
	[RequireComponent(typeof(RepairScreen))]
	[RequireComponent(typeof(UpgradeScreen))]
	[RequireComponent(typeof(HelpScreen))]
	[RequireComponent(typeof(Selector))]

	/// <summary>
	/// The main interface, a GUI Design class. This class is responsible for
	/// handling events and drawing the main interface.
	/// </summary>
	public partial class Interface : MonoBehaviour {
		private GameLoop                gameLoop;
		private NearEarthNetwork        nen;

		public  GUISkin                 skin;

		private GUILayer                guiLayer;

		private ClientOfferScreen       clientOfferScreen;
		private StoreScreen             storeScreen;
		private ContractManagementScreen contractManagementScreen;
		private LogScreen               logScreen;
		private RepairScreen            repairScreen;
		private UpgradeScreen           upgradeScreen;
		private EventScreen             eventScreen;
		private HelpScreen              helpScreen;
		private Codex                   codex;

		public GUIText creditsCount;
		public GUIText scienceCount;
		public GUIText turnNumber;
		public GUIText selectionInfo;
		public GUIText capacityMeter;

		private Clickable offersClickable;
		private Clickable storeClickable;
		private Clickable contractManagementClickable;
		private Clickable logClickable;
		private Clickable upgradeClickable;

		private Selector  selector;
		/// <summary>
		/// In pixels: a left-button release closer than this to its press counts as a click and
		/// deselects, while a longer move counts as a drag and keeps the selection.
		/// </summary>
		private int       minDragDistance   = 6;

		UnityEngine.Event e;
		/// <summary>
		/// Hiding a screen does not clear this field, so it keeps pointing at the last screen shown
		/// and keyboard navigation keeps going to it.
		/// </summary>
		private UIScreen    activeScreen      = null;
		private GUIElement  interfaceClicked;
		private Vector2     mousePos;

		/// <summary>
		/// Armed on a left press over empty space while something is selected, and read and cleared
		/// on the following release.
		/// </summary>
		private bool        readyToDeselect;
		private bool        endTurnButtonActive   = true;
		private bool        needToResize;
		/// <summary>
		/// Set by Resize while in full screen, so that leaving full screen later causes one more
		/// resize.
		/// </summary>
		private bool        supposedToBeInFullScreen;

		/// <summary>
		/// Holding keyModifier while pressing keyNext or Tab passes true to CycleActiveControl;
		/// either key alone passes false.
		/// </summary>
		private KeyCode keyNext           = KeyCode.LeftControl;
		private KeyCode keyModifier       = KeyCode.LeftShift;
		private KeyCode keyActivate       = KeyCode.Space;
		
		public void Start() {
			gameLoop               = (GameLoop)GameObject.Find       ("_GameManager").GetComponent (typeof (GameLoop));

			clientOfferScreen      = (ClientOfferScreen)       gameObject.GetComponent       (typeof (ClientOfferScreen));
			storeScreen            = (StoreScreen)             gameObject.GetComponent       (typeof (StoreScreen));
			contractManagementScreen = (ContractManagementScreen)gameObject.GetComponent       (typeof (ContractManagementScreen));
			logScreen              = (LogScreen)               gameObject.GetComponent       (typeof (LogScreen));
			repairScreen           = (RepairScreen)            gameObject.GetComponent       (typeof (RepairScreen));
			upgradeScreen          = (UpgradeScreen)           gameObject.GetComponent       (typeof (UpgradeScreen));
			eventScreen            = (EventScreen)             gameObject.GetComponent       (typeof (EventScreen));
			helpScreen             = (HelpScreen)              gameObject.GetComponent       (typeof (HelpScreen));
			codex                  = (Codex)                   gameObject.GetComponent       (typeof (Codex));
			selector               = (Selector)                gameObject.GetComponent       (typeof (Selector));

			offersClickable        = (Clickable)GameObject.Find("ButtonOffers")   .GetComponent (typeof (Clickable));
			storeClickable         = (Clickable)GameObject.Find("ButtonStore")    .GetComponent (typeof (Clickable));
			contractManagementClickable = (Clickable)GameObject.Find("ButtonContracts").GetComponent (typeof (Clickable));
			logClickable           = (Clickable)GameObject.Find("ButtonLog")      .GetComponent (typeof (Clickable));
			upgradeClickable       = (Clickable)GameObject.Find("ButtonUpgrades") .GetComponent (typeof (Clickable));

			guiLayer               = (GUILayer)Camera.main.GetComponent          (typeof (GUILayer));
			nen                    = (NearEarthNetwork)GameObject.Find("_Networks").GetComponent (typeof (NearEarthNetwork));
			// Registration lets the network call OnNENCapacityUpdated, which keeps capacityMeter
			// current.
			nen.RegisterForNotifications ( this );
			activeScreen           = null;
		}
		
		public void OnGUI() {
			if (activeScreen != null)
				activeScreen.DrawWindow();
		}
		
		/// <summary>
		/// With 3 used and 5 actual, the meter reads "Capacity: ", then "3 /" and "5" on separate
		/// lines.
		/// </summary>
		public void OnNENCapacityUpdated() {
			capacityMeter.text = string.Format ("Capacity: \n{0} /\n{1}", 
				nen.GetCapacityUsed().ToString(), nen.GetCapacityActual().ToString());
		}
		
		public void Update() {
			// Resize in full screen sets both flags. The next frame sends the message and clears
			// needToResize, but supposedToBeInFullScreen stays true until full screen is left.
			// That leaving triggers one further resize.
			if (needToResize || (supposedToBeInFullScreen && !Screen.fullScreen)) {
				// SendMessage calls ResizeWindow on every component of this GameObject that
				// defines it.
				gameObject.SendMessage ("ResizeWindow", String.Empty);
				needToResize         = false;
				if (!Screen.fullScreen) supposedToBeInFullScreen = false;
			}
			
			if (Input.GetMouseButtonDown (0)) {
				mousePos             = Input.mousePosition;
				// The hit test returns the GUIElement under the cursor, or null when the press is
				// not on one.
				interfaceClicked     = guiLayer.HitTest (mousePos);
				
				if (interfaceClicked != null) {
					// The return leaves Update, so the click is dropped and no keyboard branch
					// runs this frame.
					if (IsInputBlocked()) {
						return;
					}
					
					// comparing on name because GameObject.Find doesn't work sometimes.
					string clickedName = interfaceClicked.name;
					// The Offers and Contracts buttons do nothing while actual network capacity is
					// 0 or less.
					if (clickedName == "ButtonOffers")          { if (nen.GetCapacityActual() > 0) Toggle (clientOfferScreen); }
					else if (clickedName == "ButtonStore")      Toggle (storeScreen);
					else if (clickedName == "ButtonLog")        Toggle (logScreen);
					else if (clickedName == "ButtonContracts")  { if (nen.GetCapacityActual() > 0) Toggle (contractManagementScreen); }
					else if (clickedName == "ButtonUpgrades")   Toggle (upgradeScreen);
					else if (clickedName == "ButtonRepairs")    Toggle (repairScreen);
				} else if (selector.selected != null && !Physics.Raycast (Camera.main.ScreenPointToRay (mousePos))) {
					// The press must hit neither a GUI element nor any collider along the camera
					// ray for deselection to be armed.
					readyToDeselect   = true; // So you don't deselect right after selecting.
				}
			} else if (Input.GetMouseButtonUp(0)) {
				if (selector.selected != null && readyToDeselect) { // If you tried dragging to move a character...
					// The Vector2 positions convert to Vector3 here. A press at (100,100) and
					// release at (103,104) are 5 pixels apart, which is below 6, so the selection
					// is cleared. A release at (106,108) is 10 pixels away and counts as a drag.
					if (Vector3.Distance (mousePos, Input.mousePosition) < minDragDistance)
						selector.Deselect();
					// Cleared whether or not deselection happened, so a later release cannot reuse
					// an old press.
					readyToDeselect  = false;
				}
			} else if(Input.GetMouseButtonDown(1)) {
				// A right click deselects without the input-blocked check.
				selector.Deselect();
			} else if (Input.GetButtonDown ("RepairScreen")) {
				// These names are virtual buttons from the input settings. The repair hotkey,
				// unlike the hotkeys below it, plays no button animation.
				Toggle (repairScreen);
			} else if (Input.GetButtonDown ("UpgradeScreen")) {
				// Hotkeys also play the matching button's click animation. Offers and contract
				// screens open only with capacity, as for mouse clicks.
				upgradeClickable.StartCoroutine (upgradeClickable.Click());
				Toggle (upgradeScreen );
			} else if (Input.GetButtonDown ("OffersScreen")) {
				offersClickable.StartCoroutine (offersClickable.Click());
				if (nen.GetCapacityActual() > 0) Toggle (clientOfferScreen);
			} else if (Input.GetButtonDown ("StoreScreen")) {
				storeClickable.StartCoroutine (storeClickable.Click());
				Toggle (storeScreen);
			} else if (Input.GetButtonDown ("LogScreen")) {
				logClickable.StartCoroutine (logClickable.Click());
				Toggle (logScreen);
			} else if (Input.GetButtonDown ("ManagementScreen")) {
				contractManagementClickable.StartCoroutine (contractManagementClickable.Click());
				if (nen.GetCapacityActual() > 0) Toggle (contractManagementScreen);
			} else if (Input.GetButtonDown ("Help")) {
				Toggle (helpScreen);
			} else if (Input.GetButtonDown ("Codex")) {
				Toggle (codex);
			} else if (Input.GetKey (keyModifier) && Input.GetKeyDown (keyNext)) {
				if (activeScreen != null)
					activeScreen.CycleActiveControl (true);
			} else if (Input.GetKey (keyModifier) && Input.GetKeyDown (KeyCode.Tab)) {
				if (activeScreen != null)
					activeScreen.CycleActiveControl (true);
			} else if (Input.GetKeyDown (keyNext) || Input.GetKeyDown (KeyCode.Tab)) {
				if (activeScreen != null)
					activeScreen.CycleActiveControl (false);
			} else if (Input.GetKeyDown (KeyCode.UpArrow)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.UpArrow);
			} else if (Input.GetKeyDown (KeyCode.DownArrow)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.DownArrow);
			} else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.LeftArrow);
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.RightArrow);
			} else if (Input.GetKeyDown (KeyCode.Minus)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.Minus);
			} else if (Input.GetKeyDown (KeyCode.Equals)) {
				if (activeScreen != null)
					activeScreen.MoveSelection (KeyCode.Equals);
			} else if (Input.GetKeyDown (keyActivate)) {
				if (activeScreen != null)
					activeScreen.ActivateControl ();
			}
		}
		
		/// <remarks >
		/// If the active screen is what needs to be toggled,
		/// Show blank screen. Otherwise, switch to passed-in screen.
		/// </remarks>
		/// <param name="screen">
		/// A <see cref="UIScreen"/>
		/// </param>
		public void Toggle(UIScreen screen) {
			if (IsInputBlocked()) {
				return;
			}
			
			// Toggling the current screen calls ToggleWindow and keeps it active; any other screen
			// goes through Show, which hides the old one.
			if (screen == activeScreen) {
				screen.ToggleWindow();
			} else {
				Show (screen);
			}
		}

		/// <remarks >
		/// (Makes the passed-in screen visible)
		/// </remarks>
		/// <param name="screen">
		/// A <see cref="UIScreen"/>
		/// </param>
		public void Show(UIScreen screen){
			// Checked again here because Show is public and can be called without going through
			// Toggle.
			if (IsInputBlocked()) {
				return;
			}
			
			// The previous screen is hidden only when it differs, so showing the active screen
			// again just calls ShowWindow on it.
			if (activeScreen != null && activeScreen != screen) activeScreen.HideWindow();
			activeScreen = screen;
			activeScreen.ShowWindow();
		}
		
		public void CloseActiveWindow() {
			// activeScreen stays set, so the next Toggle of this screen calls ToggleWindow rather
			// than Show.
			if (activeScreen != null)
				activeScreen.HideWindow();
		}
		
		public bool IsInputBlocked() {
			// True only while the event screen is both active and showing. After it hides, input
			// flows again even though it is still the active screen.
			return activeScreen == eventScreen && eventScreen.IsShowing();
		}
		
		public void UpdateHoldings (Currency currency, int count, int expected) {
			// Negative values already print their own minus sign. A count of 120 with expected -15
			// gives "Credits: 120 (-15)", and an expected 0 shows as "+0". A currency other than
			// Science or Credits changes no text.
			string sign = (expected >= 0 ? "+" : string.Empty);
			switch (currency) {
				case Currency.Science:
					scienceCount.text = string.Format("Science: {0} ({1}{2})", count, sign, expected);
					break;
				case Currency.Credits:
					creditsCount.text = string.Format("Credits: {0} ({1}{2})", count, sign, expected);
					break;
			}
		}
		
		public void UpdateTurn (int turn) {
			turnNumber.text = "Round: " + turn;
		}
		
		public void UpdateSelectionDisplayText (string s) {
			selectionInfo.text = s;
		}
		
		/// <summary>
		/// Deactivates the end turn button for a given number of seconds.
		/// </summary>
		/// <returns>
		/// A <see cref="IEnumerator"/>
		/// </returns>
		/// <param name='dur'>
		/// Duration, in seconds.
		/// </param>
		public IEnumerator DeactivateETButtonForSeconds (int dur) {
			// Runs only when started as a coroutine. If two calls overlap, the first to finish
			// sets the flag back to true early.
			endTurnButtonActive = false;
			yield return new WaitForSeconds(dur);
			endTurnButtonActive = true;
		}
		
		public static Rect GUIToTextureRect (Rect r) {
			// Flips y between top-left and bottom-left origins. With a screen height of 600, a
			// rect at y 50 with height 100 becomes y 450.
			return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
		}

		public void Resize() {
			// The resize is left to the next Update, which sends ResizeWindow.
			needToResize             = true;
			if (Screen.fullScreen) supposedToBeInFullScreen = true;
		}
	}
