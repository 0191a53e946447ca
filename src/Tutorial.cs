/*
 * Runs an in-game tutorial as a first-in, first-out queue of prompt Hashtables shown one at a time
 * in a draggable window. Begin or ShowTopic clears the queue, QueueTopic appends prompts through
 * AddPrompt, and Next shifts the front prompt into the current message, label, condition and
 * callback fields. ShowWindow and HideWindow switch drawing, the mouse shield and the game loop's
 * tutorial pause together. Advance, reached from the window button or the next key, checks the
 * prompt's condition and runs its end callback before moving on. After the closing prompt of
 * Begin, Update watches the ledger and the near-Earth network and queues further topics once
 * thresholds are crossed.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent(typeof (Interface))]
public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Window geometry in GUI pixels; Awake builds the initial window rectangle from it, at x 5, y
    /// 180, 256 wide and 280 tall.
    /// </summary>
    readonly int WIDTH  = 256;
    readonly int HEIGHT = 280;
    readonly int POSX   = 5;
    readonly int POSY   = 180;
    readonly int PAD    = 6;
    public GUISkin skin;
    private GUIStyle style;
    
    // Tutorial popup fading.
    private float alpha;
    private float fadeTime = 1.0f;
    /// <summary>
    /// Fade rate per second: each repaint adds Time.deltaTime times this to alpha, so at 1.0 the
    /// text fades in over roughly one second.
    /// </summary>
    private float fade = 1.0f/1.0f;
    
    // Prompt variables.
    private UnityScript.Lang.Array promptQueue = new UnityScript.Lang.Array();
    /// <summary>
    /// Current prompt's button text, taken from the prompt or set by Next to "Next" or "Close".
    /// </summary>
    private String buttonLabel;
    /// <summary>
    /// Gate checked by Advance; when it returns false the current prompt stays on screen and its
    /// end callback does not run.
    /// </summary>
    private Func<bool> condition;
    /// <summary>
    /// Run by Next as soon as the prompt becomes current, before it is drawn.
    /// </summary>
    private Action startFunction;
    /// <summary>
    /// Run by Advance when leaving the prompt, only if done is false and the condition passed.
    /// </summary>
    private Action endFunction;
    
    // Default prompt variables.
    private string message;
    
    // Prompt flags.
    private bool pollForCredits = false;
    /// <summary>
    /// Set only by the end callback of Begin's closing prompt; each is cleared when its threshold
    /// fires, and all are cleared when Next runs with done set.
    /// </summary>
    private bool pollForDisaster = false;
    private bool pollForScience = false;
    
    // Component references.
    private Interface gui;
    /// <summary>
    /// Looked up on this same GameObject; the Offers condition uses it to report why the tutorial
    /// cannot continue.
    /// </summary>
    private TransientNotification notifier;
    /// <summary>
    /// Ledger and GameLoop are both found on the object named "_GameManager", the network on
    /// "_Networks".
    /// </summary>
    private Ledger ledger;
    private NearEarthNetwork nen;
    private GameLoop gameLoop;
    
    /// <summary>
    /// When true, Advance skips the condition and end callback and Next hides the window and stops
    /// all polling; the hide key and the checkbox toggle it, while Begin and ShowTopic reset it.
    /// </summary>
    private bool done = false;
    /// <summary>
    /// Gates drawing in OnGUI, key handling in Update, and whether polled topics open immediately.
    /// </summary>
    private bool showWindow = false;
    
    // Mouse shield.
    private GUITexture mouseShield;
    
    /// <summary>
    /// Replaced by GUI.Window's return each OnGUI so a dragged window keeps its position; the mouse
    /// shield copies it only when ShowWindow runs.
    /// </summary>
    private Rect tutorialWindow;
    private Vector2 scrollPos;
    
    /// <summary>
    /// Key names given to Input.GetKeyDown; the hide key toggles done, the next key advances.
    /// </summary>
    private string nextKey = "return";
    private string hideKey = "end";
    
    /// <summary>
    /// Gets the skin and component references once; every object named here must exist at load,
    /// otherwise the chained GetComponent calls throw.
    /// </summary>
    public void Awake()
    {
        // Keeps a skin assigned in the inspector and only loads one from Resources when none is
        // set.
        this.skin = this.skin ? this.skin : (Resources.Load("Skins/NetworkKingNew") as GUISkin);
        // The "TutorialLayout" style is used for the message box in ProcessWindow.
        this.style = this.skin.GetStyle("TutorialLayout");
        
        // Find auxiliary components.
        this.gui = this.gameObject.GetComponent(typeof(Interface)) as Interface;
        this.notifier = this.gameObject.GetComponent(typeof(TransientNotification)) as TransientNotification;
        // GameObject.Find matches by name, so renaming these scene objects breaks the lookup.
        this.ledger = GameObject.Find("_GameManager").GetComponent(typeof(Ledger)) as Ledger;
        this.nen = GameObject.Find("_Networks").GetComponent(typeof(NearEarthNetwork)) as NearEarthNetwork;
        this.gameLoop = GameObject.Find("_GameManager").GetComponent(typeof(GameLoop)) as GameLoop;
        
        // Starting window rectangle; later drags are stored back into this field by OnGUI.
        this.tutorialWindow = new Rect(this.POSX, this.POSY, this.WIDTH, this.HEIGHT);
        
        // Mouse shield over clickables.
        this.mouseShield = GameObject.Find("MouseShieldTutorial").GetComponent(typeof(GUITexture)) as GUITexture;
    }
    
    /// <summary>
    /// Each frame checks the three polled thresholds in turn, then handles the tutorial keys while
    /// the window is open.
    /// </summary>
    public void Update()
    {
        // Poll for disasters.
        if (this.pollForDisaster && this.nen.GetDisasters().Length > 0)
        {
            // Clearing the flag first means the disaster topic is queued only once, not on every
            // frame the disaster persists.
            this.pollForDisaster = false;
            // Appended to the end of the queue, so an open tutorial shows these prompts after its
            // own.
            this.QueueTopic(Topics.Disaster);
            
            // If we're not already reading something, show it immediately.
            if (!this.showWindow)
            {
                // Only when nothing is showing: Next loads the newly queued prompt and ShowWindow
                // opens and pauses; an open window reaches it later through normal advancing.
                this.Next();
                this.ShowWindow();
            }
        }
        
        // Poll for enough credits to buy second station.
        if (this.pollForCredits && this.ledger.GetHoldings(Currency.Credits) > 100)
        {
            // One-shot: cleared before the store prompts are queued.
            this.pollForCredits = false;
            
            // Prompt user to open store.
            this.AddPrompt(new Hashtable{
                {"text", "You've made enough Credits for your second ground station! You'll find additional infrastructure is available to you in the store.\n\nOpen the Store screen to continue."}, 
                {"buttonLabel",  "Open the Store screen"}, 
                {"endFunction",  (Action)( () => {
                        (GameObject.Find("ButtonStore").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonStore").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                        // Highlights the store button through its Highlight(3) coroutine, then
                        // opens the store screen through Interface when the player leaves this
                        // prompt.
                        this.gui.Show(this.gameObject.GetComponent(typeof(StoreScreen)) as UIScreen); return;
                    }) } });
            
            // Add remainder of topic.
            this.QueueTopic(Topics.Store);
            
            // If we're not already reading something, show it immediately.
            if (!this.showWindow)
            {
                // Same immediate-show rule as the disaster poll.
                this.Next();
                this.ShowWindow();
            }
        }
        
        // Poll for enough science to research.
        if (this.pollForScience && this.ledger.GetHoldings(Currency.Science) > 60)
        {
            // One-shot, for Science strictly above 60.
            this.pollForScience = false;
            this.QueueTopic(Topics.Research);
            
            // If we're not already reading something, show it immediately.
            if (!this.showWindow)
            {
                // Same immediate-show rule as the other polls.
                this.Next();
                this.ShowWindow();
            }
        }
        
        // Keys are ignored while the window is closed, so neither key can reopen it.
        if (this.showWindow)
        {
            if (Input.GetKeyDown(this.hideKey))
            {
                // Toggles done rather than closing directly; the window closes on the next
                // Advance, and toggling again restores normal advancing.
                this.done = !this.done;
            }
            else if (Input.GetKeyDown(this.nextKey))
            {
                // Same path as clicking the window button, so conditions and end callbacks still
                // apply.
                this.Advance();
            }
        }
    }
    
    /// <summary>
    /// Window callback passed to GUI.Window; it fades the text in, draws the scrolling message, the
    /// hide checkbox and a single action button.
    /// </summary>
    public void ProcessWindow(int id)
    {
        // Text fading.
        if (this.alpha < 1.0f && Event.current.type == EventType.Repaint)
        {
            // Raised only on Repaint events so it grows once per drawn frame rather than once per
            // layout or input event; at 60 fps each step is about 0.017, reaching 1 after about 60
            // repaints.
            this.alpha += Time.deltaTime * this.fade;
            Color renderColor = GUI.color;
            
            // Set alpha component of render color.
            renderColor.a = this.alpha;
            // Changing GUI.color here tints everything drawn after it in this window, message and
            // controls alike.
            GUI.color = renderColor;
        }
        
        // The vertical group lets the flexible space push the button row to the bottom of the
        // window.
        GUILayout.BeginVertical();
        
        // Message.
        this.scrollPos = GUILayout.BeginScrollView(this.scrollPos);
        // A scroll view around the box lets long prompt texts fit in the fixed 280-pixel window.
        GUILayout.Box(this.message, this.style);
        GUILayout.EndScrollView();
        
        // Suppress future tutorials.
        this.done = GUILayout.Toggle(this.done, " Hide future tutorials");
        
        // Buttons.
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // With done checked the button reads "Close Tutorial", and Advance then skips the
        // condition and end callback and hides the window.
        if (GUILayout.Button(this.done ? "Close Tutorial" : this.buttonLabel))
        {
            // Called during GUI event processing, so a start callback of the next prompt also runs
            // from inside this window callback.
            this.Advance();
        }
        GUILayout.EndHorizontal();
        
        GUILayout.EndVertical();
    }
    
    /// <summary>
    /// Draws the tutorial window while it is shown, after switching to the tutorial skin.
    /// </summary>
    public void OnGUI()
    {
        if (this.showWindow)
        {
            GUI.skin = this.skin;
            // Window id 10; feeding the returned rectangle back keeps the player's drag position
            // between frames.
            this.tutorialWindow = GUI.Window(10, this.tutorialWindow, this.ProcessWindow, "Tutorial");
        }
    }
    
    //
    // Default Tutorial start function.
    //
    public void Begin()
    {
        // Begin restarts from scratch: hide flag off and pending prompts thrown away.
        this.done = false;
        // Clearing first means prompts still queued from an earlier tutorial never appear.
        this.promptQueue.Clear();
        
        // Introduction.
        this.QueueTopic(Topics.Intro);
        // Topic order here is the order the player reads them: intro, start, offers, capacity,
        // management, income.
        this.QueueTopic(Topics.Start);
        this.QueueTopic(Topics.Offers);
        this.QueueTopic(Topics.Capacity);
        this.QueueTopic(Topics.Management);
        this.QueueTopic(Topics.Income);
        
        // Closing.
        this.AddPrompt(new Hashtable{
            {"text",  "That's pretty much it! You'll want to keep an eye on the available client offers so you can use as much of your network's capacity as possible. If you can afford to, you'll also want to purchase new ground stations and network upgrades.\n\nWe'll continue to monitor your progress and make suggestions."}, 
            {"startFunction",  (Action)( () => this.gui.CloseActiveWindow()) }, 
            {"endFunction",  (Action)( () => {
                    // Polling starts only once the player leaves this closing prompt, so
                    // thresholds crossed earlier fire on the next Update.
                    this.pollForCredits = true;
                    this.pollForDisaster = true;
                    this.pollForScience = true; return;
                }) } });
        
        // Show first prompt.
        this.Next();
        // Next loads the first queued prompt before ShowWindow pauses the game.
        this.ShowWindow();
    }
    
    /// <summary>
    /// Appends the prompts for one topic without clearing or displaying anything; each prompt is a
    /// Hashtable with "text" and optional "buttonLabel", "startFunction", "condition" and
    /// "endFunction" keys, read later by Next.
    /// </summary>
    public void QueueTopic(Topics topic)
    {
        switch (topic)
        {
            //
            // Introduction.
            //
            case Topics.Intro: {
                // The full-screen hint is added only when the game is running in a window.
                string message = "Welcome! This tutorial will cover everything you need to know in order to manage your communications network.\n\nTo look at the controls, you can open the Help Menu by pressing the \"?\" key on your keyboard.";
                if (!Screen.fullScreen)
                {
                    message += "\n\nTo put the game into full screen mode, click the \"Full Screen\" button in the Help Menu.";
                }
                
                this.AddPrompt(new Hashtable{
                    {"text",  message}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "As a network manager your ultimate goal is to unlock the Integrated Network. But it won't be easy!\n\nAlong the way you will:\n - Build up three major networks\n - Earn Credits and Science by supporting client satellites\n - Research technological upgrades\n - Unlock special NASA satellites\n - Deal with various disasters"}
                });
                
                break; }
                
            //
            // Network setup.
            //
            case Topics.Start: {
                // The start callback selects the Headquarters object as this prompt appears, so
                // the text and the selection match.
                this.AddPrompt(new Hashtable{
                    {"text",  "At the start of the game your network consists of a Headquarters and a single Near Earth Network ground station.\n\nYour headquarters is your base of operations."}, 
                    {"startFunction",  (Action)( () => (GameObject.Find("Headquarters").GetComponent(typeof(HQ)) as Selectable).Select()) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "Your first ground station is just the beginning of a vast network of infrastructure that will allow you to provide communications and navigation support to missions throughout the solar system.\n\nHowever, before you can touch the stars, you’ll have to build up your network here on Earth."}, 
                    {"startFunction",  (Action)( () => (GameObject.Find("MILA").GetComponent(typeof(NearEarthNetworkNode)) as Selectable).Select()) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "In the game, time passes automatically. Every eight-second round, you will either make or lose resources depending on how well you manage your network. Rounds will not pass when any screens or tutorials are open."}
                });
                
                break; }
                
            // Queued by the credits poll after its own store-opening prompt.
            case Topics.Store: {
                this.AddPrompt(new Hashtable{
                    {"text",  "In the store, you can purchase new infrastructure for your network. The store is broken into three sections, one for each of your networks. As you progress through the game you will unlock more Near Earth Network nodes and the nodes on the Space Network and Deep Space Network tabs."}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "New infrastructure will increase your capacity, but adds to the upkeep cost of your network to maintain. The more ground stations you build, the more attractive your network becomes to high-paying clients.\n\nTake a look at the available options and pick one that you like."}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "The Near Earth Network is unlocked to start the game and is the first network you will build. Near Earth Network infrastructure contributes to your available capacity and is a requirement for progressing through the upgrade tree.\n\nSatellites using the Near Earth Network communicate directly with ground stations when they are visible."}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "The Space Network is the second network you will unlock. Space Network infrastructure does not contribute to your available capacity, but it is required to support special NASA missions and to advance through the upgrade tree.\n\nSatellites supported by the Space Network connect to a Tracking and Data Relay Satellite, which in turn connects to a ground terminal."}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "The Deep Space Network is the third network you will unlock. Deep Space Network infrastructure does not contribute to your available capacity, but it is required to support special NASA missions and to advance through the upgrade tree.\n\nSatellites supported by the Deep Space Network communicate directly with ground stations when they are visible."}
                });
                
                break; }
            
            //
            // Disaster.
            //
            case Topics.Disaster: {
                // Leaving this prompt highlights the repair button and opens the repair screen.
                this.AddPrompt(new Hashtable{
                    {"text",  "Disaster has reared its ugly head! One of your ground stations has been affected by a disaster and is now functioning at reduced capacity. You can open the Repair screen by clicking on the hammer icon in the lower left of the screen.\n\nOpen the Repair screen to continue."}, 
                    {"buttonLabel",  "Open the Repair screen"}, 
                    {"endFunction",  (Action)( () => {
                            (GameObject.Find("ButtonRepairs").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonRepairs").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                            this.gui.Show(this.gameObject.GetComponent(typeof(RepairScreen)) as UIScreen); return;
                        }) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "Select the affected station from the list. You have two options to get out of this sticky situation. You can pay to have the disaster repaired, or try to fix it yourself based on your scientific knowledge of your network. However, should you fail in your attempt to fix the issue yourself, the cost of repair will increase. After five unsuccessful attempts you will be unable to try to fix the station yourself."}
                });
                
                break; }
                
            //
            // Research.
            //
            case Topics.Research: {
                // Leaving this prompt highlights the upgrade button and opens the research screen.
                this.AddPrompt(new Hashtable{
                    {"text",  "As you gain Credits and Science you can invest them back into your network by researching upgrades. Upgrades improve your network in many different ways.\n\nOpen the Research screen to continue."}, 
                    {"buttonLabel",  "Open the Research screen"}, 
                    {"endFunction",  (Action)( () => {
                            (GameObject.Find("ButtonUpgrades").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonUpgrades").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                            this.gui.Show(this.gameObject.GetComponent(typeof(UpgradeScreen)) as UIScreen); return;
                        }) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "The Research screen provides you with a graphical representation of the projects your researchers will be working on at HQ. Each upgrade has a cost of Credits and Science and confers a bonus once unlocked. Some upgrades depend on others so you'll have to research those first. Click on the upgrades to learn about what they do."}
                });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "Upgrades are the key to advancing your network. As you progress through the upgrade tree you'll unlock additional networks, ground stations, and even special NASA satellites. If you can make it all the way to the Integrated Network upgrade you win!"}, 
                    {"startFunction",  (Action)( () => (this.gameObject.GetComponent(typeof(UpgradeScreen)) as UpgradeScreen).SelectUpgrade("in")) } });
                
                break; }
            
            //
            // Client management.
            //
            case Topics.Management: {
                this.AddPrompt(new Hashtable{
                    {"text",  "You can review the list of active clients at any time by opening the Management screen. If you end up taking on more satellites than your network can handle, you'll find it very handy.\n\nOpen the Management screen to continue."}, 
                    {"buttonLabel",  "Open the Management screen"}, 
                    {"endFunction",  (Action)( () => {
                            (GameObject.Find("ButtonContracts").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonContracts").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                            this.gui.Show(this.gameObject.GetComponent(typeof(ContractManagementScreen)) as UIScreen); return;
                        }) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "The Management screen lets you see all of the satellites currently flying on your network, and their respective statistics. By selecting a satellite from the list, you gain the option to decommission it, should you wish to no longer support it. Decommissioning a satellite will free up any capacity that the satellite was using."}
                });
                
                break; }
                
            //
            // Offers.
            //
            case Topics.Offers: {
                this.AddPrompt(new Hashtable{
                    {"text",  "You will need Credits to build your network. Right now you are losing Credits to upkeep! Maintaining network infrastructure is expensive, but you can offset the cost by offering your network's services to support satellites. You receive new offers each round.\n\nOpen the Offers screen to continue."}, 
                    {"buttonLabel",  "Open the Offers screen"}, 
                    {"endFunction",  (Action)( () => {
                            (GameObject.Find("ButtonOffers").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonOffers").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                            this.gui.Show(this.gameObject.GetComponent(typeof(ClientOfferScreen)) as UIScreen); return;
                        }) } });
                
                this.AddPrompt(new Hashtable{
                    {"text",  "On the Offers screen, you can review offers from satellites interested in using your network to support their missions. You receive a certain amount of Credits and Science each round for flying a satellite, in addition to a bonus if you fly the satellite for the duration of its contract. In exchange, each satellite you accept uses some of your network's capacity while it's active. Go ahead and accept some clients."}, 
                    {"condition",  (Func<bool>)( () => {
                            // Requires at least two contracts: with one, the player is notified
                            // and Advance returns early, leaving this prompt open.
                            if (this.nen.GetContracts().Length < 2) {
                                // The notification carries a screen name and a button name
                                // alongside the message.
                                this.notifier.Notify("Please accept more clients before continuing the tutorial.", "ClientOfferScreen", "ButtonOffers");
                                return false;
                            }
                            
                            // Two or more contracts let Advance run the end callback, which closes
                            // the offers window.
                            return true; }) }, 
                    {"endFunction",  (Action)( () => this.gui.CloseActiveWindow()) } });
                
                break; }
                
            //
            // Capacity.
            //
            case Topics.Capacity: {
                this.AddPrompt(new Hashtable{
                    {"text",  "The capacity gauge will rise and fall as your network grows and you take on clients. Try to use as much of your network's capacity as you can each round. But be careful! For each round your network is over capacity you will not receive any income from your satellites, including contract completion payouts."}
                });
                
                break; }
                
            //
            // Income.
            //
            case Topics.Income: {
                this.AddPrompt(new Hashtable{
                    {"text",  "Each satellite flying on your network brings in income. The numbers that appear in parentheses after your Credits and Science scores show you how much you'll make each round. Assuming that you haven't already decommissioned your clients, these numbers should be positive. As you progress, you can spend Science and Credits to build up and improve your network."}
                });
                
                break; }
                
            //
            // Logs.
            //
            case Topics.Log: {
                this.AddPrompt(new Hashtable{
                    {"text",  "Now let's take a look at your records. You can refer to the Log at any time to see a detailed breakdown of your income and expenses for each round. You can use the Previous and Next buttons to move between pages."}, 
                    {"startFunction",  (Action)( () => {
                            (GameObject.Find("ButtonLog").GetComponent(typeof(Clickable)) as Clickable).StartCoroutine((GameObject.Find("ButtonLog").GetComponent(typeof(Clickable)) as Clickable).Highlight(3));
                            this.gui.Show(this.gameObject.GetComponent(typeof(LogScreen)) as UIScreen); return;
                        }) } });
                
                break; }
            
            //
            // Individual topics.
            //
            case Topics.NenNetworks:
                // The single-network topics reuse the matching store prompt text as one prompt
                // each.
                this.AddPrompt(new Hashtable{
                    {"text",  "The Near Earth Network is unlocked to start the game and is the first network you will build. Near Earth Network infrastructure contributes to your available capacity and is a requirement for progressing through the upgrade tree.\n\nSatellites using the Near Earth Network communicate directly with ground stations when they are visible."}
                });
                
                break;
                
            case Topics.SnNetworks:
                this.AddPrompt(new Hashtable{
                    {"text",  "The Space Network is the second network you will unlock. Space Network infrastructure does not contribute to your available capacity, but it is required to support special NASA missions and to advance through the upgrade tree.\n\nSatellites supported by the Space Network connect to a Tracking and Data Relay Satellite, which in turn connects to a ground terminal."}
                });
                
                break;
                
            case Topics.DsnNetworks:
                this.AddPrompt(new Hashtable{
                    {"text",  "The Deep Space Network is the third network you will unlock. Deep Space Network infrastructure does not contribute to your available capacity, but it is required to support special NASA missions and to advance through the upgrade tree.\n\nSatellites supported by the Deep Space Network communicate directly with ground stations when they are visible."}
                });
                
                break;
                
            case Topics.Missions:
                this.AddPrompt(new Hashtable{
                    {"text",  "When you unlock NASA missions on the Research screen you'll see them appear in the game. If you click on them you can see the communication path that they use. Pressing the V key will let you take a closer look at the selected object. Rounds will not pass while you are visiting a mission. Pressing V again will take you back to Earth."}
                });
                
                break;
        }
    }
    
    //
    // Tutorial "module" functions.
    //
    public void ShowTopic(Topics topic)
    {
        // Like Begin but for one topic: resets done and drops any pending prompts before queuing.
        this.done = false;
        this.promptQueue.Clear();
        this.QueueTopic(topic);
        
        // Show first prompt.
        this.Next();
        // Opens even if already open; the new topic's first prompt replaces the current one.
        this.ShowWindow();
    }
    
    /// <summary>
    /// Order matters: the condition is checked before the end callback, so a blocked prompt never
    /// triggers its callback; with done set both are skipped and Next closes the window.
    /// </summary>
    private void Advance()
    {
        if (!this.done)
        {
            // Check any advancement conditions.
            if (this.condition != null && !this.condition())
            {
                // Nothing changes, and the same prompt stays current for the next attempt.
                return;
            }
            
            // Do any finishing functions.
            if (this.endFunction != null)
            {
                // Runs before Next, so screens it opens are showing while the next prompt's start
                // callback runs.
                this.endFunction();
            }
        }
        
        // Go to the next window.
        this.Next();
    }
    
    /// <summary>
    /// Moves to the next prompt or closes the window; with done set it also stops every poll, so
    /// hiding the tutorial suppresses all later polled topics.
    /// </summary>
    private void Next()
    {
        // Only show the next window if we're not done.
        if (this.done)
        {
            // All three polls stop together, so no later threshold reopens the tutorial.
            this.pollForCredits = false;
            this.pollForDisaster = false;
            this.pollForScience = false;
            
            // The queue is left as is, so a later Begin or ShowTopic clears it.
            this.HideWindow();
        }
        else
        {    
            // Show the next window, or close if we're done.
            if (this.promptQueue.length == 0)
            {
                // An empty queue closes the window; the current fields keep the last prompt's
                // values until the next prompt loads.
                this.HideWindow();
            }
            else
            {
                // Pull new window off queue.
                Hashtable prompt = Boo.Lang.Runtime.RuntimeServices.Coerce(this.promptQueue.Shift(), typeof(Hashtable)) as Hashtable;
                
                // Call the start function if we have one.
                this.startFunction = Boo.Lang.Runtime.RuntimeServices.Coerce(prompt["startFunction"], typeof(Action)) as Action;
                // Missing keys read as null from the Hashtable, so prompts without a start
                // callback skip this call.
                if (this.startFunction != null)
                {
                    this.startFunction();
                }
                
                // Store any completion functions.
                this.condition = Boo.Lang.Runtime.RuntimeServices.Coerce(prompt["condition"], typeof(Func<bool>)) as Func<bool>;
                // Both are replaced on every prompt, so a condition or callback never carries over
                // to a prompt that lacks one.
                this.endFunction = Boo.Lang.Runtime.RuntimeServices.Coerce(prompt["endFunction"], typeof(Action)) as Action;
                
                this.message = Boo.Lang.Runtime.RuntimeServices.Coerce(prompt["text"], typeof(System.String)) as string;
                // The count is taken after Shift, so it counts only prompts still waiting: with
                // three queued, the first two get "Next" and the last gets "Close".
                this.buttonLabel = Boo.Lang.Runtime.RuntimeServices.Coerce(prompt["buttonLabel"], typeof(System.String)) as String ?? (this.promptQueue.length > 0 ? "Next" : "Close");
                
                // Reset text alpha.
                this.alpha = 0;
            }
        }
    }
    
    /// <summary>
    /// Prompts are appended, so topics queued later are shown after everything already waiting.
    /// </summary>
    private void AddPrompt(Hashtable prompt)
    {
        this.promptQueue.Add(prompt);
    }
    
    //
    // GUI.
    //
    private void ShowWindow()
    {
        // Places the click-blocking texture over the window's current rectangle, converted by
        // Interface.GUIToTextureRect; a later drag does not move it.
        this.mouseShield.pixelInset = Interface.GUIToTextureRect(this.tutorialWindow);
        this.mouseShield.enabled = true;
    
        this.showWindow = true;
        // Paired with UnpauseForTutorial in HideWindow, so rounds do not pass while a prompt is
        // open.
        this.gameLoop.PauseForTutorial();
    }
    
    private void HideWindow()
    {
        // Removes the click shield along with the window.
        this.mouseShield.enabled = false;
        
        this.showWindow = false;
        // Resetting alpha makes the next opening fade in from transparent.
        this.alpha = 0;
        this.gameLoop.UnpauseForTutorial();
    }

    public void Main()
    {
    }
}
