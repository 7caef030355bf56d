// Stand-in for the Unity player itself: the hooks the host program drives the engine with (UnityEngine), see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool button, prevButton;
		static GameObject downOn, hover;
		static Vector3 lastMouse = new Vector3(float.NaN, 0f, 0f);

		public static void RegisterScene(string name, Action build)
		{
			Engine.builders[name] = build;
			if (!Engine.sceneNames.Contains(name)) Engine.sceneNames.Add(name);
		}

		// As Application.LoadLevel: the load happens at the end of the next Frame().
		public static void LoadScene(string name) { Application.LoadLevel(name); }

		// Runs build with Awake/OnEnable held back, then wakes every component it made: blanks, Awake, OnEnable.
		public static void Build(Action build)
		{
			Engine.building++;
			try { build(); }
			finally { Engine.building--; }
			if (Engine.building == 0) Engine.WakePending();
		}

		// One frame of Time.FrameStep (0.02 s) real time, scaled by Time.timeScale.
		public static void Frame() { Engine.Frame(); }

		public static bool QuitRequested { get; set; }

		// The clips AudioSource.PlayOneShot played, for the host to read and clear.
		public static readonly List<string> Sounds = new List<string>();

		public static void PressKey(KeyCode k) { keys.Add(k); }

		// A tap at screen point (x, y) (pixels from the lower left; Screen is 1280x720): runs two frames,
		// the first with the button going down (OnMouseDown to the collider under the point),
		// the second with it going up (OnMouseUp to the same object).
		public static void Touch(float x, float y)
		{
			MousePosition = new Vector3(x, y, 0f);
			MouseButton = true;
			Frame();
			MouseButton = false;
			Frame();
		}

		public static Vector3 MousePosition { get { return Input.mouse; } set { Input.mouse = value; } }

		// Left button held; GetMouseButtonDown/up events happen at the next frame.
		public static bool MouseButton { get { return button; } set { button = value; } }

		// root/child/child, active or not (an active child first); never makes blanks. A blank made for a null field of a component
		// counts as a child of that component's object (named after the field).
		public static GameObject FindPath(string path)
		{
			string[] parts = path.Split('/');
			GameObject at = null;
			foreach (GameObject g in Engine.all)
				if (!g.destroyed && g.tr.m_parent == null && g.owner == null && g.name == parts[0]) { at = g; break; }
			for (int i = 1; i < parts.Length && at != null; i++)
			{
				// Of children with the same name (a list's reused rows), an active one.
				Transform c = null;
				foreach (Transform t in at.tr)
					if (!t.destroyed && t.go.name == parts[i] && (c == null || (!c.go.activeSelf && t.go.activeSelf))) c = t;
				GameObject next = c == null ? null : c.go;
				if (next == null)
					foreach (GameObject b in Engine.Blanks(at)) if (b.name == parts[i]) { next = b; break; }
				at = next;
			}
			return at;
		}

		public static string PathOf(GameObject go)
		{
			if ((object)go == null) return null;
			string p = go.name;
			Transform t = go.tr;
			for (; t.m_parent != null; t = t.m_parent) p = t.m_parent.go.name + "/" + p;
			return t.go.owner != null ? PathOf(t.go.owner) + "/" + p : p;
		}

		// The rule for blank placeholders and for which classes' state Instantiate copies whole.
		public static bool IsEnginePluginType(Type t)
		{
			bool r;
			lock (plugin) if (plugin.TryGetValue(t, out r)) return r;
			r = IsPlugin(t);
			lock (plugin) plugin[t] = r;
			return r;
		}

		static readonly Dictionary<Type, bool> plugin = new Dictionary<Type, bool>();

		static bool IsPlugin(Type t)
		{
			while (t.IsNested) t = t.DeclaringType;
			string ns = t.Namespace ?? "";
			if (ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "Fungus" || ns == "PathologicalGames" || ns.StartsWith("GooglePlayGames")
				|| ns == "OnePF" || ns.StartsWith("GoogleMobileAds"))
				return true;
			if (ns != "") return false;
			string n = t.Name;
			return n.StartsWith("tk2d") || n.StartsWith("LeanTween") || n.StartsWith("LT") || n == "iTween" || n.StartsWith("Everyplay") || n.StartsWith("FB")
				|| n == "UniWebView" || n == "SqliteDatabase" || n == "DataTable" || n == "DataRow";
		}

		// ---- input, called by the frame loop ----

		internal static void BeginInput()
		{
			Input.keysDown.Clear();
			Input.keysDown.UnionWith(keys);
			keys.Clear();
			Input.buttonDown = button && !prevButton;
			Input.buttonUp = !button && prevButton;
			Input.button = button;
			prevButton = button;
		}

		// OnMouseEnter/Exit when the object under the mouse changes, OnMouseDown on press, OnMouseDrag while held, OnMouseUp on release
		// (to the object that got the press).
		internal static void MouseEvents()
		{
			if (Input.buttonDown || Input.buttonUp || Input.mouse != lastMouse)
			{
				lastMouse = Input.mouse;
				GameObject under = Camera.ObjectUnder(Input.mouse);
				if (under != hover)
				{
					if (hover != null) Engine.Broadcast(hover, m => m.OnMouseExit, null);
					hover = under;
					if (hover != null) Engine.Broadcast(hover, m => m.OnMouseEnter, null);
				}
			}
			if (Input.buttonDown)
			{
				downOn = hover;
				if (downOn != null) Engine.Broadcast(downOn, m => m.OnMouseDown, null);
			}
			else if (Input.button && downOn != null) Engine.Broadcast(downOn, m => m.OnMouseDrag, null);
			if (Input.buttonUp && downOn != null)
			{
				GameObject g = downOn;
				downOn = null;
				Engine.Broadcast(g, m => m.OnMouseUp, null);
			}
		}
	}
}
