/*
 * Runs a three-tab store window in which the player browses Near Earth, Space and Deep Space
 * network nodes, sees their details and buys them with credits. Awake caches the scene objects and
 * fixes the layout rectangles. ShowWindow loads the node lists, pauses the game and sets a default
 * selection, and DrawWindow then lets ProcessWindow draw the tabs, the node list on the left and
 * the selected node's details on the right. Clicks, arrow keys and focus cycling all change the
 * same tab, selection and fade fields. Each change restarts RebuildControlNames, whose name list
 * CycleActiveControl and ActivateControl use for keyboard focus and activation.
 */
using UnityEngine;
using UnityScript.Lang;
using Runtime = Boo.Lang.Runtime;

[System.Serializable]
public partial class StoreScreen : MonoBehaviour, UIScreen
{
    /// <summary>
    /// MoveSelection relies on the values being 0..n-1 in this order.
    /// </summary>
    [System.Serializable]
    public enum Tabs { NEN, SN, DSN }

    /// <summary>
    /// Skin applied to GUI.skin just before the window is drawn, so it supplies the named styles
    /// such as "BoxGoldBorder" and "TitleBox".
    /// </summary>
    public GUISkin skin;
    /// <summary>
    /// Fallback picture drawn wherever a node's own img1, img2 or img3 is missing.
    /// </summary>
    public Texture2D antennaImg;

    private GameLoop gameLoop;
    private Ledger ledger;
    private NearEarthNetwork nen;
    private SpaceNetwork sn;
    private DeepSpaceNetwork dsn;
    private ClientOfferScreen offerScreen;
    private UpgradeScreen upgradeScreen;
    private TransientNotification notifier;
    private GUITexture mouseShield;

    /// <summary>
    /// Cached research tier. Locking compares tiers with &lt;, so the Tier values must rise with
    /// progress. It is read in Awake and again on each ShowWindow, so a tier gained while the
    /// window is open only shows after reopening.
    /// </summary>
    private Tier networkTier;
    /// <summary>
    /// The two Space Network ground stations that other SN nodes name as a prerequisite ("WSGT" and
    /// "GRGT"). An SN node stays locked until the matching station is activated.
    /// </summary>
    private SpaceNetworkNode whiteSands, grgt;

    /// <summary>
    /// x and y are the window's top-left corner, set from the screen width in Awake and again in
    /// ResizeWindow.
    /// </summary>
    private int width, height, padding, tabHeight, x, y;
    /// <summary>
    /// verso is the left list pane under the tabs and recto is the right detail pane. Both are
    /// relative to the window, because they are used inside the GUI.Window callback.
    /// </summary>
    private Rect storeWindow, verso, recto, tabs;
    private string lockedMessage;
    private string nenLabel, snLabel, dsnLabel;
    private string nenStyle, snStyle, dsnStyle;
    /// <summary>
    /// The tab being shown. It only changes through SelectTab, which also updates the tab labels
    /// and styles below.
    /// </summary>
    private Tabs currentTab;
    /// <summary>
    /// alpha fades the whole window in, at fade units per second (1 with fadeTime 1). alphaV fades
    /// the left list and alphaR fades the right pane. Setting either one to 0 replays that pane's
    /// fade on its own.
    /// </summary>
    private float fadeTime, fade, alpha, alphaV, alphaR;
    /// <summary>
    /// True while the window is open. DrawWindow, CycleActiveControl and ActivateControl do nothing
    /// while it is false.
    /// </summary>
    private bool showWindow;

    /// <summary>
    /// Node arrays, filled again from the three network components on each ShowWindow. They are
    /// indexed by the selected-index fields below.
    /// </summary>
    private NearEarthNetworkNode[] nenComponents;
    private SpaceNetworkNode[] snComponents;
    private DeepSpaceNetworkNode[] dsnComponents;
    /// <summary>
    /// The selected node of each tab, kept separately so each tab remembers its own selection. It
    /// always matches the element at the matching selected index.
    /// </summary>
    private NearEarthNetworkNode selectedNENComponent;
    private SpaceNetworkNode selectedSNComponent;
    private DeepSpaceNetworkNode selectedDSNComponent;
    private int selectedNENComponentIndex, selectedSNComponentIndex, selectedDSNComponentIndex;
    /// <summary>
    /// Scroll offsets of the left list and of the description box in the right pane. MoveSelection
    /// also writes them directly for keyboard scrolling.
    /// </summary>
    private Vector2 versoScrollPos, rectoScrollPos;
    /// <summary>
    /// Pixel height of one list row, used by MoveSelection to scroll the list so that it follows
    /// the selection.
    /// </summary>
    private int versoScrollAmount;

    /// <summary>
    /// Names of the controls that can take keyboard focus, in focus-cycling order. They match the
    /// names given with GUI.SetNextControlName in ProcessWindow.
    /// </summary>
    private Array controlNames;
    /// <summary>
    /// Position in controlNames that has keyboard focus. -1 means none, and focus is then parked on
    /// the invisible "deselect" button.
    /// </summary>
    private int controlIndex;
    /// <summary>
    /// Set when ProcessWindow should move GUI focus to match controlIndex. It stays set until the
    /// focus change takes hold.
    /// </summary>
    private bool controlNeedsFocus;

    public StoreScreen()
    {
        // Default state: the window is 750 by 500 with 20-pixel padding and a 30-pixel tab strip.
        // The NEN tab starts selected, with its full label and gold style, matching what SelectTab
        // would set for NEN.
        lockedMessage = "This network node is currently locked. You must research improvements to your network before you can unlock it.";
        width = 750;
        height = 500;
        padding = 20;
        tabHeight = 30;
        nenLabel = "Near Earth Network";
        snLabel = "SN";
        dsnLabel = "DSN";
        nenStyle = "BoxGoldBorder";
        snStyle = "Button";
        dsnStyle = "Button";
        currentTab = StoreScreen.Tabs.NEN;
        fadeTime = 1f;
        // Fade speed in alpha per second. With fadeTime 1 the speed is 1, so a pane goes from
        // transparent to opaque in about one second of repaints.
        fade = 1f / fadeTime;
        alphaV = 1f;
        alphaR = 1f;
        // No control is focused until the player cycles focus.
        controlIndex = -1;
        versoScrollAmount = 112;
    }

    /// <summary>
    /// Looks up the manager objects by their scene names. "_GameManager", "_Networks",
    /// "_Interface", "WhiteSands", "GRGT" and "MouseShield" must all exist when Awake runs, or the
    /// GetComponent calls fail on a null object.
    /// </summary>
    public virtual void Awake()
    {
        GameObject GameManager = GameObject.Find("_GameManager");
        GameObject Networks = GameObject.Find("_Networks");
        GameObject Interface = GameObject.Find("_Interface");

        gameLoop = (GameLoop) GameManager.GetComponent(typeof(GameLoop));
        ledger = (Ledger) GameManager.GetComponent(typeof(Ledger));
        nen = (NearEarthNetwork) Networks.GetComponent(typeof(NearEarthNetwork));
        sn = (SpaceNetwork) Networks.GetComponent(typeof(SpaceNetwork));
        dsn = (DeepSpaceNetwork) Networks.GetComponent(typeof(DeepSpaceNetwork));
        offerScreen = (ClientOfferScreen) Interface.GetComponent(typeof(ClientOfferScreen));
        upgradeScreen = (UpgradeScreen) Interface.GetComponent(typeof(UpgradeScreen));
        notifier = (TransientNotification) Interface.GetComponent(typeof(TransientNotification));
        
        // First read of the tier. ShowWindow reads it again so that research done later is picked
        // up.
        networkTier = gameLoop.GetNetworkTier();
        whiteSands = (SpaceNetworkNode) GameObject.Find("WhiteSands").GetComponent(typeof(SpaceNetworkNode));
        grgt = (SpaceNetworkNode) GameObject.Find("GRGT").GetComponent(typeof(SpaceNetworkNode));

        // Anchors the window 5 pixels from the right screen edge and 40 from the top. With a
        // 1280-pixel-wide screen, x = 1280 - 755 = 525.
        x = Screen.width - (width + 5);
        y = 40;
        storeWindow = new Rect(x, y, width, height);
        // The left pane sits below the tab strip. With width 750, padding 20 and tabHeight 30 it
        // is Rect(20, 50, 335, 430).
        verso = new Rect(
            padding,
            padding + tabHeight,
            (width / 2) - 2 * padding,
            height - 2 * padding - tabHeight
        );
        // The right pane takes the other half at full height, Rect(395, 20, 335, 460), so it lines
        // up with the tab strip rather than with the list.
        recto = new Rect(
            (width / 2) + padding,
            padding,
            (width / 2) - 2 * padding,
            height - 2 * padding 
        );
        // The tab strip is the top of the left half: Rect(20, 20, 335, 30).
        tabs = new Rect(
            padding,
            padding,
            (width / 2) - 2 * padding,
            tabHeight
        );

         // The shield is placed over the window's area each time the window opens or is resized
         // while open.
         mouseShield = (GUITexture) GameObject.Find("MouseShield").GetComponent(typeof(GUITexture));
         // Starts with "close" only. RebuildControlNames replaces the list on each change of tab
         // or selection.
         controlNames = new Array(new string[] { "close" });
    }

    /// <summary>
    /// Draws the window only while it is open. Window id 1 routes drawing to ProcessWindow, and the
    /// Rect that GUI.Window returns is stored back into storeWindow.
    /// </summary>
    public virtual void DrawWindow()
    {
        if (showWindow)
        {
            GUI.skin = skin;
            storeWindow = GUI.Window(1, storeWindow, this.ProcessWindow, "Store");
        }
    }

    /// <summary>
    /// Draws one GUI pass of the window: tabs, then the left list, then the right detail pane, then
    /// the hidden "deselect" button. Focus changes and clicks are handled during the same pass.
    /// </summary>
    public virtual void ProcessWindow(int id)
    {
        // Fades are only advanced on Repaint events, so the several GUI events in one frame do not
        // raise alpha several times. While the window fades in, both panes follow its alpha.
        if (alpha < 1.0f && Event.current.type == EventType.Repaint)
        {
            alpha += Time.deltaTime * fade;
            Color fadeColor = GUI.color;
            fadeColor.a = alpha;
            GUI.color = fadeColor;
            // Keeping alphaR and alphaV equal to alpha during the window fade stops the pane fades
            // below from getting ahead of the window.
            alphaR = alpha;
            alphaV = alpha;
        }

        if (controlNeedsFocus)
        {
            // With no control chosen, focus goes to the zero-sized "deselect" button drawn at the
            // end, so no visible control looks focused.
            if (controlIndex == -1)
            {
                GUI.FocusControl("deselect");
                controlNeedsFocus = false;
            }
            else
            {
                // The list holds objects, so the entry is coerced to a string before it is used as
                // a control name.
                string name = (string) Runtime.RuntimeServices.Coerce(controlNames[controlIndex], typeof(string));
                GUI.FocusControl(name);
                // The flag is cleared only once the focus change has actually happened. If the
                // named control has not yet been drawn under that name, such as a "purchase"
                // button that appeared this frame, the attempt repeats on the next pass.
                if (GUI.GetNameOfFocusedControl() == name)
                {
                    controlNeedsFocus = false;
                }
            }
        }

        // draw tabs
        GUILayout.BeginArea(tabs);

        // The chosen tab's button uses the gold box style and its full label, and the others show
        // an abbreviation (see SelectTab). Clicking the current tab does nothing, because
        // SelectTab returns early.
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(nenLabel, nenStyle))
        {
            SelectTab(StoreScreen.Tabs.NEN);
        }
        if (GUILayout.Button(snLabel, snStyle))
        {
            SelectTab(StoreScreen.Tabs.SN);
        }
        if (GUILayout.Button(dsnLabel, dsnStyle))
        {
            SelectTab(StoreScreen.Tabs.DSN);
        }
        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        // Draw verso
        GUILayout.BeginArea(verso);

        // Fade of the list alone, restarted by SelectTab setting alphaV to 0.
        if (alphaV < 1.0f && Event.current.type == EventType.Repaint)
        {
            alphaV += Time.deltaTime * fade;
            Color versoColor = GUI.color;
            versoColor.a = alphaV;
            GUI.color = versoColor;
        }

        // Only one of the three tab blocks below runs, because currentTab has a single value.
        versoScrollPos = GUILayout.BeginScrollView(versoScrollPos);

        if (currentTab == StoreScreen.Tabs.NEN)
        {
            // Each row is a horizontal group: a 100 by 100 icon, a 5-pixel gap, and a column of
            // text. The selected row is drawn with the gold border style.
            for (int i = 0; i < nenComponents.Length; i++)
            {
                NearEarthNetworkNode node = nenComponents[i];
                if (i == selectedNENComponentIndex)
                    GUILayout.BeginHorizontal("BoxGoldBorder");
                else
                    GUILayout.BeginHorizontal("Label");

                Texture2D img = node.img1;
                // Unity's object-to-bool test treats a missing or destroyed texture as false, so
                // the antenna picture takes its place.
                Texture2D icon = !img ? antennaImg : img;

                GUILayout.Box(icon, GUILayout.Width(100), GUILayout.Height(100));
                GUILayout.Space(5);

                GUILayout.BeginVertical();
                // An NEN node is locked by its own tier. SN nodes need Tier2 and DSN nodes need
                // Tier3, regardless of the node.
                if (networkTier < node.tier)
                {
                    // A locked NEN row hides the name, location and capacity.
                    GUILayout.Box("LOCKED");
                    GUILayout.Label("LOCKED");
                    GUILayout.Label("Capacity: ---");
                }
                else
                {
                    // Purchased nodes are drawn grey; white at the list's fade is set again
                    // afterwards so the following rows are neither tinted nor opaque.
                    if (node.activated)
                        GUI.color = Color.gray;
                    // capacityNominal is joined to the label with the Boo runtime's + operator,
                    // which accepts operands other than strings.
                    GUILayout.Box(node.nodeName);
                    GUILayout.Label(node.loc);
                    GUILayout.Label(Runtime.RuntimeServices.op_Addition("Capacity: ", node.capacityNominal));
                    if (node.activated)
                        GUI.color = new Color(1, 1, 1, alphaV);
                }
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();
                
                // An invisible button over the whole row, taken from the rect of the group just
                // closed, makes the row clickable. The selected row gets no button, so clicking it
                // again changes nothing. A click selects the row, replays the right pane's fade,
                // calls Select on the node if it has been bought, and rebuilds the focusable
                // controls for the new node.
                if (selectedNENComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "Label"))
                {
                    selectedNENComponent = node;
                    selectedNENComponentIndex = i;
                    alphaR = 0;
                    if (node.activated)
                        node.Select();
                    StartCoroutine(RebuildControlNames());
                }
            }
        }

        if (currentTab == StoreScreen.Tabs.SN)
        {
            for (int i = 0; i < snComponents.Length; i++)
            {
                SpaceNetworkNode node = snComponents[i];
                if (i == selectedSNComponentIndex)
                    GUILayout.BeginHorizontal("BoxGoldBorder");
                else
                    GUILayout.BeginHorizontal("Label");

                Texture2D img = node.img1;
                Texture2D icon = !img ? antennaImg : img;

                GUILayout.Box(icon, GUILayout.Width(100), GUILayout.Height(100));
                GUILayout.Space(5);
                
                GUILayout.BeginVertical();
                // All SN nodes are locked below Tier2. Past that, a node whose prereq names a
                // station that is not yet activated shows its short name but stays locked.
                if (networkTier < Tier.Tier2)
                {
                    GUILayout.Box("LOCKED");
                    GUILayout.Label("LOCKED");
                }
                else if ((node.prereq == "WSGT" && !whiteSands.activated)
                  || (node.prereq == "GRGT" && !grgt.activated))
                {
                    GUILayout.Box(node.shortName);
                    GUILayout.Label("LOCKED");
                }
                else
                {
                    if (node.activated)
                        GUI.color = Color.gray;
                    GUILayout.Box(node.shortName);
                    GUILayout.Label(node.loc);
                    if (node.activated)
                        GUI.color = new Color(1, 1, 1, alphaV);
                }
                GUILayout.EndVertical();
                
                GUILayout.EndHorizontal();
                
                // Same row-selection logic as the NEN list, applied to the SN selection fields.
                if (selectedSNComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "Label"))
                {
                    selectedSNComponent = node;
                    selectedSNComponentIndex = i;
                    alphaR = 0;
                    if (node.activated)
                        node.Select();
                    StartCoroutine(RebuildControlNames());
                }
            }
        }

        if (currentTab == StoreScreen.Tabs.DSN)
        {
            for (int i = 0; i < dsnComponents.Length; i++)
            {
                DeepSpaceNetworkNode node = dsnComponents[i];
                if (i == selectedDSNComponentIndex)
                    GUILayout.BeginHorizontal("BoxGoldBorder");
                else
                    GUILayout.BeginHorizontal("Label");

                Texture2D img = node.img1;
                Texture2D icon = !img ? antennaImg : img;

                GUILayout.Box(icon, GUILayout.Width(100), GUILayout.Height(100));
                GUILayout.Space(5);
                
                GUILayout.BeginVertical();
                // All DSN nodes are locked below Tier3. DSN nodes have no station prerequisite.
                if (networkTier < Tier.Tier3)
                {
                    GUILayout.Box("LOCKED");
                    GUILayout.Label("LOCKED");
                }
                else
                {
                    if (node.activated)
                        GUI.color = Color.gray;
                    GUILayout.Box(node.shortName);
                    GUILayout.Label(node.loc);
                    if (node.activated)
                        GUI.color = new Color(1, 1, 1, alphaV);
                }
                GUILayout.EndVertical();
                
                GUILayout.EndHorizontal();
                
                if (selectedDSNComponentIndex != i && GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "Label"))
                {
                    selectedDSNComponent = node;
                    selectedDSNComponentIndex = i;
                    alphaR = 0;
                    if (node.activated)
                        node.Select();
                    StartCoroutine(RebuildControlNames());
                }
            }
        }

        GUILayout.EndScrollView();
        
        GUILayout.EndArea();

        // Draw recto
        GUILayout.BeginArea(recto);

        // Fade of the detail pane alone, restarted whenever the selection changes.
        if (alphaR < 1.0f && Event.current.type == EventType.Repaint)
        {
            alphaR += Time.deltaTime * fade;
            Color rectoColor = GUI.color;
            rectoColor.a = alphaR;
            GUI.color = rectoColor;
        }

        // The detail pane follows the same rules as the list row for the same node. If the node is
        // locked, it shows a message and a button to the research screen. If not, it shows the
        // name, images, facts and description, then a purchase button, a "Requires N Credits" note
        // when credits are short, or "Purchased".
        if (currentTab == StoreScreen.Tabs.NEN)
        {
            if (selectedNENComponent)
            {
                if (networkTier < selectedNENComponent.tier)
                {
                    GUILayout.Box("LOCKED", "TitleBox");
                    GUILayout.Space(10);
                    GUILayout.Label(lockedMessage);
                    GUILayout.Space(10);
                    // Naming the button lets keyboard focus and ActivateControl reach it as
                    // "research".
                    GUI.SetNextControlName("research");
                    // Opens the upgrade screen through the Interface component on this same
                    // GameObject.
                    if (GUILayout.Button("Go to the Research screen"))
                        (gameObject.GetComponent(typeof(Interface)) as Interface).Show(upgradeScreen);
                    GUILayout.FlexibleSpace();
                }
                else
                {
                    GUILayout.Box(selectedNENComponent.nodeName, "TitleBox");
                    GUILayout.Space(10);
                    Texture2D img2 = selectedNENComponent.img2;
                    Texture2D img3 = selectedNENComponent.img3;
                    // img2 and img3 fill the left and right 160-pixel image slots, each falling
                    // back to antennaImg.
                    Texture2D leftImg = !img2 ? antennaImg : img2;
                    Texture2D rightImg = !img3 ? antennaImg : img3;
                    GUILayout.BeginHorizontal();
                    GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.FlexibleSpace();
                    GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.EndHorizontal();
                    GUILayout.Space(10);
                    GUILayout.Label(Runtime.RuntimeServices.op_Addition("Location: ", selectedNENComponent.loc));
                    GUILayout.Label(Runtime.RuntimeServices.op_Addition("Capacity: ", selectedNENComponent.capacityNominal));
                    GUILayout.Space(10);
                    // The description has its own scroll view, which MoveSelection can scroll with
                    // the Minus and Equals keys.
                    rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
                    GUILayout.Label(selectedNENComponent.description);
                    GUILayout.EndScrollView();
                    GUILayout.Space(10);
                    if (!selectedNENComponent.activated)
                    {
                        // The purchase button appears only when holdings cover the cost. For
                        // example, with 400 credits a 500-credit node shows "Requires 500 Credits"
                        // and no button. Purchase relies on this check, because it does not test
                        // holdings itself.
                        if (ledger.GetHoldings(Currency.Credits) < selectedNENComponent.cost)
                        {
                            GUILayout.Box(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("Requires ", selectedNENComponent.cost), " Credits"));
                        }
                        else
                        {
                            // Named "purchase" so RebuildControlNames' entry of the same name can
                            // focus it.
                            GUI.SetNextControlName("purchase");
                            if (GUILayout.Button(Runtime.RuntimeServices.op_Addition(selectedNENComponent.cost.ToString(), " Credits")))
                                Purchase();
                        }
                    }
                    else
                    {
                        GUILayout.Box("Purchased");
                    }
                }
            }
            else
            {
                GUILayout.Label("Select a ground station at the left to learn about it.");
            }
        }

        if (currentTab == StoreScreen.Tabs.SN)
        {
            if (selectedSNComponent)
            {
                if (networkTier < Tier.Tier2)
                {
                    GUILayout.Box("LOCKED", "TitleBox");
                    GUILayout.Space(10);
                    GUILayout.Label(lockedMessage);
                    GUILayout.Space(10);
                    GUI.SetNextControlName("research");
                    if (GUILayout.Button("Go to the Research screen"))
                        (gameObject.GetComponent(typeof(Interface)) as Interface).Show(upgradeScreen);
                    GUILayout.FlexibleSpace();
                }
                else if (selectedSNComponent.prereq == "WSGT" && !whiteSands.activated)
                {
                    // The message names the station that the prerequisite points to, and no button
                    // is offered. RebuildControlNames adds no "purchase" entry in this case
                    // either.
                    GUILayout.Box("LOCKED", "TitleBox");
                    GUILayout.Space(10);
                    GUILayout.Label("This node requires White Sands Complex.");
                    GUILayout.Space(10);
                }
                else if (selectedSNComponent.prereq == "GRGT" && !grgt.activated)
                {
                    GUILayout.Box("LOCKED", "TitleBox");
                    GUILayout.Space(10);
                    GUILayout.Label("This node requires Gaum Remote Ground Terminal.");
                    GUILayout.Space(10);
                }
                else
                {
                    // The SN detail view has no capacity line, unlike NEN.
                    GUILayout.Box(selectedSNComponent.nodeName, "TitleBox");
                    GUILayout.Space(10);
                    Texture2D img2 = selectedSNComponent.img2;
                    Texture2D img3 = selectedSNComponent.img3;
                    Texture2D leftImg = !img2 ? antennaImg : img2;
                    Texture2D rightImg = !img3 ? antennaImg : img3;
                    GUILayout.BeginHorizontal();
                    GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.FlexibleSpace();
                    GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.EndHorizontal();
                    GUILayout.Space(10);
                    GUILayout.Label(Runtime.RuntimeServices.op_Addition("Location: ", selectedSNComponent.loc));
                    GUILayout.Space(10);
                    rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
                    GUILayout.Label(selectedSNComponent.description);
                    GUILayout.EndScrollView();
                    GUILayout.Space(10);
                    if (!selectedSNComponent.activated)
                    {
                        if (ledger.GetHoldings(Currency.Credits) < selectedSNComponent.cost)
                        {
                            GUILayout.Box(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("Requires ", selectedSNComponent.cost), " Credits"));
                        }
                        else
                        {
                            GUI.SetNextControlName("purchase");
                            if (GUILayout.Button(Runtime.RuntimeServices.op_Addition(selectedSNComponent.cost.ToString(), " Credits")))
                                Purchase();
                        }
                    }
                    else
                    {
                        GUILayout.Box("Purchased");
                    }
                }
            }
            else
            {
                GUILayout.Label("Select a network node at the left to learn about it.");
            }
        }

        if (currentTab == StoreScreen.Tabs.DSN)
        {
            if (selectedDSNComponent)
            {
                if (networkTier < Tier.Tier3)
                {
                    GUILayout.Box("LOCKED", "TitleBox");
                    GUILayout.Space(10);
                    GUILayout.Label(lockedMessage);
                    GUILayout.Space(10);
                    GUI.SetNextControlName("research");
                    if (GUILayout.Button("Go to the Research screen"))
                        (gameObject.GetComponent(typeof(Interface)) as Interface).Show(upgradeScreen);
                    GUILayout.FlexibleSpace();
                }
                else
                {
                    GUILayout.Box(selectedDSNComponent.nodeName, "TitleBox");
                    GUILayout.Space(10);
                    Texture2D img2 = selectedDSNComponent.img2;
                    Texture2D img3 = selectedDSNComponent.img3;
                    Texture2D leftImg = !img2 ? antennaImg : img2;
                    Texture2D rightImg = !img3 ? antennaImg : img3;
                    GUILayout.BeginHorizontal();
                    GUILayout.Box(leftImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.FlexibleSpace();
                    GUILayout.Box(rightImg, GUILayout.Width(160), GUILayout.Height(160));
                    GUILayout.EndHorizontal();
                    GUILayout.Space(10);
                    GUILayout.Label(Runtime.RuntimeServices.op_Addition("Location: ", selectedDSNComponent.loc));
                    GUILayout.Space(10);
                    rectoScrollPos = GUILayout.BeginScrollView(rectoScrollPos);
                    GUILayout.Label(selectedDSNComponent.description);
                    GUILayout.EndScrollView();
                    GUILayout.Space(10);
                    if (!selectedDSNComponent.activated)
                    {
                        if (ledger.GetHoldings(Currency.Credits) < selectedDSNComponent.cost)
                        {
                            GUILayout.Box(Runtime.RuntimeServices.op_Addition(Runtime.RuntimeServices.op_Addition("Requires ", selectedDSNComponent.cost), " Credits"));
                        }
                        else
                        {
                            GUI.SetNextControlName("purchase");
                            if (GUILayout.Button(Runtime.RuntimeServices.op_Addition(selectedDSNComponent.cost.ToString(), " Credits")))
                                Purchase();
                        }
                    }
                    else
                    {
                        GUILayout.Box("Purchased");
                    }
                }
            }
            else
            {
                GUILayout.Label("Select a ground station at the left to learn about it.");
            }
        }
        // bottom
        GUI.SetNextControlName("close");
        // The Close button is placed inside the right pane, after the current tab's content.
        if (GUILayout.Button("Close"))
            HideWindow();

        // Resets GUI.color's alpha to the window-level fade, so the pane fades do not carry into
        // the next GUI pass.
        Color restoreColor = GUI.color;
        restoreColor.a = alpha;
        GUI.color = restoreColor;
        GUILayout.EndArea();

        // A zero-sized, unlabelled button whose only use is to hold keyboard focus when
        // controlIndex is -1.
        GUI.SetNextControlName("deselect");
        GUI.Button(new Rect(0, 0, 0, 0), string.Empty, "Label");
    }

    /// <summary>
    /// Switches tabs. The new tab gets its full name and gold style and the others get
    /// abbreviations, and the list fade restarts. Choosing the tab already shown returns at once,
    /// so nothing fades or rebuilds.
    /// </summary>
    public virtual void SelectTab(StoreScreen.Tabs t)
    {
        if (currentTab == t)
        {
            return;
        }

        switch (t)
        {
            case StoreScreen.Tabs.NEN: {
                nenLabel = "Near Earth Network";
                snLabel = "SN";
                dsnLabel = "DSN";
                nenStyle = "BoxGoldBorder";
                snStyle = "Button";
                dsnStyle = "Button";
                break;
            }
            case StoreScreen.Tabs.SN: {
                nenLabel = "NEN";
                snLabel = "Space Network";
                dsnLabel = "DSN";
                nenStyle = "Button";
                snStyle = "BoxGoldBorder";
                dsnStyle = "Button";
                break;
            }
            case StoreScreen.Tabs.DSN: {
                nenLabel = "NEN";
                snLabel = "SN";
                dsnLabel = "Deep Space Network";
                nenStyle = "Button";
                snStyle = "Button";
                dsnStyle = "BoxGoldBorder";
                break;
            }
        }
        currentTab = t;
        // Only the list fades again. The right pane keeps its alpha because alphaR is not reset
        // here.
        alphaV = 0;
        // The available buttons depend on the tab's own selection, so the focus list is rebuilt.
        StartCoroutine(RebuildControlNames());
    }

    /// <summary>
    /// Buys the selected node of the current tab: it activates the node, records an outgoing credit
    /// transaction for its cost under the GameObject's name, and shows a notice using the display
    /// nodeName. Callers must have checked that the node is unlocked and affordable.
    /// </summary>
    public virtual void Purchase()
    {
        if (currentTab == StoreScreen.Tabs.NEN)
        {
            selectedNENComponent.Activate();
            ledger.NewTransaction(Currency.Credits, selectedNENComponent.name, selectedNENComponent.cost, TransactionType.Outgo);
            notifier.Notify(Runtime.RuntimeServices.op_Addition("Purchased ", selectedNENComponent.nodeName));
        }
        else if (currentTab == StoreScreen.Tabs.SN)
        {
            selectedSNComponent.Activate();
            ledger.NewTransaction(Currency.Credits, selectedSNComponent.name, selectedSNComponent.cost, TransactionType.Outgo);
            notifier.Notify(Runtime.RuntimeServices.op_Addition("Purchased ", selectedSNComponent.nodeName));
        }
        else if (currentTab == StoreScreen.Tabs.DSN)
        {
            selectedDSNComponent.Activate();
            ledger.NewTransaction(Currency.Credits, selectedDSNComponent.name, selectedDSNComponent.cost, TransactionType.Outgo);
            notifier.Notify(Runtime.RuntimeServices.op_Addition("Purchased ", selectedDSNComponent.nodeName));
        }

        // After a purchase the node is activated, so the rebuilt list no longer offers "purchase".
        StartCoroutine(RebuildControlNames());
    }

    /// <summary>
    /// Opens the window. It refreshes the tier and the three node arrays, selects the first node of
    /// any tab that has no selection yet, covers the window with the mouse shield, rebuilds the
    /// focus list and pauses the game. HideWindow reverses the shield, the flag and the pause.
    /// </summary>
    public virtual void ShowWindow()
    {
        networkTier = gameLoop.GetNetworkTier();
        nenComponents = nen.GetComponents();
        snComponents = sn.GetComponents();
        dsnComponents = dsn.GetComponents();
        // A selection made in an earlier opening is kept, because only an empty selection is
        // filled in. The first element is used, so the array must not be empty.
        if (!selectedNENComponent && nenComponents != null)
        {
            selectedNENComponent = nenComponents[0];
            selectedNENComponentIndex = 0;
        }
        if (!selectedSNComponent && snComponents != null)
        {
            selectedSNComponent = snComponents[0];
            selectedSNComponentIndex = 0;
        }
        if (!selectedDSNComponent && dsnComponents != null)
        {
            selectedDSNComponent = dsnComponents[0];
            selectedDSNComponentIndex = 0;
        }

        // The window Rect is converted with Interface.GUIToTextureRect before it is given to the
        // GUITexture's pixelInset.
        mouseShield.pixelInset = Interface.GUIToTextureRect(storeWindow);
        mouseShield.enabled = true;
        showWindow = true;
        StartCoroutine(RebuildControlNames());
        // Paired with UnpauseForScreen in HideWindow.
        gameLoop.PauseForScreen();
    }

    /// <summary>
    /// Closes the window and clears alpha, so the next ShowWindow fades in from transparent.
    /// Selections and the current tab are kept.
    /// </summary>
    public virtual void HideWindow()
    {
        mouseShield.enabled = false;
        showWindow = false;
        alpha = 0;
        gameLoop.UnpauseForScreen();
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

    /// <summary>
    /// Re-anchors the window to the right edge after a change in screen size. The shield only needs
    /// moving if it is showing, because ShowWindow places it again anyway.
    /// </summary>
    public virtual void ResizeWindow()
    {
        x = Screen.width - (width + 5);
        y = 40;
        storeWindow = new Rect(x, y, width, height);
        if (showWindow)
        {
            mouseShield.pixelInset = Interface.GUIToTextureRect(storeWindow);
        }
    }

    /// <summary>
    /// Moves keyboard focus through controlNames with wrap-around. Going forward from -1 lands on 0
    /// ("close"). Going backward from -1 or 0 lands on the last entry. For example, with ["close",
    /// "purchase"], forward from 1 gives (1 + 1) % 2 = 0.
    /// </summary>
    public virtual void CycleActiveControl(bool backward)
    {
        if (!showWindow) return;
        if (backward)
        {
            if (controlIndex - 1 >= 0)
                controlIndex = controlIndex - 1;
            else
                controlIndex = controlNames.length - 1;
        }
        else
        {
            controlIndex = (controlIndex + 1) % controlNames.length;
        }
        // The focus change itself is made on the next ProcessWindow pass.
        controlNeedsFocus = true;
    }

    /// <summary>
    /// Keyboard navigation. Left and right switch tabs and stop at the ends. Up and down move the
    /// current tab's selection within its array, scroll the list and replay the detail fade. Minus
    /// and Equals scroll the description by 80 pixels.
    /// </summary>
    public virtual void MoveSelection(KeyCode dir)
    {

        switch (dir)
        {
            case KeyCode.LeftArrow:
            {
                // At NEN, currentTab - 1 is -1, which fails the test, so NEN is passed again and
                // SelectTab returns early. The rebuild on the next line still runs, so focus
                // resets even when the tab does not change.
                SelectTab(currentTab - 1 >= 0 ? currentTab - 1 : StoreScreen.Tabs.NEN);
                StartCoroutine(RebuildControlNames());
                break;
            }
            case KeyCode.RightArrow:
            {
                // The number of enum names, 3. For example, from DSN (2), 2 + 1 >= 3 keeps DSN.
                int last = System.Enum.GetNames(typeof(StoreScreen.Tabs)).Length;

                SelectTab((int) currentTab + 1 >= last ? (StoreScreen.Tabs) (last - 1) : currentTab + 1);
                StartCoroutine(RebuildControlNames());
                break;
            }
            case KeyCode.UpArrow:
            {
                switch (currentTab)
                {
                    case Tabs.NEN:
                    {
                        // The index is held at 0 at the top, so pressing up on the first row
                        // reselects it.
                        selectedNENComponentIndex = selectedNENComponentIndex - 1 >= 0 ? selectedNENComponentIndex - 1 : 0;
                        selectedNENComponent = nenComponents[selectedNENComponentIndex];
                        // Scrolls so the row above the selection is at the top of the view. For
                        // example, index 3 gives (3 - 1) * 112 = 224 pixels.
                        versoScrollPos.y = (selectedNENComponentIndex - 1) * versoScrollAmount;
                        alphaR = 0;
                        if (selectedNENComponent.activated)
                            selectedNENComponent.Select();
                        break;
                    }
                    case Tabs.SN:
                    {
                        selectedSNComponentIndex = selectedSNComponentIndex - 1 >= 0 ? selectedSNComponentIndex - 1 : 0;
                        selectedSNComponent = snComponents[selectedSNComponentIndex];
                        versoScrollPos.y = (selectedSNComponentIndex - 1) * versoScrollAmount;
                        alphaR = 0;
                        if (selectedSNComponent.activated)
                            selectedSNComponent.Select();
                        break;
                    }
                    case Tabs.DSN:
                    {
                        selectedDSNComponentIndex = selectedDSNComponentIndex - 1 >= 0 ? selectedDSNComponentIndex - 1 : 0;
                        selectedDSNComponent = dsnComponents[selectedDSNComponentIndex];
                        versoScrollPos.y = (selectedDSNComponentIndex - 1) * versoScrollAmount;
                        if (selectedDSNComponent.activated)
                            selectedDSNComponent.Select();
                        alphaR = 0;
                        break;
                    }
                    default: break;
                }
                StartCoroutine(RebuildControlNames());
                break;
            }
            case KeyCode.DownArrow:
            {
                switch (currentTab)
                {
                    case Tabs.NEN:
                    {
                        // The index is held at Length - 1 at the bottom. With 5 nodes, pressing
                        // down at index 4 stays on 4.
                        selectedNENComponentIndex = selectedNENComponentIndex + 1 >= nenComponents.Length ? nenComponents.Length - 1 : selectedNENComponentIndex + 1;
                        selectedNENComponent = nenComponents[selectedNENComponentIndex];
                        versoScrollPos.y = (selectedNENComponentIndex - 1) * versoScrollAmount;
                        alphaR = 0;
                        if (selectedNENComponent.activated)
                            selectedNENComponent.Select();
                        break;
                    }
                    case Tabs.SN:
                    {
                        selectedSNComponentIndex = selectedSNComponentIndex + 1 >= snComponents.Length ? snComponents.Length - 1 : selectedSNComponentIndex + 1;
                        selectedSNComponent = snComponents[selectedSNComponentIndex];
                        versoScrollPos.y = (selectedSNComponentIndex - 1) * versoScrollAmount;
                        alphaR = 0;
                        if (selectedSNComponent.activated)
                            selectedSNComponent.Select();
                        break;
                    }
                    case Tabs.DSN:
                    {
                        selectedDSNComponentIndex = selectedDSNComponentIndex + 1 >= dsnComponents.Length ? dsnComponents.Length - 1 : selectedDSNComponentIndex + 1;
                        selectedDSNComponent = dsnComponents[selectedDSNComponentIndex];
                        versoScrollPos.y = (selectedDSNComponentIndex - 1) * versoScrollAmount;
                        alphaR = 0;
                        if (selectedDSNComponent.activated)
                            selectedDSNComponent.Select();
                        break;
                    }
                    default: break;
                }
                StartCoroutine(RebuildControlNames());
                break;
            }
            case KeyCode.Minus:
            {
                // Moves the description scroll view up or down by 80 pixels.
                rectoScrollPos.y = rectoScrollPos.y - 80;
                break;
            }
            case KeyCode.Equals:
            {
                rectoScrollPos.y = rectoScrollPos.y + 80;
                break;
            }
        }
    }

    /// <summary>
    /// Presses the focused control by name, doing what clicking that button in ProcessWindow would
    /// do. With nothing focused (controlIndex -1) it does nothing.
    /// </summary>
    public virtual void ActivateControl()
    {
        if (!showWindow) return;
        if (controlIndex == -1) return;

        object control = controlNames[controlIndex];
        // The Boo runtime equality operator compares the stored object with the string.
        if (Runtime.RuntimeServices.EqualityOperator(control, "close"))
        {
            HideWindow();
        }
        else if (Runtime.RuntimeServices.EqualityOperator(control, "purchase"))
        {
            Purchase();
        }
        else if (Runtime.RuntimeServices.EqualityOperator(control, "research"))
        {
            (gameObject.GetComponent(typeof(Interface)) as Interface).Show(upgradeScreen);
        }
    }

    /// <summary>
    /// Rebuilds the list of keyboard-focusable control names for the current tab and selection.
    /// "close" is always first; at most one of "research" or "purchase" follows, mirroring the
    /// buttons ProcessWindow draws. An SN node whose prerequisite station is not activated leaves
    /// only "close".
    /// </summary>
    private System.Collections.IEnumerator RebuildControlNames()
    {
        // The list is replaced rather than changed, and "close" is always the first entry.
        controlNames = new Array(new string[] { "close" });
        switch (currentTab)
        {
            case StoreScreen.Tabs.NEN:
            {
                // A node already bought gets no extra entry. Otherwise a locked node gets
                // "research" and an affordable one gets "purchase", the same order of checks that
                // ProcessWindow uses for drawing.
                if (!selectedNENComponent.activated)
                {
                    if (networkTier < selectedNENComponent.tier)
                        controlNames[controlNames.length] = "research";
                    else if (ledger.GetHoldings(Currency.Credits) >= selectedNENComponent.cost)
                        controlNames[controlNames.length] = "purchase";
                }
                break;
            }
            case StoreScreen.Tabs.SN:
            {
                if (!selectedSNComponent.activated)
                {
                    if (networkTier < Tier.Tier2)
                        controlNames[controlNames.length] = "research";
                    else if (ledger.GetHoldings(Currency.Credits) >= selectedSNComponent.cost)
                    {
                        // A break here leaves the switch without adding "purchase", so a node
                        // waiting on a station keeps only "close".
                        if (selectedSNComponent.prereq == "GRGT" && !grgt.activated)
                            break;
                        if (selectedSNComponent.prereq == "WSGT" && !whiteSands.activated)
                            break;
                        controlNames[controlNames.length] = "purchase";
                    }
                }
                break;
            }
            case StoreScreen.Tabs.DSN:
            {
                if (!selectedDSNComponent.activated)
                {
                    if (networkTier < Tier.Tier3)
                        controlNames[controlNames.length] = "research";
                    else if (ledger.GetHoldings(Currency.Credits) >= selectedDSNComponent.cost)
                        controlNames[controlNames.length] = "purchase";
                }
                break;
            }
        }
        // Focus is cleared until the wait below finishes.
        controlIndex = -1;
        // Waiting one fixed update lets ProcessWindow redraw with the new buttons before focus is
        // requested. Focus is then parked on "deselect", because controlIndex is -1.
        yield return new WaitForFixedUpdate();
        controlNeedsFocus = true;
    }
}
