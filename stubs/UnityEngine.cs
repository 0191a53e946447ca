// Stand-in for the engine (UnityEngine 3.x): objects, components and the player loop, Time,
// Input, Screen, PlayerPrefs, Resources, Application, Physics, the scene components and the Host
// that plays the engine's part for the start program and the tests.
// A plain stand-in of the engine, written for this project's scripts: the members they call,
// doing the work their callers rely on. The immediate-mode GUI is in UnityEngine.GUI.cs and the
// plain data types in UnityEngine.Types.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null and tests
	/// false, as in the engine.
	/// </summary>
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; } = string.Empty;

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (ReferenceEquals(other, null)) return IsNull(this);
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		/// <summary>Destroys the object at the end of the frame (at once outside a frame).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>Destroys the object once t more seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		/// <summary>
		/// Copies a GameObject (or a component's GameObject) with its children and components; see
		/// Engine.Clone.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation);
		}

		/// <summary>
		/// Every live component (or GameObject) of that type in the scene, in an array whose
		/// element type is the asked type, so it casts to that type's array.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.FindAll(type);
			Object[] result = (Object[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}
	}

	/// <summary>
	/// A scene object: a name, a Transform and components. Active is its own flag (the engine's
	/// 3.x rule): an inactive object is not updated, not found and its components do not Awake
	/// until it is activated.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isActive = true;
		// A prefab or a registered resource: kept out of the scene, never updated or found.
		internal bool isAsset;
		private readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			ownTransform = new Transform();
			Engine.Attach(this, ownTransform);
		}

		public Transform transform { get { return ownTransform; } }

		public string tag { get; set; } = "Untagged";

		public bool active
		{
			get { return isActive; }
			set
			{
				isActive = value;
				if (value) Engine.AwakeHierarchy(this, false);
			}
		}

		internal bool InScene
		{
			get
			{
				Transform root = ownTransform;
				while (root.parentTransform != null) root = root.parentTransform;
				return !root.gameObject.isAsset && !destroyed;
			}
		}

		// Active, alive and in the scene: what the player loop runs.
		internal bool Live { get { return !destroyed && isActive && InScene; } }

		public void SetActiveRecursively(bool state)
		{
			SetActiveTree(this, state);
			if (state) Engine.AwakeHierarchy(this, true);
		}

		private static void SetActiveTree(GameObject go, bool state)
		{
			go.isActive = state;
			foreach (Transform child in go.ownTransform.children.ToArray()) SetActiveTree(child.gameObject, state);
		}

		public Light light { get { return GetComponent(typeof(Light)) as Light; } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		/// <summary>By class name, resolved across the loaded assemblies; null for an unknown name.</summary>
		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		/// <summary>
		/// Adds the component (and first any component its RequireComponent attributes ask for
		/// that is missing); Awake runs at once unless a level is being built or the object is
		/// inactive or a prefab.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent need in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Engine.Attach(this, c);
			Engine.TryAwake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return AddComponent(typeof(T)) as T; }

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named " + className);
				return null;
			}
			return AddComponent(t);
		}

		/// <summary>This object's component of that type, else the first in its active children, depth first.</summary>
		public Component GetComponentInChildren(Type type)
		{
			if (!isActive) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in ownTransform.children)
			{
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, found);
			return found.ToArray();
		}

		private void CollectInChildren(Type type, List<Component> found)
		{
			if (!isActive) return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(type, found);
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, false, null); }

		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, true, value); }

		/// <summary>The first active scene object with that name (no path).</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.Live) return go;
			return null;
		}
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}

	/// <summary>Something attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		// As in the engine, a component's name is its object's name.
		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Light light { get { return GetComponent(typeof(Light)) as Light; } }

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		public Component[] GetComponentsInChildren(Type t) { return owner.GetComponentsInChildren(t); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
	}

	/// <summary>A component that can be switched off: no Start, Update, LateUpdate or OnGUI while off.</summary>
	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// Base of the scripts. The player loop finds Awake, Start, Update, LateUpdate, OnGUI and
	/// OnMouseDown/OnMouseUp by name (public or not, parameterless), as the engine does.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield, then on in the player loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
	}

	/// <summary>
	/// Position and rotation, local to the parent; setting the parent keeps the world pose, as in
	/// the engine. Scale is not modelled.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() {}

		public Vector3 localPosition { get; set; } = Vector3.zero;

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = Normalized(value); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : Normalized(parentTransform.rotation * localRot); }
			set { localRot = Normalized(parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value); }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentKeepLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentKeepLocal(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = localRot * q;
			else rotation = q * rotation;
		}

		/// <summary>Turns the position and the rotation by angle degrees about axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// Keeps repeated turns from drifting away from a unit rotation.
		private static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (m < 1E-06f) return Quaternion.identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
	}

	/// <summary>
	/// Makes AddComponent add the named components first when they are missing, as the engine
	/// does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>What a coroutine may yield to wait on something.</summary>
	public class YieldInstruction {}

	/// <summary>Resumes the coroutine once that much game time has passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes the coroutine on the next frame.</summary>
	public sealed class WaitForFixedUpdate : YieldInstruction {}

	/// <summary>A running routine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.Routine routine;

		internal Coroutine(Engine.Routine routine) { this.routine = routine; }
	}

	public static class Time
	{
		/// <summary>Game time at the start of this frame: frames run times the fixed step.</summary>
		public static float time { get { return (float)Engine.time; } }

		/// <summary>The fixed step of every frame.</summary>
		public static float deltaTime { get { return Engine.DeltaTime; } }
	}

	/// <summary>Messages from the engine and the scripts, on standard error.</summary>
	public static class Debug
	{
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// Keys, virtual buttons and the mouse as the Host set them for this frame: a key or button is
	/// down and held for one frame and up the next.
	/// </summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }

		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }

		/// <summary>By the engine's key names: "return", "end", "escape", "tab", "space", "up", "left shift"...</summary>
		public static bool GetKeyDown(string name) { return GetKeyDown(Engine.KeyByName(name)); }

		public static bool GetKey(string name) { return GetKey(Engine.KeyByName(name)); }

		/// <summary>Any key, virtual button or mouse button went down this frame.</summary>
		public static bool anyKeyDown
		{
			get { return Engine.keysDown.Count > 0 || Engine.buttonsDown.Count > 0 || Engine.mouseDown; }
		}

		public static bool GetButtonDown(string buttonName) { return Engine.buttonsDown.Contains(buttonName); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }

		/// <summary>In screen pixels, from the bottom left.</summary>
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
	}

	/// <summary>The player window: 1024 by 768, windowed, until SetResolution changes it.</summary>
	public static class Screen
	{
		internal static int screenWidth = 1024;
		internal static int screenHeight = 768;

		public static int width { get { return screenWidth; } }

		public static int height { get { return screenHeight; } }

		public static bool fullScreen { get; set; }

		/// <summary>The full-screen modes, lowest first as the engine lists them.</summary>
		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[]
				{
					new Resolution { width = 640, height = 480 },
					new Resolution { width = 800, height = 600 },
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 1024 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			screenWidth = 1024;
			screenHeight = 768;
			fullScreen = false;
		}
	}

	/// <summary>
	/// A key/value store of ints and strings, written through to FilePath (one line a
	/// key: key, type and value, key and value in base64) so it survives a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> store = new Dictionary<string, object>();
		private static string filePath;

		/// <summary>Where the store is written (null: memory only). Setting it loads that file.</summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				store.Clear();
				if (filePath != null && File.Exists(filePath)) Read();
			}
		}

		// A key missing, or stored as another type, reads as 0 or "".
		public static int GetInt(string key)
		{
			object v;
			return store.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static string GetString(string key)
		{
			object v;
			return store.TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
		}

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static bool HasKey(string key) { return store.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (store.Remove(key)) Write();
		}

		private static void Set(string key, object value)
		{
			store[key] = value;
			Write();
		}

		private static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }

		private static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		private static void Write()
		{
			if (filePath == null) return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> entry in store)
			{
				string type;
				string value;
				if (entry.Value is int)
				{
					type = "int";
					value = ((int)entry.Value).ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					type = "string";
					value = (string)entry.Value;
				}
				text.Append(Encode(entry.Key)).Append('\t').Append(type).Append('\t').Append(Encode(value)).Append('\n');
			}
			File.WriteAllText(filePath, text.ToString());
		}

		private static void Read()
		{
			foreach (string line in File.ReadAllLines(filePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Decode(parts[0]);
				string value = Decode(parts[2]);
				if (parts[1] == "int") store[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else store[key] = value;
			}
		}
	}

	/// <summary>
	/// The project's assets by path: what Register put there, else nothing. A registered
	/// GameObject becomes a prefab, kept out of the scene.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (!ReferenceEquals(go, null)) go.isAsset = true;
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}
	}

	/// <summary>The desktop player: levels are the ones the Host registered, all streamed at once.</summary>
	public static class Application
	{
		/// <summary>Loads the level at the start of the next frame (at once when called outside a frame).</summary>
		public static void LoadLevel(string name)
		{
			int index = Engine.levelNames.IndexOf(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			LoadLevel(index);
		}

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.levelNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered.");
				return;
			}
			if (Engine.inFrame) Engine.pendingLevel = index;
			else Engine.LoadLevelNow(index);
		}

		public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }

		public static float GetStreamProgressForLevel(string levelName) { return 1f; }

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

		public static void Quit() { Engine.quitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine(url); }

		public static void ExternalEval(string script) { Console.WriteLine(script); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			string[] texts = new string[args.Length];
			for (int i = 0; i < args.Length; i++) texts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
			Console.WriteLine(functionName + "(" + string.Join(", ", texts) + ")");
		}
	}

	/// <summary>There are no colliders to hit: every cast misses.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray) { return false; }

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;

		public float intensity { get; set; } = 1f;
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged "MainCamera", else the one named "Main Camera", else the first.</summary>
		public static Camera main
		{
			get
			{
				Camera named = null;
				Camera first = null;
				foreach (Object o in Engine.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.owner.tag == "MainCamera") return c;
					if (named == null && c.owner.name == "Main Camera") named = c;
					if (first == null) first = c;
				}
				return named ?? first;
			}
		}

		/// <summary>A ray from the camera along its view.</summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * Vector3.forward); }
	}

	/// <summary>Finds the on-screen element under the mouse: the one the Host clicked this frame.</summary>
	public class GUILayer : Behaviour
	{
		public GUIElement HitTest(Vector3 screenPosition)
		{
			GUIElement hit = Engine.hudHit;
			return hit != null && hit.owner.Live ? hit : null;
		}
	}

	/// <summary>An on-screen element (text or picture) of the HUD.</summary>
	public class GUIElement : Behaviour {}

	public class GUIText : GUIElement
	{
		public string text { get; set; } = string.Empty;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }

		// The engine's default tint: half grey, half transparent.
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		/// <summary>Placement in screen pixels, from the bottom left, offset by the object's position.</summary>
		public Rect pixelInset { get; set; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		public void Apply() {}
	}

	/// <summary>A picture a camera draws into; here a named blank.</summary>
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		// The renderer this material instance belongs to (see Renderer.materials).
		internal Renderer owner;
		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			name = shader != null ? shader.name : string.Empty;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		internal Material Instance(Renderer newOwner)
		{
			Material m = (Material)ShallowCopy();
			m.colors = new Dictionary<string, Color>(colors);
			m.name = name + " (Instance)";
			m.owner = newOwner;
			return m;
		}
	}

	/// <summary>
	/// Draws its object with materials. As in the engine, materials/material hand out this
	/// renderer's own copies, so changing them changes only this renderer.
	/// </summary>
	public class Renderer : Component
	{
		private Material[] shared = { new Material(Shader.Find("Diffuse")) };

		public bool enabled { get; set; } = true;

		public bool castShadows { get; set; } = true;

		public bool receiveShadows { get; set; } = true;

		public Material material
		{
			get
			{
				Material[] own = materials;
				return own.Length > 0 ? own[0] : null;
			}
			set
			{
				if (shared.Length == 0) shared = new Material[1];
				shared[0] = value;
				if (!ReferenceEquals(value, null)) value.owner = this;
			}
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					if (!ReferenceEquals(shared[i], null) && !ReferenceEquals(shared[i].owner, this)) shared[i] = shared[i].Instance(this);
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer {}

	public class TrailRenderer : Renderer
	{
		/// <summary>How long, in seconds, the trail lasts.</summary>
		public float time { get; set; } = 5f;
	}

	public class LineRenderer : Renderer
	{
		private readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };
		private float startWidth = 1f;
		private float endWidth = 1f;
		private Color startColor = Color.white;
		private Color endColor = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			while (points.Count <= index) points.Add(Vector3.zero);
			points[index] = position;
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
	}

	public class Collider : Component {}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	/// <summary>
	/// Plays the engine's part: registers levels, runs frames and feeds them input the way a
	/// player would, and reads back what the screen shows.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Level index = order of registration (registering a name again replaces its builder).
		/// Loading destroys every scene object, then calls build; objects created during build get
		/// Awake only after build returns, then Start before their first Update.
		/// </summary>
		public static void RegisterLevel(string name, Action build)
		{
			int index = Engine.levelNames.IndexOf(name);
			if (index >= 0)
			{
				Engine.levelBuilders[index] = build;
				return;
			}
			Engine.levelNames.Add(name);
			Engine.levelBuilders.Add(build);
		}

		/// <summary>
		/// Destroys every scene object; time, input, GUI and focus state, the screen size and the
		/// quit request start afresh. Levels, Resources and PlayerPrefs are kept.
		/// </summary>
		public static void Reset() { Engine.Reset(); }

		/// <summary>
		/// One frame: pending level load, Start, mouse events, Update, coroutines, LateUpdate, the
		/// OnGUI passes (Layout, a click pass if a click is pending, Repaint), then the
		/// destructions due.
		/// </summary>
		public static void Frame() { Engine.Frame(); }

		/// <summary>Runs frames until that much game time has passed (each frame is 0.02 s).</summary>
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Engine.DeltaTime - 1E-04);
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		/// <summary>
		/// On a coming frame (one click a frame, in order), the first GUI button, toggle or
		/// selection-grid item with that caption (surrounding spaces ignored) returns true once, as
		/// does an invisible button laid over text with that caption. Text the screen shows in a
		/// box of its own (a notice) is clicked with the mouse instead: mouse button 0 goes down at
		/// its centre that frame and up the next.
		/// </summary>
		public static void Click(string caption) { Engine.mouseActions.Enqueue(new Engine.MouseAction(Engine.MouseActionKind.Click, caption)); }

		/// <summary>Next frame: the text field whose SetNextControlName was controlName returns text and takes the focus.</summary>
		public static void Type(string controlName, string text) { Imgui.pendingTyped[controlName] = text; }

		/// <summary>
		/// Next frame: the key (KeyCode name such as "Tab", "Space", "Return", "UpArrow", or the
		/// engine's key name such as "return") is down and held; "LeftShift+Tab" holds the
		/// modifier too. Up the frame after.
		/// </summary>
		public static void Key(string name)
		{
			string[] parts = name.Split('+');
			KeyCode[] keys = new KeyCode[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Engine.TryParseKey(parts[i].Trim(), out keys[i]))
				{
					Debug.LogWarning("Host: no key named '" + parts[i].Trim() + "'.");
					return;
				}
			}
			foreach (KeyCode key in keys) Engine.pendingHeld.Add(key);
			Engine.pendingDown.Add(keys[keys.Length - 1]);
		}

		/// <summary>Next frame: the virtual button (Input.GetButtonDown(name)) is down.</summary>
		public static void Button(string name) { Engine.pendingButtons.Add(name); }

		/// <summary>
		/// Clicks an on-screen GUIElement: on a coming frame mouse button 0 goes down over it,
		/// GUILayer.HitTest returns it and its components get OnMouseDown; the frame after, the
		/// mouse goes up and they get OnMouseUp.
		/// </summary>
		public static void Hud(string objectName) { Engine.mouseActions.Enqueue(new Engine.MouseAction(Engine.MouseActionKind.Hud, objectName)); }

		/// <summary>
		/// Clicks a scene object: on a coming frame its components get OnMouseDown (physics hits
		/// nothing and the mouse buttons are not pressed). Of several active objects with that
		/// name, the most recently created is clicked.
		/// </summary>
		public static void Pick(string objectName) { Engine.mouseActions.Enqueue(new Engine.MouseAction(Engine.MouseActionKind.Pick, objectName)); }

		/// <summary>
		/// What the screen shows: the lines the GUI drew in the last Repaint pass, then one line
		/// naming the texture of every active, enabled GUITexture that is not fully transparent,
		/// then the text of every active, enabled GUIText.
		/// </summary>
		public static string Screen()
		{
			List<string> lines = new List<string>(Imgui.lastRepaint.lines);
			List<string> pictures = new List<string>();
			foreach (Component c in Engine.components)
			{
				GUITexture t = c as GUITexture;
				if (t != null && t.enabled && t.owner.Live && t.texture != null && t.color.a > 0) pictures.Add(t.texture.name);
			}
			if (pictures.Count > 0) lines.Add("Pictures: " + string.Join("  ", pictures));
			foreach (Component c in Engine.components)
			{
				GUIText g = c as GUIText;
				if (g != null && g.enabled && g.owner.Live && !string.IsNullOrEmpty(g.text)) lines.Add(g.text);
			}
			return string.Join("\n", lines);
		}

		/// <summary>Application.Quit was called.</summary>
		public static bool QuitRequested { get { return Engine.quitRequested; } }

		/// <summary>
		/// A GameObject standing for a prefab: kept out of the scene (no Awake, Start or Update,
		/// not found, kept across level loads and Reset). Give it components and children (parent
		/// them first); Object.Instantiate copies it into the scene.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}
	}

	/// <summary>The world and the player loop behind the Host and the engine classes.</summary>
	internal static class Engine
	{
		internal const float DeltaTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<string> levelNames = new List<string>();
		internal static readonly List<Action> levelBuilders = new List<Action>();
		internal static int pendingLevel = -1;
		internal static bool building;
		internal static bool inFrame;
		internal static bool quitRequested;
		internal static int frameCount;
		internal static double time;

		// Input of this frame, and what the Host queued for the next.
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsDown = new HashSet<string>();
		internal static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> pendingHeld = new HashSet<KeyCode>();
		internal static HashSet<string> pendingButtons = new HashSet<string>();
		internal static bool mouseDown;
		internal static bool mouseUp;
		internal static Vector3 mousePosition = Vector3.zero;
		internal static GUIElement hudHit;
		internal static readonly Queue<MouseAction> mouseActions = new Queue<MouseAction>();
		private static bool releaseNext;
		private static GameObject pressedObject;
		private static GameObject pickedObject;

		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<KeyValuePair<Object, double>> dueDestroys = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static Dictionary<string, KeyCode> keyNames;

		internal enum MouseActionKind { Click, Hud, Pick }

		internal sealed class MouseAction
		{
			internal readonly MouseActionKind kind;
			internal readonly string name;

			internal MouseAction(MouseActionKind kind, string name)
			{
				this.kind = kind;
				this.name = name;
			}
		}

		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator body;
			internal bool done;
			internal int lastFrame = -1;
			internal double resumeAt;
			internal Routine child;
			internal Routine waiter;
		}

		// Objects and components

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			components.Add(c);
			// Only scripts have Awake and Start.
			if (!(c is MonoBehaviour)) c.awoken = c.started = true;
		}

		/// <summary>Runs Awake once the component is in the scene, active, and no level is being built.</summary>
		internal static void TryAwake(Component c)
		{
			if (c.awoken || c.destroyed || building || !c.owner.isActive || !c.owner.InScene) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void AwakeHierarchy(GameObject go, bool children)
		{
			foreach (Component c in go.components.ToArray()) TryAwake(c);
			if (!children) return;
			foreach (Transform child in go.transform.children.ToArray()) AwakeHierarchy(child.gameObject, true);
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in objects)
					if (go.Live) found.Add(go);
				return found;
			}
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c) && c.owner.Live) found.Add(c);
			return found;
		}

		internal static Type FindType(string className)
		{
			if (string.IsNullOrEmpty(className)) return null;
			Type found;
			if (typesByName.TryGetValue(className, out found)) return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t))
					{
						typesByName[className] = t;
						return t;
					}
				}
			}
			return null;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (!inFrame && delay <= 0f) DestroyNow(obj);
			else dueDestroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (!ReferenceEquals(go, null))
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.SetParentKeepLocal(null);
				foreach (Component k in go.components) k.destroyed = true;
				go.destroyed = true;
			}
			else if (!ReferenceEquals(c, null))
			{
				// A Transform goes only with its object.
				if (c is Transform) return;
				c.owner.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		// Drops the destroyed objects, and the prefabs, from the lists the loop walks.
		private static void Sweep()
		{
			objects.RemoveAll(go => go.destroyed || !go.InScene);
			components.RemoveAll(c => c.destroyed || !c.owner.InScene);
		}

		/// <summary>
		/// Copies the GameObject (or the component's GameObject) with its children and
		/// components: each component's fields are copied, references to objects and components
		/// inside the copied hierarchy (also within arrays, and delegates bound to them) pointing
		/// at the copies. The copy is a root named "name(Clone)" at the given pose (else the
		/// original's); Awake then runs on the copies.
		/// </summary>
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null))
			{
				Component sc = original as Component;
				if (ReferenceEquals(sc, null))
				{
					Object copy = original.ShallowCopy();
					copy.name = original.name + "(Clone)";
					return copy;
				}
				source = sc.owner;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = placed ? position : source.transform.position;
			root.transform.localRot = placed ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
			foreach (KeyValuePair<Component, Component> pair in pairs) TryAwake(pair.Value);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.isActive = source.isActive;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRot = source.transform.localRot;
			copy.transform.SetParentKeepLocal(parent);
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, k);
				map[c] = k;
				pairs.Add(new KeyValuePair<Component, Component>(c, k));
			}
			foreach (Transform child in source.transform.children.ToArray())
				if (!child.destroyed) CopyTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabled = b.enabled;
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object copy;
				return map.TryGetValue(o, out copy) ? copy : value;
			}
			System.Array a = value as System.Array;
			if (a != null && a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				System.Array b = (System.Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			Delegate d = value as Delegate;
			if (d != null && d.GetInvocationList().Length == 1)
			{
				Object target = d.Target as Object;
				Object copy;
				if (!ReferenceEquals(target, null) && map.TryGetValue(target, out copy)) return Delegate.CreateDelegate(d.GetType(), copy, d.Method);
			}
			return value;
		}

		internal static void SendMessage(GameObject go, string methodName, bool withValue, object value)
		{
			bool received = false;
			if (go.isActive)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour)) continue;
					MethodInfo m = FindMessage(c.GetType(), methodName, withValue, value);
					if (m == null) continue;
					received = true;
					Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A method of that name taking the value (when one is sent), else one taking nothing.
		private static MethodInfo FindMessage(Type type, string methodName, bool withValue, object value)
		{
			MethodInfo none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 && none == null) none = m;
					if (withValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			}
			return none;
		}

		// The parameterless instance method of that name (public or not), looked up once per type.
		private static MethodInfo Message(Type type, string methodName)
		{
			Dictionary<string, MethodInfo> byName;
			if (!messages.TryGetValue(type, out byName)) messages[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(methodName, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			byName[methodName] = found;
			return found;
		}

		internal static bool HasMessage(Component c, string methodName) { return c is MonoBehaviour && Message(c.GetType(), methodName) != null; }

		internal static object Call(Component c, string methodName)
		{
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = Message(c.GetType(), methodName);
			return m == null ? null : Invoke(c, m, null);
		}

		// A script's exception is printed and the loop goes on, as in the engine.
		private static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void LogException(Exception e) { Debug.LogError(e.ToString()); }

		// Coroutines

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			if (body == null) throw new ArgumentNullException("routine");
			if (!owner.owner.isActive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
			return new Coroutine(r);
		}

		private static void Step(Routine r)
		{
			r.lastFrame = frameCount;
			r.resumeAt = 0;
			r.child = null;
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				r.done = true;
				// A routine waiting on this one goes on at once, in the same frame.
				Routine w = r.waiter;
				if (w != null && !w.done && w.child == r && !w.owner.destroyed && w.owner.owner.Live) Step(w);
				return;
			}
			object yielded = r.body.Current;
			WaitForSeconds wait = yielded as WaitForSeconds;
			Coroutine nested = yielded as Coroutine;
			IEnumerator inner = yielded as IEnumerator;
			if (wait != null) r.resumeAt = time + wait.seconds;
			else if (nested != null) r.child = nested.routine;
			else if (inner != null)
			{
				Coroutine started = StartRoutine(r.owner, inner);
				if (started != null) r.child = started.routine;
			}
			if (r.child != null) r.child.waiter = r;
			// null, WaitForFixedUpdate and anything else: the next frame.
		}

		private static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done) continue;
				// Routines stop with their object, as in the engine.
				if (r.owner.destroyed || !r.owner.owner.Live)
				{
					r.done = true;
					continue;
				}
				if (r.lastFrame == frameCount) continue;
				if (r.child != null && !r.child.done) continue;
				if (time + 1E-05 < r.resumeAt) continue;
				Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		// Levels

		internal static void LoadLevelNow(int index)
		{
			ClearScene();
			building = true;
			try
			{
				levelBuilders[index]();
			}
			finally
			{
				building = false;
			}
			foreach (Component c in components.ToArray()) TryAwake(c);
			Sweep();
		}

		private static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.InScene) DestroyNow(go);
			routines.Clear();
			dueDestroys.Clear();
			pressedObject = null;
			pickedObject = null;
			hudHit = null;
			Sweep();
		}

		internal static void Reset()
		{
			ClearScene();
			pendingLevel = -1;
			frameCount = 0;
			time = 0;
			quitRequested = false;
			keysDown.Clear();
			keysHeld.Clear();
			buttonsDown.Clear();
			pendingDown.Clear();
			pendingHeld.Clear();
			pendingButtons.Clear();
			mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
			mouseActions.Clear();
			releaseNext = false;
			Screen.Reset();
			Imgui.Reset();
		}

		// The player loop

		internal static void Frame()
		{
			inFrame = true;
			try
			{
				// Counted in exact steps, so waits of whole steps end on the frame they should.
				time = frameCount * 0.02;
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					LoadLevelNow(level);
				}
				BeginInput();
				StartAll();
				if (pressedObject != null && !mouseDown) MouseMessage(pressedObject, "OnMouseUp");
				if (pressedObject != null && mouseDown) MouseMessage(pressedObject, "OnMouseDown");
				if (pickedObject != null) MouseMessage(pickedObject, "OnMouseDown");
				pickedObject = null;
				Each("Update");
				RunRoutines();
				Each("LateUpdate");
				Imgui.RunPasses();
				EndFrame();
			}
			finally
			{
				inFrame = false;
				frameCount++;
			}
		}

		// Start for every awake, enabled, live script that has not started, until none is left.
		private static void StartAll()
		{
			bool startedAny = true;
			while (startedAny)
			{
				startedAny = false;
				foreach (Component c in components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.awoken || mb.started || mb.destroyed || !mb.enabled || !mb.owner.Live) continue;
					mb.started = true;
					startedAny = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null) StartRoutine(mb, routine);
				}
			}
		}

		private static void Each(string methodName)
		{
			foreach (Component c in components.ToArray())
				if (Runs(c)) Call(c, methodName);
		}

		// A started, enabled script of a live object.
		internal static bool Runs(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			return mb != null && mb.started && !mb.destroyed && mb.enabled && mb.owner.Live;
		}

		private static void MouseMessage(GameObject go, string methodName)
		{
			if (!go.Live) return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) Call(c, methodName);
		}

		private static void EndFrame()
		{
			foreach (KeyValuePair<Object, double> due in dueDestroys.ToArray())
			{
				if (time + 1E-05 < due.Value) continue;
				dueDestroys.Remove(due);
				DestroyNow(due.Key);
			}
			Sweep();
		}

		// Input

		private static void BeginInput()
		{
			keysDown = pendingDown;
			keysHeld = pendingHeld;
			buttonsDown = pendingButtons;
			pendingDown = new HashSet<KeyCode>();
			pendingHeld = new HashSet<KeyCode>();
			pendingButtons = new HashSet<string>();
			Imgui.BeginFrameInput();

			hudHit = null;
			mouseDown = false;
			mouseUp = false;
			bool releasing = releaseNext;
			if (releasing)
			{
				// The frame after a press: the button comes up where it went down.
				releaseNext = false;
				mouseUp = true;
			}
			else
			{
				// Then the mouse moves off, to rest in the corner.
				mousePosition = Vector3.zero;
				pressedObject = null;
			}
			if (mouseActions.Count == 0) return;
			MouseAction next = mouseActions.Peek();
			Rect box = new Rect();
			bool onBox = next.kind == MouseActionKind.Click && Imgui.NoticeAt(next.name, out box);
			// A press waits until the mouse is up again.
			if (releasing && (next.kind == MouseActionKind.Hud || onBox)) return;
			mouseActions.Dequeue();
			if (next.kind == MouseActionKind.Click && !onBox)
			{
				Imgui.click = next.name;
				return;
			}
			if (next.kind == MouseActionKind.Click)
			{
				Press(null, new Vector3(box.x + box.width / 2f, Screen.height - (box.y + box.height / 2f), 0f));
				return;
			}
			GameObject target = GameObject.Find(next.name);
			// A click on a scene object means the one in view: of several with that name, the
			// newest (a client launched into orbit, not its offer original under the offer camera).
			if (next.kind == MouseActionKind.Pick) target = objects.FindLast(go => go.name == next.name && go.Live);
			if (target == null)
			{
				Debug.LogWarning("Host: no active object named '" + next.name + "' to click.");
				return;
			}
			if (next.kind == MouseActionKind.Pick)
			{
				pickedObject = target;
				return;
			}
			GUIElement element = target.GetComponent(typeof(GUIElement)) as GUIElement;
			Vector3 at = Vector3.zero;
			GUITexture picture = element as GUITexture;
			if (picture != null)
			{
				Rect inset = picture.pixelInset;
				Vector3 p = target.transform.position;
				at = new Vector3(p.x * Screen.width + inset.x + inset.width / 2f, p.y * Screen.height + inset.y + inset.height / 2f, 0f);
			}
			Press(target, at);
			hudHit = element;
		}

		private static void Press(GameObject target, Vector3 at)
		{
			mouseDown = true;
			mousePosition = at;
			pressedObject = target;
			releaseNext = true;
		}

		// A KeyCode name ("Return", "LeftShift"; case ignored) or the engine's key name ("return").
		internal static bool TryParseKey(string name, out KeyCode key)
		{
			if (Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key)) return true;
			KeyNames();
			return keyNames.TryGetValue(name, out key);
		}

		/// <summary>The key with the engine's name ("return", "left shift", "up", "a", "1"...).</summary>
		internal static KeyCode KeyByName(string name)
		{
			KeyNames();
			KeyCode key;
			if (name != null && keyNames.TryGetValue(name, out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		private static void KeyNames()
		{
			if (keyNames != null) return;
			keyNames = new Dictionary<string, KeyCode>();
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) keyNames[KeyName(k)] = k;
		}

		private static string KeyName(KeyCode k)
		{
			switch (k)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
				case KeyCode.Minus: return "-";
				case KeyCode.Equals: return "=";
			}
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((int)(k - KeyCode.Alpha0)).ToString(CultureInfo.InvariantCulture);
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + (int)(k - KeyCode.Keypad0) + "]";
			return k.ToString().ToLowerInvariant();
		}
	}
}
