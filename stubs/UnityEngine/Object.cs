// Stand-in for Unity's Object (UnityEngine), see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A destroyed object compares equal to null, as in Unity.
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		string m_name = "";
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value ?? ""; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		// Keeps the object's root (and all under it) when a level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = Engine.GameObjectOf(target);
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		// Components on active objects only, as Unity.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.FindComponents(type)) return c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.FindComponents(typeof(T))) list.Add((T)(object)c);
			return list.ToArray();
		}

		// A copy at the root with the original's position and rotation; its name gets "(Clone)".
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return exists != null; }

		internal Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			o.id = ++lastId;
			o.name = name + "(Clone)";
			return o;
		}

		public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
