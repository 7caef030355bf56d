// Stand-in for Unity's GameObject (UnityEngine), see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool self = true;
		internal bool keep;          // DontDestroyOnLoad (set on roots)
		internal bool blank;         // stands for something a scene or prefab held: GetComponent adds engine/plug-in types
		internal GameObject owner;   // a blank made for a null field of a component on owner: a root that Find skips, which counts
		internal List<GameObject> blanks;  // as under its owner for activity, paths, Instantiate and Destroy (see Engine.Blank)
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf { get { return self; } }
		internal bool activeInHierarchy
		{
			get
			{
				for (GameObject g = this; g != null; g = g.tr.m_parent != null ? g.tr.m_parent.go : g.owner) if (!g.self) return false;
				return !destroyed;
			}
		}

		public int layer { get; set; }
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }

		// Awake/OnEnable/OnDisable go to the components whose activeInHierarchy changes; coroutines stop on deactivation.
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		// null when absent, except on a blank object, which gets engine and plug-in components on demand.
		public T GetComponent<T>()
		{
			for (int i = 0; i < comps.Count; i++)
			{
				object c = comps[i];
				if (c is T && !comps[i].destroyed) return (T)c;
			}
			if (blank && !destroyed && EngineHost.IsEnginePluginType(typeof(T)) && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
				return (T)(object)AddComponent(typeof(T));
			return default(T);
		}

		// This object and its descendants, active ones only (as Unity's default).
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			if (activeInHierarchy) Collect(tr, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list)
		{
			foreach (Component c in t.go.comps) if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform ch in t.children) if (ch.go.self) Collect(ch, list);
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		// Active objects by name; a name with '/' is a path from a root.
		public static GameObject Find(string name) { return Engine.Find(name); }
	}
}
