/*
 * Draws a centred two-page main-menu window with Unity's immediate-mode GUI, and Play then loads
 * the "SCaN" level. The left page lists saved characters. The right page shows either a
 * new-character form or the details of the selected save. charGridInt is the shared selection
 * state: -1 means the new-game form, and any other value indexes both charkeys and charnames,
 * which are filled in parallel from the Character component. Update moves keyboard focus by
 * stepping controlIndex through controlNames and setting cycleFocus, which DrawWindow acts on in
 * its next GUI pass. Each selection change zeroes alpha and restarts UpdateControlNames, so the
 * right page fades in and the focus list matches the page shown.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public partial class MainMenu : MonoBehaviour
{
	public GUISkin skin;

	/// <summary>
	/// The Character component on the same GameObject, read in Awake; every save key, name, colour
	/// and statistic shown here comes from it.
	/// </summary>
	private Character character;

	/// <summary>
	/// Fixed window size in pixels; Awake and Resize centre it, so on a 1024x768 screen x = (1024 -
	/// 800) / 2 = 112 and y = 84.
	/// </summary>
	private int width = 800;

	private int height = 600;

	private int x;

	private int y;

	/// <summary>
	/// Inset of each page inside the window; each page is 800 / 2 - 2 * 20 = 360 wide and 600 - 2 *
	/// 20 = 560 tall.
	/// </summary>
	private int padding = 20;

	private Rect mainMenuWindow;

	/// <summary>
	/// Left page rectangle, in coordinates relative to mainMenuWindow because it is used inside
	/// that window's GUILayout area.
	/// </summary>
	private Rect verso;

	private Vector2 versoScrollPos;

	private Rect recto;

	/// <summary>
	/// Set when keyboard focus should move; DrawWindow keeps requesting focus on each GUI pass
	/// until the named control reports that it has it.
	/// </summary>
	private bool cycleFocus;

	/// <summary>
	/// Index into controlNames of the keyboard-selected control, or -1 for none; with -1 the
	/// activate and left/right keys do nothing.
	/// </summary>
	private int controlIndex = -1;

	/// <summary>
	/// Opacity of the right page, raised from 0 toward 1 on repaint events and reset to 0 whenever
	/// that page's content changes.
	/// </summary>
	private float alpha;

	private float fadeTime = 1f;

	/// <summary>
	/// Fade rate per second, 1 / fadeTime; with fadeTime 1 the page reaches full opacity after
	/// about one second of repaints.
	/// </summary>
	private float fade;

	private int levelStreamProgress;

	private string charname = "Name";

	/// <summary>
	/// -1 selects the new-game form; any other value is an index shared by charkeys and charnames.
	/// </summary>
	private int charGridInt = -1;

	private string[] charkeys;

	private string[] charnames;

	/// <summary>
	/// Colour for a new network; the sliders and the arrow keys both keep each channel between 0.2
	/// and 1.
	/// </summary>
	private Color charColor = new Color(1f, 0.2f, 0.2f);

	/// <summary>
	/// Once this many saves exist, the new-game form and its Play button are replaced by a notice.
	/// </summary>
	private int maxChars = 16;

	private int profGridInt;

	/// <summary>
	/// A profession's index here is profGridInt, which is the value passed to CreateChar and also
	/// indexes profDescriptions, so both arrays share this order.
	/// </summary>
	private string[] profs = new string[]
	{
		"Scientist",
		"Technologist",
		"Engineer",
		"Mathematician"
	};

	private string[] profDescriptions = new string[]
	{
		"The Scientist is an adept practitioner of the scientific method.\n\n+ Additional Science from satellites",
		"The Technologist a student of the theories upon which new technologies are built.\n\n+ Increased disaster repair chance",
		"The Engineer is formally trained in the theory and design of complex systems.\n\n+ Increased network Capacity",
		"The Mathematician studies the arcane language of quantity, structure, space, and change.\n\n+ Additional Credits from satellites"
	};

	/// <summary>
	/// Focusable control names for the current right page, in Tab order; each must equal a name
	/// given to GUI.SetNextControlName in DrawWindow for focusing to succeed.
	/// </summary>
	private UnityScript.Lang.Array controlNames;

	/// <summary>
	/// Works like Tab; holding keyModifier with either key steps backward.
	/// </summary>
	private KeyCode keyNext = KeyCode.LeftControl;

	private KeyCode keyModifier = KeyCode.LeftShift;

	private KeyCode keyActivate = KeyCode.Space;

	public MainMenu()
	{
		// Computed here because a C# field initializer cannot read another instance field such as
		// fadeTime.
		this.fade = 1f / this.fadeTime;
	}

	public virtual void Awake()
	{
		this.x = (Screen.width - this.width) / 2;
		this.y = (Screen.height - this.height) / 2;
		this.mainMenuWindow = new Rect(this.x, this.y, this.width, this.height);
		// Both pages are placed inside the window's own coordinates, so only mainMenuWindow
		// depends on screen size.
		this.verso = new Rect(this.padding, this.padding, this.width / 2 - this.padding * 2, this.height - this.padding * 2);
		this.recto = new Rect(this.width / 2 + this.padding, this.padding, this.width / 2 - this.padding * 2, this.height - this.padding * 2);
		this.character = (Character)this.gameObject.GetComponent(typeof(Character));
		this.charkeys = this.character.Charlist();
		// The generator turns each key into its name, so charnames[i] belongs to charkeys[i].
		this.charnames = (string[])Boo.Lang.Builtins.array(typeof(string), new MainMenu.CharnameGenerator(this));
		// The coroutine fills controlNames before its first yield, so Update never sees it unset.
		this.StartCoroutine_Auto(this.UpdateControlNames());
	}

	public virtual void UpdateCharlist()
	{
		this.charkeys = this.character.Charlist();
		this.charnames = (string[])Boo.Lang.Builtins.array(typeof(string), new MainMenu.UpdatedCharnameGenerator(this));
		// Falls back to the new-game form, since the old index may point past the end of a
		// shortened list.
		this.charGridInt = -1;
	}

	public virtual void OnGUI()
	{
		this.DrawWindow();
	}

	public virtual void Update()
	{
		// Steps backward and wraps from 0 or -1 to the last control; with six controls, index 0
		// becomes 5.
		if (Input.GetKey(this.keyModifier) && Input.GetKeyDown(this.keyNext))
		{
			this.controlIndex = ((this.controlIndex - 1 < 0) ? (controlNames.length - 1) : (this.controlIndex - 1));
			this.cycleFocus = true;
		}
		else if (Input.GetKey(this.keyModifier) && Input.GetKeyDown(KeyCode.Tab))
		{
			this.controlIndex = ((this.controlIndex - 1 < 0) ? (controlNames.length - 1) : (this.controlIndex - 1));
			this.cycleFocus = true;
		}
		else if (Input.GetKeyDown(this.keyNext) || Input.GetKeyDown(KeyCode.Tab))
		{
			// Steps forward with wraparound; from -1 the first press selects index 0, and with two
			// controls index 1 returns to 0.
			this.controlIndex = (this.controlIndex + 1) % controlNames.length;
			this.cycleFocus = true;
		}
		if (Input.GetKeyDown(this.keyActivate))
		{
			if (this.controlIndex == -1)
			{
				return;
			}
			object controlName = this.controlNames[this.controlIndex];
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "play"))
			{
				this.Play();
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "new game"))
			{
				this.charGridInt = -1;
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "delete"))
			{
				this.Delete();
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "profession"))
			{
				// Cycles the four professions, keeping profGridInt within 0 to 3 for the
				// profDescriptions lookup.
				this.profGridInt = (this.profGridInt + 1) % 4;
			}
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			int previousGridInt = this.charGridInt;
			// Up stops at -1, so moving past the first save opens the new-game form.
			this.charGridInt = ((this.charGridInt - 1 < -1) ? (-1) : (this.charGridInt - 1));
			if (previousGridInt != this.charGridInt)
			{
				this.alpha = 0;
				this.StartCoroutine_Auto(this.UpdateControlNames());
			}
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			int previousGridInt = this.charGridInt;
			// Down stops at the last save; with no saves the clamp gives -1 and nothing changes,
			// so no fade restarts.
			this.charGridInt = ((this.charGridInt + 1 >= Extensions.get_length(this.charnames)) ? (Extensions.get_length(this.charnames) - 1) : (this.charGridInt + 1));
			if (previousGridInt != this.charGridInt)
			{
				this.alpha = 0;
				this.StartCoroutine_Auto(this.UpdateControlNames());
			}
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (this.controlIndex == -1)
			{
				return;
			}
			object controlName = this.controlNames[this.controlIndex];
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderR"))
			{
				// Steps of 0.1 clamped to 1 match the slider's upper limit.
				this.charColor.r = this.charColor.r + 0.1f;
				if (!(this.charColor.r <= 1f))
				{
					this.charColor.r = 1f;
				}
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderG"))
			{
				this.charColor.g = this.charColor.g + 0.1f;
				if (!(this.charColor.g <= 1f))
				{
					this.charColor.g = 1f;
				}
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderB"))
			{
				this.charColor.b = this.charColor.b + 0.1f;
				if (!(this.charColor.b <= 1f))
				{
					this.charColor.b = 1f;
				}
			}
		}
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if (this.controlIndex == -1)
			{
				return;
			}
			object controlName = this.controlNames[this.controlIndex];
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderR"))
			{
				// Clamped to 0.2, the same floor the sliders use.
				this.charColor.r = this.charColor.r - 0.1f;
				if (!(this.charColor.r >= 0.2f))
				{
					this.charColor.r = 0.2f;
				}
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderG"))
			{
				this.charColor.g = this.charColor.g - 0.1f;
				if (!(this.charColor.g >= 0.2f))
				{
					this.charColor.g = 0.2f;
				}
			}
			else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(controlName, "sliderB"))
			{
				this.charColor.b = this.charColor.b - 0.1f;
				if (!(this.charColor.b >= 0.2f))
				{
					this.charColor.b = 0.2f;
				}
			}
		}
	}

	/// <summary>
	/// Recentres only the window; the pages need no change because their rectangles are relative to
	/// it.
	/// </summary>
	public virtual void Resize()
	{
		this.x = (Screen.width - this.width) / 2;
		this.y = (Screen.height - this.height) / 2;
		this.mainMenuWindow = new Rect(this.x, this.y, this.width, this.height);
	}

	public virtual void DrawWindow()
	{
		GUI.skin = this.skin;
		if (this.cycleFocus)
		{
			// With no control selected, focus goes to the invisible "deselect" button drawn at the
			// end of the window.
			if (this.controlIndex == -1)
			{
				GUI.FocusControl("deselect");
				this.cycleFocus = false;
			}
			else
			{
				string controlName = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(this.controlNames[this.controlIndex], typeof(string));
				GUI.FocusControl(controlName);
				// Focus may not land in the same pass, so the flag stays set and the request
				// repeats until it does.
				if (GUI.GetNameOfFocusedControl() == controlName)
				{
					this.cycleFocus = false;
				}
			}
		}
		GUI.Box(this.mainMenuWindow, string.Empty);
		GUILayout.BeginArea(this.mainMenuWindow);
		GUILayout.Box("Main Menu", new GUILayoutOption[0]);
		GUILayout.BeginArea(this.verso);
		// A Quit button appears only in standalone players, where holding Escape also quits.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			GUILayout.Space(20f);
			GUILayout.Box("Quit the game", "TitleBox", new GUILayoutOption[0]);
			GUILayout.Space(10f);
			if (GUILayout.Button("Quit", new GUILayoutOption[0]) || Input.GetKey("escape"))
			{
				Application.Quit();
			}
		}
		GUILayout.Space(20f);
		GUILayout.Box("Start a new game", "TitleBox", new GUILayoutOption[0]);
		GUILayout.Space(10f);
		GUI.SetNextControlName("new game");
		// The current choice is drawn as a gold-bordered box rather than a button, so it cannot be
		// clicked again.
		if (this.charGridInt == -1)
		{
			GUILayout.Box("    New game ...", "BoxGoldBorder", new GUILayoutOption[0]);
		}
		else if (GUILayout.Button("New game", new GUILayoutOption[0]))
		{
			this.charGridInt = -1;
			this.alpha = 0;
			this.StartCoroutine_Auto(this.UpdateControlNames());
		}
		GUILayout.Space(20f);
		GUILayout.Box("Saved games", "TitleBox", new GUILayoutOption[0]);
		GUILayout.Space(10f);
		this.versoScrollPos = GUILayout.BeginScrollView(this.versoScrollPos, new GUILayoutOption[0]);
		if (Extensions.get_length(this.charkeys) == 0)
		{
			GUILayout.Box("There are no saved games.", new GUILayoutOption[0]);
		}
		else
		{
			for (int i = 0; i < Extensions.get_length(this.charnames); i++)
			{
				if (this.charGridInt == i)
				{
					GUILayout.Box(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", this.charnames[i]), " ..."), "BoxGoldBorder", new GUILayoutOption[0]);
					continue;
				}
				// Each saved entry is named by its index as a string, for example "3"; these names
				// are never in controlNames, so the keyboard reaches saves with the up and down
				// keys.
				GUI.SetNextControlName(Boo.Lang.Runtime.RuntimeServices.op_Addition(i, string.Empty));
				if (GUILayout.Button(this.charnames[i], new GUILayoutOption[0]))
				{
					this.charGridInt = i;
					this.alpha = 0;
					this.StartCoroutine_Auto(this.UpdateControlNames());
				}
			}
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		GUILayout.BeginArea(this.recto);
		// Raised only on Repaint, so it advances once per frame rather than once per GUI event;
		// the tint applies to everything drawn on the right page after it.
		if (this.alpha < 1f && Event.current.type == EventType.Repaint)
		{
			this.alpha += Time.deltaTime * this.fade;
			Color color = GUI.color;
			color.a = this.alpha;
			GUI.color = color;
		}
		if (this.charGridInt == -1)
		{
			GUILayout.Space(20f);
			if (Extensions.get_length(this.charkeys) < this.maxChars)
			{
				GUILayout.Box("Welcome, Network Manager", "TitleBox", new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.Label("The National Aeronautics and Space Administration (NASA) Space Communications and Navigation (SCaN) Program is responsible for providing communications and navigation services to space flight missions located throughout the solar system.\n\nAs a new Network Manager, your job will be to build and upgrade a complex communications network in order to support scientific missions.", new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.Label("Choose a name for your character.", new GUILayoutOption[0]);
				GUI.SetNextControlName("charname");
				// The text field accepts at most 32 characters.
				this.charname = GUILayout.TextField(this.charname, 32, new GUILayoutOption[0]);
				GUILayout.Space(20f);
				GUILayout.Label("Choose a profession. Your profession represents your character's background and grants an in-game bonus.", new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUI.SetNextControlName("profession");
				this.profGridInt = GUILayout.SelectionGrid(this.profGridInt, this.profs, 1, "Toggle", new GUILayoutOption[0]);
				GUILayout.Space(40f);
				GUILayout.Label(this.profDescriptions[this.profGridInt], new GUILayoutOption[0]);
				GUILayout.EndHorizontal();
				GUILayout.Space(20f);
				GUILayout.Label("Choose a color to identify your network.", new GUILayoutOption[0]);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				// The swatch is a row of block characters tinted with the chosen colour; the
				// sliders below edit charColor directly.
				GUI.color = this.charColor;
				GUILayout.Label("██████████████", new GUILayoutOption[]
				{
					GUILayout.Width(140f)
				});
				GUI.color = Color.white;
				GUILayout.BeginVertical(new GUILayoutOption[0]);
				GUI.SetNextControlName("sliderR");
				this.charColor.r = GUILayout.HorizontalSlider(this.charColor.r, 0.2f, 1f, new GUILayoutOption[0]);
				GUI.SetNextControlName("sliderG");
				this.charColor.g = GUILayout.HorizontalSlider(this.charColor.g, 0.2f, 1f, new GUILayoutOption[0]);
				GUI.SetNextControlName("sliderB");
				this.charColor.b = GUILayout.HorizontalSlider(this.charColor.b, 0.2f, 1f, new GUILayoutOption[0]);
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
			}
			else
			{
				GUILayout.Box("Maximum number of saved games!", "TitleBox", new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.Label("Resume a saved game by selecting from the list at the left.", new GUILayoutOption[0]);
				GUILayout.Label("If you would like to start a new game, delete one of the existing saved games.", new GUILayoutOption[0]);
			}
		}
		else
		{
			GUILayout.Space(20f);
			GUILayout.Box("Resume saved game", "TitleBox", new GUILayoutOption[0]);
			if (Extensions.get_length(this.charkeys) > 0)
			{
				// Key for every Character lookup below; charGridInt is a valid index here because
				// charkeys is not empty.
				string charkey = this.charkeys[this.charGridInt];
				GUILayout.Space(10f);
				GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Character name: ", this.charnames[this.charGridInt]), new GUILayoutOption[0]);
				GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Profession: ", this.profs[this.character.GetProf(charkey)]), new GUILayoutOption[0]);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.Label("Color:", new GUILayoutOption[]
				{
					GUILayout.Width(40f)
				});
				GUI.color = this.character.GetColor(charkey);
				GUILayout.Label("██████████████████████████████████", new GUILayoutOption[0]);
				// Resets the swatch tint while keeping the current fade alpha for the labels that
				// follow.
				GUI.color = new Color(1, 1, 1, alpha);
				GUILayout.EndHorizontal();
				GUILayout.Space(10f);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Creation time: ", this.character.GetCreationDate(charkey)), new GUILayoutOption[0]);
				GUI.SetNextControlName("delete");
				if (GUILayout.Button("Delete", new GUILayoutOption[0]))
				{
					this.Delete();
				}
				GUILayout.EndHorizontal();
				GUILayout.Label(Boo.Lang.Runtime.RuntimeServices.op_Addition("Last played: ", this.character.GetLast(charkey)), new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.Label($"Near Earth Network: {this.character.GetNENPercent(charkey)}%", new GUILayoutOption[0]);
				GUILayout.Label($"Space Network: {this.character.GetSNPercent(charkey)}%", new GUILayoutOption[0]);
				GUILayout.Label($"Deep Space Network: {this.character.GetDSNPercent(charkey)}%", new GUILayoutOption[0]);
				GUILayout.Space(10f);
				GUILayout.Label($"Research completed: {this.character.GetUpgradesPercent(charkey)}%", new GUILayoutOption[0]);
				int victoryCount = this.character.GetVictoryCount(charkey);
				if (victoryCount > 0)
				{
					string victoryText = "Victories: ";
					// One star per victory, so a count of 3 gives "Victories: ★ ★ ★ ".
					for (int j = 0; j < victoryCount; j++)
					{
						victoryText = Boo.Lang.Runtime.RuntimeServices.op_Addition(victoryText, "★ ");
					}
					GUILayout.Space(10f);
					GUILayout.Label(victoryText, new GUILayoutOption[0]);
				}
			}
			else
			{
				GUILayout.Space(10f);
				GUILayout.Label("No saved games found. Start a new game.", new GUILayoutOption[0]);
			}
		}
		GUILayout.Space(20f);
		// In web players the button waits until the level has streamed in; progress is stored
		// after the box is drawn, so the figure shown lags one pass.
		if ((Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer) && !Application.CanStreamedLevelBeLoaded("SCaN"))
		{
			GUILayout.Box(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Loading: ", this.levelStreamProgress), " %"), "TitleBox", new GUILayoutOption[0]);
			this.levelStreamProgress = (int)(Application.GetStreamProgressForLevel("SCaN") * 100f);
		}
		else if (this.charGridInt == -1)
		{
			// Same name checks as in Play, so the button only appears when Play would act.
			if (this.charname.Contains(".") || this.charname.Contains(";") || this.charname.Contains("\\"))
			{
				GUILayout.Box("Character name may not contain punctuation.", "TitleBox", new GUILayoutOption[0]);
			}
			else if (Extensions.get_length(this.charname) < 1)
			{
				GUILayout.Box("Character name may not be empty.", "TitleBox", new GUILayoutOption[0]);
			}
			else if (Extensions.get_length(this.charkeys) < this.maxChars)
			{
				GUI.SetNextControlName("play");
				if (GUILayout.Button("Play!", new GUILayoutOption[0]))
				{
					this.Play();
				}
			}
		}
		else if (Extensions.get_length(this.charkeys) > 0)
		{
			GUI.SetNextControlName("play");
			string playLabel = "Resume!";
			// PlayerPrefs.GetString returns an empty string when nothing is stored under the key,
			// and the button then offers a fresh start instead of a resume.
			if (PlayerPrefs.GetString(this.character.GetSavekey(this.charkeys[this.charGridInt])) == string.Empty)
			{
				playLabel = "Start new game!";
			}
			if (GUILayout.Button(playLabel, new GUILayoutOption[0]))
			{
				this.Play();
			}
		}
		GUILayout.Space(10f);
		// Restores full opacity so the fade does not carry over to later drawing.
		Color opaqueColor = GUI.color;
		opaqueColor.a = 1f;
		GUI.color = opaqueColor;
		GUILayout.EndArea();
		GUILayout.EndArea();
		// A zero-size button styled as a label gives GUI.FocusControl an invisible target for
		// clearing focus.
		GUI.SetNextControlName("deselect");
		GUI.Button(new Rect(0f, 0f, 0f, 0f), string.Empty, "Label");
	}

	/// <summary>
	/// Requires charGridInt to index an existing save; afterwards UpdateCharlist returns the menu
	/// to the new-game form, and the fade and focus list restart.
	/// </summary>
	public virtual void Delete()
	{
		string charkey = this.charkeys[this.charGridInt];
		this.character.DeleteChar(charkey);
		this.UpdateCharlist();
		this.alpha = 0;
		this.StartCoroutine_Auto(this.UpdateControlNames());
	}

	/// <summary>
	/// Either creates a character from the form values or loads the selected save, then loads the
	/// SCaN level.
	/// </summary>
	public virtual void Play()
	{
		if (this.charGridInt == -1)
		{
			// An empty or punctuated name, or a full list of saves, does nothing here, matching the
			// guards on the Play! button.
			if (Extensions.get_length(this.charname) <= 0 || this.charname.Contains(".") || this.charname.Contains(";") || this.charname.Contains("\\") || Extensions.get_length(this.charkeys) >= this.maxChars)
			{
				return;
			}
			this.character.CreateChar(this.charname, this.profGridInt, this.charColor);
		}
		else
		{
			this.character.LoadChar(this.charkeys[this.charGridInt]);
		}
		Application.LoadLevel("SCaN");
	}

	/// <summary>
	/// Replaces the focus list, clears the selection, and sets cycleFocus only after one fixed
	/// update; DrawWindow then focuses "deselect" and clears any focus left from the previous page.
	/// </summary>
	public virtual IEnumerator UpdateControlNames()
	{
		if (this.charGridInt == -1)
		{
			this.controlNames = new UnityScript.Lang.Array(new string[]
			{
				"charname",
				"profession",
				"sliderR",
				"sliderG",
				"sliderB",
				"play"
			});
		}
		else
		{
			this.controlNames = new UnityScript.Lang.Array(new string[]
			{
				"play",
				"delete"
			});
		}
		this.controlIndex = -1;
		yield return new WaitForFixedUpdate();
		this.cycleFocus = true;
	}

	[Serializable]
	internal sealed partial class CharnameGenerator : Boo.Lang.GenericGenerator<string>
	{
		internal MainMenu menu;

		/// <summary>
		/// Keeps the menu rather than a copy of its keys, so the enumerator reads charkeys when it
		/// is created.
		/// </summary>
		public CharnameGenerator(MainMenu menu)
		{
			this.menu = menu;
		}

		public override IEnumerator<string> GetEnumerator()
		{
			return new Enumerator(this.menu);
		}

		/// <summary>
		/// Yields the character name of each of the menu's charkeys, in the same order, so
		/// charnames stays in step with charkeys.
		/// </summary>
		[Serializable]
		internal class Enumerator : IEnumerator<string>, IDisposable, ICloneable
		{
			private MainMenu menu;
			private IEnumerator<string> source;
			private string current;

			public Enumerator(MainMenu menu)
			{
				this.menu = menu;
				this.Reset();
			}

			public virtual void Reset()
			{
				// Re-reads the menu's current charkeys array on each reset.
				this.source = ((IEnumerable<string>)this.menu.charkeys).GetEnumerator();
			}

			object IEnumerator.Current
			{
				[Boo.Lang.DuckTyped]
				get { return this.current; }
			}

			public virtual string Current
			{
				get { return this.current; }
			}

			public virtual bool MoveNext()
			{
				if (this.source.MoveNext())
				{
					// Maps each key to its display name through Character.GetName.
					this.current = this.menu.character.GetName(this.source.Current);
					return true;
				}
				return false;
			}

			[Boo.Lang.DuckTyped]
			public virtual object Clone()
			{
				// The clone shares the same underlying key enumerator, so advancing one advances
				// the other.
				return this.MemberwiseClone();
			}

			public virtual void Dispose()
			{
				this.source.Dispose();
			}
		}
	}

	[Serializable]
	internal sealed partial class UpdatedCharnameGenerator : Boo.Lang.GenericGenerator<string>
	{
		internal MainMenu menu;

		public UpdatedCharnameGenerator(MainMenu menu)
		{
			this.menu = menu;
		}

		public override IEnumerator<string> GetEnumerator()
		{
			return new Enumerator(this.menu);
		}

		/// <summary>
		/// Reads the refreshed charkeys the same way as CharnameGenerator's enumerator.
		/// </summary>
		[Serializable]
		internal class Enumerator : CharnameGenerator.Enumerator
		{
			/// <summary>
			/// Adds nothing; it reuses the base enumerator unchanged.
			/// </summary>
			public Enumerator(MainMenu menu) : base(menu)
			{
			}
		}
	}
}
