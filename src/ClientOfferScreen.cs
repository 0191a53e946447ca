using System.Collections;
using UnityEngine;
using UnityScript.Lang;

/* ClientOfferScrene - Uses a Unity GUIWindow to display two offers a player can accept to increase his income and connect new clients to his Near Earth Network. Uses two RenderTextures displaying a staged view of the client and also a adjustable client generator to create custom clients for the player.
 * */
public class ClientOfferScreen : MonoBehaviour, UIScreen {

    /// <summary>
    /// GUI.skin is set from this on every DrawWindow call, so the window keeps this skin even if
    /// other GUI code changes the global skin.
    /// </summary>
    public GUISkin skin; // used to skin the GUIWindow
    public GUIStyle labelStyle; // style for elements of the offer

    /* Stores contract offers with the view render image in a basic struct. */ 
    [System.Serializable]
    public class Offer {
        public bool accepted;
        public GameObject satObject;
        public Contract contract;
        public RenderTexture view;

        /// <summary>
        /// The Contract is read once here, so satObject must already have a Contract component when
        /// the offer is built.
        /// </summary>
        public static Offer Create (GameObject satObject, RenderTexture view) {
            Offer offer = new Offer();
            offer.satObject = satObject;
            offer.contract = (Contract) satObject.GetComponent(typeof(Contract));
            offer.view = view;
            
            return offer;
        }

        /// <summary>
        /// The copy placed at the origin is what gets enlisted. The original stays under its offer
        /// camera and is destroyed by the next CreateOffer, so the network only ever holds the
        /// copy.
        /// </summary>
        public virtual Contract Accept() {
            accepted = true;
            GameObject duplicateSat = (GameObject) Instantiate(satObject, Vector3.zero, Quaternion.identity);
            // Instantiate renames the copy, so the original name is put back and the client reads
            // the same as in the offer.
            duplicateSat.name = satObject.name;
            return (Contract) duplicateSat.GetComponent(typeof(Contract));
        }
    }

    // variables to custome the offer UI
    private int numberOfOffers = 2;
    private int maxOffers = 3;
    public RenderTexture[] clientViews = new RenderTexture[3];
    public GameObject[] clientCameras = new GameObject[3];
    private ClientGenerator clientGenerator;
    private NearEarthNetwork nearEarthNetwork;
    private Offer[] offers;

    // window size variables where x & y is the window position and window width and height are the overall size of the offer window when drawn
    private int x;
    private int y;
    private int offerViewWidth = 230;
    private int offerViewHeight = 220;
    /// <summary>
    /// This starts at the two-offer width: (230 + 14) * 2 + 12 = 500.
    /// </summary>
    private int width = ((230 + 14) * 2) + 12;  // width of each view plus 14 multiplied by the number of views + 12 for the padding of the window
    private int height = 520;
    private int padding = 20;
    private float alpha;
    private float fadeTime = 1;
    private float fade = 1; // provides the ability to fade in the offer text
    
    private Rect offerWindow;
    private GUITexture mouseShield;
    private GameLoop loop;
    private bool showWindow = false;

    // variables to manage the keyboard/joystick inout for the GUI offer menu
    Array controlNames;
    int controlIndex = -1;
    bool controlNeedsFocus = false;

    public void Start () {
        // determine where off to the screen it should be for the initial state - since GUIWindows cannot be hidden the x is set to the right outside the window size
        x = UnityEngine.Screen.width - width - 5;
        y = 40;
        offerWindow = new Rect(x, y, width, height);
        // find the managers in the scene
        clientGenerator = (ClientGenerator) GameObject.Find("_GameManager").GetComponent(typeof(ClientGenerator));
        nearEarthNetwork = (NearEarthNetwork) GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork));
        mouseShield = (GUITexture) GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
        loop = (GameLoop) GameObject.Find("_GameManager").GetComponent(typeof(GameLoop));
        this.offers = new Offer[maxOffers];
        this.controlNames = new Array();
        StartCoroutine(RebuildControlNames());
    }

    public void UpdateNumOffers(int count) {
        // Any count outside 1..maxOffers falls back to two offers rather than failing.
        if(count < 1 || count > maxOffers) { // security check
            count = 2;
        }
        this.numberOfOffers = count;
        this.CreateOffer(loop.GetNetworkTier());
        if(numberOfOffers == 2) {
            this.width = ((offerViewWidth + 14) * 2) + 12;
        } else if(numberOfOffers == 3) {
            // Three offers use 13 pixels per view instead of 14: (230 + 13) * 3 + 12 = 741. A
            // count of 1 keeps the previous width.
            this.width = ((offerViewWidth + 13) * 3) + 12;
        }
        // x has to be recomputed after width changes, or the wider window would run off the right
        // edge.
        x = UnityEngine.Screen.width - width - 5;
        offerWindow = new Rect(x, y, width, height);
    }

    // if turned on draw the offer screen
    public void DrawWindow() {
        if (showWindow) {
            GUI.skin = skin;
            offerWindow = GUI.Window(0, offerWindow, ProcessWindow, "Offers");
        }
    }

    // creates the contract offer window - local function
    public void ProcessWindow(int id) {
        // alpha rises by Time.deltaTime * fade each repaint, so with fade = 1 the window fades in
        // over about one second. HideWindow resets it to 0.
        if(alpha < 1 && Event.current.type == EventType.Repaint) { // repaint is fired every frame - so the fading should only occur during this event type
            alpha += Time.deltaTime * fade;
            Color c = GUI.color;
            c.a = alpha;
            GUI.color = c;
        }
        if (controlNeedsFocus) {
            // An index of -1 means nothing is selected, so focus goes to the zero-size "deselect"
            // button drawn at the end of the window.
            if (controlIndex == -1) {
                GUI.FocusControl("deselect");
                controlNeedsFocus = false;
            } else {
                string name = (string) controlNames[controlIndex];
                GUI.FocusControl(name);
                // FocusControl can ask for a name that is not drawn yet in this pass, so the
                // request is kept until the focused name actually matches.
                if (GUI.GetNameOfFocusedControl() == name) {
                    controlNeedsFocus = false;
                }
            }
        }
        
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        // loops round the number of offers and creates the window for each
        foreach(Offer offer in offers) {
            // CreateOffer fills offers from index 0 with no gaps, so the first null marks the end
            // of the live offers.
            if(offer == null) {
                break;
            }
            Contract contract = offer.contract;
            GUILayout.BeginVertical(GUILayout.Width(offerViewWidth)); // sets a fixed width for the offer - Note: this cannot be the width of the parent window but the width of the offer
            // draw the view on the offer box
            GUILayout.Box(offer.view, GUILayout.MaxWidth(offerViewWidth), GUILayout.MaxHeight(offerViewHeight));
            // write the description for the window
            GUILayout.Label(contract.description, GUILayout.MaxWidth(offerViewWidth), GUILayout.MinHeight(50));
            // mark the title
            GUILayout.Box(contract.name, "TitleBox");
            GUILayout.BeginHorizontal();
            GUILayout.Space(padding);
            GUILayout.Label("Credits per Round:");
            GUILayout.FlexibleSpace();
            GUILayout.Label(contract.creditsPerTurn.ToString());
            GUILayout.Space(padding);
            GUILayout.EndHorizontal();
            // Science reward for completing this client award
            GUILayout.BeginHorizontal();
            GUILayout.Space(padding);
            GUILayout.Label("Science per Round:");
            GUILayout.FlexibleSpace();
            GUILayout.Label(contract.sciencePerTurn.ToString());
            GUILayout.Space(padding);
            GUILayout.EndHorizontal();

            // capacity to use this client
            GUILayout.BeginHorizontal();
            GUILayout.Space(padding);
            GUILayout.Label("Capacity Requirement:");
            GUILayout.FlexibleSpace();
            // The warning colour only shows for offers not yet accepted. The line after always
            // puts back white with the current fade alpha, so the colour does not spread to later
            // labels.
            if(contract.capacityRequired > nearEarthNetwork.GetCapacityFree() && !offer.accepted) { // if there is not enough capacity for the client the text turns red - this does not prevent acceptance
                GUI.color = new Color(0.74f, 0.20f, 0.2f, alpha);
            }
            GUILayout.Label(contract.capacityRequired.ToString());
            GUI.color = new Color(1,1,1,alpha);
            GUILayout.Space(padding);
            GUILayout.EndHorizontal();

            // duration of the contract
            GUILayout.BeginHorizontal();
            GUILayout.Space(padding);
            GUILayout.Label("Contract Duration:");
            GUILayout.FlexibleSpace();
            GUILayout.Label(contract.contractDuration.ToString());
            GUILayout.Space(padding);
            GUILayout.EndHorizontal();

            // bonus credit or science per turn for a fixed number of turns
            GUILayout.BeginHorizontal();
            GUILayout.Space(padding);
            GUILayout.Label("Contract Bonus:   (" + contract.bonusCurrency.ToString() + ")"); // displays either Credits or Science - more customisable
            GUILayout.FlexibleSpace();
            GUILayout.Label(contract.bonusAmount.ToString());
            GUILayout.Space(padding);
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            // if there is an available accept button to add the client into active service
            if(!offer.accepted) { 
                // The render texture name doubles as the control name. ActivateControl matches
                // "ClientOfferView1" to "ClientOfferView3" to offers[0] to offers[2], so
                // clientViews must keep those names in that order.
                GUI.SetNextControlName(offer.view.name);
                if(GUILayout.Button("Accept")) {
                    Contract duplicateContract = offer.Accept();
                    nearEarthNetwork.Enlist(duplicateContract);
                    // This rebuild drops the accepted offer from keyboard cycling and clears the
                    // selection.
                    StartCoroutine(RebuildControlNames());
                }
            } else {
                GUILayout.Box("Accepted!"); // displays after acceptance
            }
            GUILayout.EndVertical();
            GUILayout.Space(4); //  padding 
            
        }
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUI.SetNextControlName("close");
        if(GUILayout.Button("Close", GUILayout.MinWidth(100))){ // creates a close method to allow parent script to close offer screen
            HideWindow();
        }
        GUILayout.Space(4);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

        GUI.SetNextControlName("deselect");
        // This empty, zero-size button exists only as a focus target, so keyboard focus can be
        // cleared without highlighting a real control.
        GUI.Button(new Rect(0, 0, 0, 0), string.Empty, "Label");
    }

    public void ShowWindow() {
        // The shield's inset follows the window rect. ResizeWindow updates it again while the
        // window is shown.
        mouseShield.pixelInset = Interface.GUIToTextureRect(offerWindow);
        mouseShield.enabled = true;
        showWindow = true;
        loop.PauseForScreen(); // pause the game playthrough for the player to view the contracts
        StartCoroutine(RebuildControlNames());
    }

    public void HideWindow() {
        mouseShield.enabled = false;
        showWindow = false;
        loop.UnpauseForScreen(); // resume the game
        alpha = 0; // reset the animation transparency ready for next window opening
    }

    public void ToggleWindow() {
        if (showWindow)
            HideWindow();
        else
            ShowWindow();
    }

    public void ResizeWindow() {
        x = UnityEngine.Screen.width - width - 5;
        y = 40;
        offerWindow = new Rect(x, y, width, height);
        if (showWindow)
            mouseShield.pixelInset = Interface.GUIToTextureRect(offerWindow);
    }

    // creates a new offer based on the current networkTier
    public void CreateOffer(Tier tier) {
        // remove any existing clients
        GameObject go = null;
        foreach(Offer offer in offers) {
            if(offer != null) {
                // Only the originals under the offer cameras are destroyed. Accepted copies made
                // by Offer.Accept stay alive.
                Object.Destroy(offer.satObject);
            }
        }
        offers = new Offer[maxOffers]; // a slot past a lowered number of offers is emptied too
        // clientCameras and clientViews need at least numberOfOffers entries; both are sized for
        // three.
        for(int i = 0; i < numberOfOffers; i++) {
            go = clientGenerator.Generate(tier); // creates a random client based on the current network tier
            go.transform.parent = clientCameras[i].transform; // attaches the client to the associated offer camera
            // This places the client 3 units along the camera's local z axis.
            go.transform.localPosition = new Vector3(0f, 0f, 3f); // localPositions removes any rotation otherwise the starting point is often in space
            go.transform.rotation = Quaternion.Euler(35, Random.value*360, 0); // gives random rotation so the view looks different each turn
            offers[i] = Offer.Create(go, clientViews[i]);
        }
    }

    //method to cycle active controls with any input
    public void CycleActiveControl(bool backward) {
        if (!showWindow)
            return;
        
        if (backward) {
            if (--controlIndex < 0) {
                // Going backward from -1 or 0 wraps to the last control.
                controlIndex = controlNames.length-1;
            }
        } else {
            // Going forward from -1 lands on index 0. controlNames always holds at least "close",
            // because the first rebuild runs up to its yield inside Start.
            controlIndex = ++controlIndex % controlNames.length;
        }

        controlNeedsFocus = true;
    }

    public void MoveSelection(KeyCode dir) {
        // Method left blank intentionally...
    }
    
    public void ActivateControl() {
        if (!showWindow)
            return;
        
        if (controlIndex == -1)
            return;
        
        // The keys must match the names given to controls in ProcessWindow: "close" plus the offer
        // view texture names.
        switch ((string)controlNames[controlIndex]) {
        case "close":
            HideWindow();
            break;
        case "ClientOfferView1":
            nearEarthNetwork.Enlist(offers[0].Accept());
            StartCoroutine(RebuildControlNames());
            break;
        case "ClientOfferView2":
            nearEarthNetwork.Enlist(offers[1].Accept());
            StartCoroutine(RebuildControlNames());
            break;
        case "ClientOfferView3":
            nearEarthNetwork.Enlist(offers[2].Accept());
            StartCoroutine(RebuildControlNames());
            break;
        }
    }

    IEnumerator RebuildControlNames() {
        // "close" always comes first, then each unaccepted offer in slot order. Assigning at index
        // length appends to the UnityScript Array.
        controlNames = new string[]{"close"};
        foreach (Offer offer in offers) {
            if(offer != null && !offer.accepted)
                controlNames[controlNames.length] = offer.view.name;
        }
        // Focus is only requested after the wait. With the index at -1, that request moves focus
        // to "deselect".
        controlIndex = -1;
        yield return new WaitForFixedUpdate(); //wait for offers to be deleted THIS IS NEEDED

        controlNeedsFocus = true;
    }
}
