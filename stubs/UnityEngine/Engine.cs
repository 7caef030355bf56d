// Stand-in for Unity's player loop, object lifecycle and messaging (UnityEngine internals), see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The engine's state and the frame loop that EngineHost drives. Internal: the game sees only Unity's members.
	internal static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Component> bodies = new List<Component>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static string loadedScene, pendingScene;
		internal static GameObject constructing;
		internal static int building, frameCount;
		static bool dirty;
		static double fixedAcc;

		sealed class Inv { public MonoBehaviour mb; public string name; public double due; public float rate; }

		// ---- objects and components ----

		internal static void Register(GameObject go) { all.Add(go); }

		internal static GameObject GameObjectOf(Object o)
		{
			GameObject go = o as GameObject;
			if ((object)go != null) return go;
			Component c = o as Component;
			return (object)c == null ? null : c.go;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if ((object)go == null || type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.types)
					if (t != null && !Has(go, t)) AddComponent(go, t);
			Component c = Create(go, type);
			if (building > 0) pending.Add(c);
			else Wake(c);
			return c;
		}

		static bool Has(GameObject go, Type t)
		{
			foreach (Component c in go.comps) if (t.IsInstanceOfType(c) && !c.destroyed) return true;
			return false;
		}

		static Component Create(GameObject go, Type type)
		{
			GameObject outer = constructing;
			constructing = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { constructing = outer; }
			c.go = go;
			go.comps.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Collider2D) colliders2D.Add((Collider2D)c);
			if (c is Camera) cameras.Add((Camera)c);
			if (c is Rigidbody || c is Rigidbody2D) bodies.Add(c);
			return c;
		}

		// Outside a build, a new component wakes at once: blanks for its null fields, then Awake and OnEnable if its object is active.
		static void Wake(Component c)
		{
			FillBlanks(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.awake && !mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
		}

		internal static void WakePending()
		{
			while (pending.Count > 0)
			{
				Component[] list = pending.ToArray();
				pending.Clear();
				foreach (Component c in list) if (!c.destroyed) FillBlanks(c);
				foreach (Component c in list)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.awake && !mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
				}
			}
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.awake)
			{
				mb.awake = true;
				Message(mb, mb.msgs.Awake);
			}
			if (mb.m_enabled && !mb.destroyed && mb.go.activeInHierarchy) Message(mb, mb.msgs.OnEnable);
		}

		// go's activeInHierarchy became `now`; the same goes for every descendant whose own flag is on.
		internal static void ActivationChanged(GameObject go, bool now)
		{
			foreach (Component c in go.comps.ToArray())
			{
				if (go.activeInHierarchy != now) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				if (now)
				{
					if (building > 0 && !mb.awake) { if (!pending.Contains(mb)) pending.Add(mb); }
					else Activate(mb);
				}
				else
				{
					StopCoroutines(mb, null, null);
					if (mb.awake && mb.m_enabled) Message(mb, mb.msgs.OnDisable);
				}
			}
			foreach (Transform ch in go.tr.children.ToArray())
				if (ch.go.self && !ch.go.destroyed) ActivationChanged(ch.go, now);
			foreach (GameObject b in Blanks(go))
				if (b.self) ActivationChanged(b, now);
		}

		// ---- blank placeholders ----

		static bool IsCore(Type t) { return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object); }

		static readonly Dictionary<Type, FieldInfo[]> blankFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, KeyValuePair<FieldInfo, bool>[]> copyFields = new Dictionary<Type, KeyValuePair<FieldInfo, bool>[]>();

		// A game component's null public or [SerializeField] field of an engine or plug-in type gets a blank (see DESIGN.md).
		static void FillBlanks(Component c)
		{
			Type ct = c.GetType();
			FieldInfo[] fs;
			if (!blankFields.TryGetValue(ct, out fs))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				if (!EngineHost.IsEnginePluginType(ct))
					for (Type t = ct; t != null && !IsCore(t); t = t.BaseType)
						if (!EngineHost.IsEnginePluginType(t))
							foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							{
								Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
								if (Serialized(f) && typeof(Object).IsAssignableFrom(ft) && EngineHost.IsEnginePluginType(ft)) list.Add(f);
							}
				blankFields[ct] = fs = list.ToArray();
			}
			foreach (FieldInfo f in fs)
			{
				if (f.GetValue(c) != null) continue;
				// Unity leaves such a field unassigned. Here it is filled instead: for a null
				// field AudioSource sfx, if IsEnginePluginType accepts AudioSource, Blank makes a
				// new root GameObject named sfx, owned by c's object, and adds an AudioSource to
				// it. An array field of such a type gets an empty array.
				object v = Blank(f.FieldType, f.Name, c.go);
				if (v != null) f.SetValue(c, v);
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		static void Own(GameObject owner, GameObject blank)
		{
			blank.owner = owner;
			if (owner.blanks == null) owner.blanks = new List<GameObject>();
			owner.blanks.Add(blank);
		}

		// Owned blanks that are still roots (the game may have moved one into a tree).
		internal static IEnumerable<GameObject> Blanks(GameObject go)
		{
			if (go.blanks != null)
				foreach (GameObject b in go.blanks.ToArray())
					if (!b.destroyed && b.tr.m_parent == null) yield return b;
		}

		static object Blank(Type type, string name, GameObject owner)
		{
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				return typeof(Object).IsAssignableFrom(et) && EngineHost.IsEnginePluginType(et) ? Array.CreateInstance(et, 0) : null;
			}
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || !EngineHost.IsEnginePluginType(type)) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = new GameObject(name);
				g.blank = true;
				Own(owner, g);
				if (type == typeof(GameObject)) return g;
				return type == typeof(Transform) ? g.tr : g.AddComponent(type);
			}
			try
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			catch (MissingMethodException) { return null; }
		}

		// ---- messages ----

		// Message methods of a type, found by name (public or not, inherited too) and cached.
		internal sealed class Msgs
		{
			static readonly Dictionary<Type, Msgs> types = new Dictionary<Type, Msgs>();
			static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> named = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
			/// <summary>
			/// Unity also sends messages that are not listed here, among them OnDestroy,
			/// OnCollisionExit2D, OnTriggerStay2D and OnMouseOver. They get no slot, so Message and
			/// Broadcast, which take one of these fields, cannot deliver them, though SendMessage
			/// by name still reaches such a method.
			/// </summary>
			internal MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable,
				OnMouseDown, OnMouseUp, OnMouseEnter, OnMouseExit, OnMouseDrag, OnTriggerEnter2D, OnTriggerExit2D, OnCollisionEnter2D;

			internal static Msgs Of(Type t)
			{
				Msgs m;
				lock (types)
				{
					if (types.TryGetValue(t, out m)) return m;
					m = new Msgs();
					foreach (FieldInfo f in typeof(Msgs).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
						f.SetValue(m, Find(t, f.Name, -1));
					types[t] = m;
				}
				return m;
			}

			internal static MethodInfo[] All(Type type, string name)
			{
				KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
				MethodInfo[] r;
				lock (named)
				{
					if (named.TryGetValue(key, out r)) return r;
					List<MethodInfo> list = new List<MethodInfo>();
					for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
								list.Add(m);
					named[key] = r = list.ToArray();
				}
				return r;
			}

			// argc -1: any (0 or 1 parameters), preferring the most derived.
			internal static MethodInfo Find(Type type, string name, int argc)
			{
				foreach (MethodInfo m in All(type, name))
					if (argc < 0 || m.GetParameters().Length == argc) return m;
				return null;
			}
		}

		internal static bool Message(MonoBehaviour mb, MethodInfo m, object arg = null)
		{
			if (m == null) return false;
			Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
			return true;
		}

		// Exceptions in the game's code are logged and the frame goes on, as in Unity.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		internal static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }

		// To every MonoBehaviour of an active object, enabled or not: its method of that name taking the value
		// (when one is given and fits) or taking nothing.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			int found = 0;
			if (!go.destroyed && go.activeInHierarchy)
				foreach (Component c in go.comps.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null || mb.destroyed) continue;
					MethodInfo[] ms = Msgs.All(mb.GetType(), name);
					MethodInfo pick = null;
					foreach (MethodInfo m in ms)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
						if (ps.Length == 0 && pick == null) pick = m;
					}
					if (pick == null) continue;
					found++;
					Call(mb, pick, pick.GetParameters().Length == 1 ? new[] { value } : null);
				}
			if (found == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + EngineHost.PathOf(go) + ")");
		}

		// A physics or mouse message to every awake MonoBehaviour of the object.
		internal static void Broadcast(GameObject go, Func<Msgs, MethodInfo> which, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && mb.awake) Message(mb, which(mb.msgs), arg);
			}
		}

		// ---- finding ----

		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				GameObject g = EngineHost.FindPath(name.TrimStart('/'));
				return g != null && g.activeInHierarchy && g.owner == null ? g : null;
			}
			foreach (GameObject g in all)
				if (!g.destroyed && g.name == name && g.tr.root.go.owner == null && g.activeInHierarchy) return g;
			return null;
		}

		internal static IEnumerable<Component> FindComponents(Type type)
		{
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = GameObjectOf(original);
			if ((object)src == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			GameObject clone;
			building++;
			try
			{
				clone = CloneTree(src, null, map);
				clone.name = src.name + "(Clone)";
				clone.tr.localPosition = position ?? src.tr.position;
				clone.tr.localRotation = rotation ?? src.tr.rotation;
				foreach (KeyValuePair<Object, Object> e in map)
					if (e.Key is Component && !(e.Key is Transform)) CopyFields(e.Key, e.Value, map);
			}
			finally { building--; }
			if (building == 0) WakePending();
			return map[original];
		}

		sealed class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return o.id; }
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.self = src.self;
			g.layer = src.layer;
			g.tag = src.tag;
			g.blank = src.blank;
			map[src] = g;
			map[src.tr] = g.tr;
			g.tr.localPosition = src.tr.localPosition;
			g.tr.localRotation = src.tr.localRotation;
			g.tr.localScale = src.tr.localScale;
			if (parent != null) { g.tr.m_parent = parent; parent.children.Add(g.tr); }
			foreach (Component c in src.comps.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component n = Create(g, c.GetType());
				pending.Add(n);
				map[c] = n;
				if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
			}
			foreach (Transform ch in src.tr.children.ToArray())
				if (!ch.destroyed) CloneTree(ch.go, g.tr, map);
			foreach (GameObject b in Blanks(src)) Own(g, CloneTree(b, null, map));
			return g;
		}

		// Unity copies the serialized fields: public or [SerializeField] ones of the game's classes; for engine and
		// plug-in classes (whose inspector state is private here) every field but delegates. References into the
		// copied tree are remapped; arrays, lists and [Serializable] classes are copied; other objects are kept;
		// other class instances are shared by a plug-in's fields and left to the constructor in the game's.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			Type ct = from.GetType();
			KeyValuePair<FieldInfo, bool>[] fs;
			if (!copyFields.TryGetValue(ct, out fs))
			{
				List<KeyValuePair<FieldInfo, bool>> list = new List<KeyValuePair<FieldInfo, bool>>();
				for (Type t = ct; t != null && !IsCore(t); t = t.BaseType)
				{
					bool plugin = EngineHost.IsEnginePluginType(t);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (plugin || Serialized(f)))
							list.Add(new KeyValuePair<FieldInfo, bool>(f, plugin));
				}
				copyFields[ct] = fs = list.ToArray();
			}
			foreach (KeyValuePair<FieldInfo, bool> f in fs)
			{
				object v = f.Key.GetValue(from), c;
				if (CopyValue(v, map, depth, out c)) f.Key.SetValue(to, c);
				else if (f.Value) f.Key.SetValue(to, v);   // a plug-in's other references are shared
			}
		}

		static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = v;
			// A null array, List or [Serializable] class value reaches the clone as null. Unity's
			// serializer would give the clone an empty array or list, or a new instance, for such
			// a serialized field.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			Object o = v as Object;
			if ((object)o != null) { Object r; if (map.TryGetValue(o, out r)) copy = r; return true; }
			if (v is Delegate || depth > 7) return false;
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return false;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; na.SetValue(CopyValue(a.GetValue(i), map, depth + 1, out e) ? e : a.GetValue(i), i); }
				copy = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) { object e; nl.Add(CopyValue(item, map, depth + 1, out e) ? e : item); }
				copy = nl;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) n = ctor.Invoke(null);
				CopyFields(v, n, map, depth + 1);
				copy = n;
				return true;
			}
			return false;
		}

		// ---- destroying ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0f) delayed.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
			else toDestroy.Add(obj);
		}

		/// <summary>
		/// Only OnDisable reaches the destroyed scripts, through ActivationChanged when a whole
		/// object goes. No OnDestroy is sent, unlike Unity, which calls it after OnDisable.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if ((object)go != null)
			{
				if (go.activeInHierarchy) ActivationChanged(go, false);
				if (go.tr.m_parent != null) go.tr.m_parent.children.Remove(go.tr);
				MarkDestroyed(go);
			}
			else if ((object)c != null)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					StopCoroutines(mb, null, null);
					CancelInvokes(mb);
					if (mb.awake && mb.m_enabled && mb.go.activeInHierarchy) Message(mb, mb.msgs.OnDisable);
				}
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else obj.destroyed = true;
			dirty = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.comps)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) { StopCoroutines(mb, null, null); CancelInvokes(mb); }
			}
			foreach (Transform ch in go.tr.children) MarkDestroyed(ch.go);
			foreach (GameObject b in Blanks(go)) MarkDestroyed(b);
		}

		static void EndOfFrameDestroy()
		{
			for (int i = delayed.Count - 1; i >= 0; i--)
				if (delayed[i].Value <= Time.now + 1e-6) { toDestroy.Add(delayed[i].Key); delayed.RemoveAt(i); }
			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (!dirty) return;
			dirty = false;
			all.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders2D.RemoveAll(b => b.destroyed);
			cameras.RemoveAll(b => b.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			routines.RemoveAll(r => r.done);
		}

		// ---- scenes ----

		static bool Kept(GameObject root)
		{
			if (root.keep) return true;
			return root.owner != null && !root.owner.destroyed && Kept(root.owner.tr.root.go);
		}

		static void LoadNow(string name)
		{
			Action build;
			if (!builders.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no builder registered"); return; }
			foreach (GameObject g in all.ToArray())
				if (g.tr.m_parent == null && !g.destroyed && !Kept(g)) DestroyNow(g);
			EndOfFrameDestroy();
			loadedScene = name;
			EngineHost.Build(build);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = name };
			routines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = frameCount;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || co.done) { co.done = true; return; }
			co.wait = co.routine.Current;
			WaitForSeconds w = co.wait as WaitForSeconds;
			if (w != null) co.until = Time.now + w.seconds;
		}

		static readonly Dictionary<Type, PropertyInfo> isDone = new Dictionary<Type, PropertyInfo>();

		// null: next frame; WaitForSeconds: scaled time; a Coroutine: until it ends; anything with a bool isDone
		// property (public or not, e.g. WWW): until it is true; anything else: next frame.
		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.now >= co.until - 1e-6;
			if (w is Coroutine) return ((Coroutine)w).done;
			PropertyInfo p;
			Type t = w.GetType();
			if (!isDone.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				isDone[t] = p;
			}
			return p == null || (bool)p.GetValue(w);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in routines.ToArray())
				if (!co.done && co.frame != frameCount && Ready(co)) Step(co);
			routines.RemoveAll(r => r.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in routines)
				if (co.owner == (object)mb && (name == null || co.methodName == name) && (routine == null || co.routine == routine)) co.done = true;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			invokes.Add(new Inv { mb = mb, name = name, due = Time.now + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name = null) { invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name)); }

		static void RunInvokes()
		{
			foreach (Inv i in invokes.ToArray())
			{
				while (!i.mb.destroyed && invokes.Contains(i) && Time.now >= i.due - 1e-6)
				{
					if (i.rate > 0f) i.due += i.rate;
					else invokes.Remove(i);
					MethodInfo m = Msgs.Find(i.mb.GetType(), i.name, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
					else Call(i.mb, m, null);
				}
				if (i.mb.destroyed) invokes.Remove(i);
			}
		}

		// ---- the frame ----

		static bool Runs(MonoBehaviour mb) { return mb.started && mb.Live; }

		static void Phase(MonoBehaviour[] list, Func<Msgs, MethodInfo> which)
		{
			foreach (MonoBehaviour mb in list)
			{
				MethodInfo m = which(mb.msgs);
				if (m != null && Runs(mb)) Message(mb, m);
			}
		}

		internal static void Frame()
		{
			frameCount++;
			// No clock is read. Every frame adds exactly Time.FrameStep, scaled for game time and
			// unscaled for Time.real, so deltaTime only changes when timeScale does, whereas Unity
			// measures each frame's real length.
			float dt = Time.FrameStep * Time.timeScale;
			Time.now += dt;
			Time.real += Time.FrameStep;
			Time.deltaTime = dt;
			EngineHost.BeginInput();
			// components made later in this frame start (and update) from the next frame on
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
				if (!mb.started && mb.awake && mb.Live)
				{
					mb.started = true;
					Message(mb, mb.msgs.Start);
				}
			fixedAcc += dt;
			if (Time.fixedDeltaTime > 0f)
				while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
				{
					fixedAcc -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Phase(list, m => m.FixedUpdate);
					Physics2D.Step(Time.fixedDeltaTime);
				}
			Time.deltaTime = dt;
			EngineHost.MouseEvents();
			Phase(list, m => m.Update);
			RunCoroutines();
			RunInvokes();
			Phase(list, m => m.LateUpdate);
			EndOfFrameDestroy();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadNow(s);
			}
		}
	}
}
