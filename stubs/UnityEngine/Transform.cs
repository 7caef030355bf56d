// Stand-in for Unity's Transform (UnityEngine), see README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Local position, rotation and scale under a parent; world values are computed through the parents
	// (scale is taken per axis, ignoring the skew of rotated non-uniform scales).
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		internal Vector3 lossyScale { get { return m_parent == null ? lscale : Vector3.Mul(m_parent.lossyScale, lscale); } }

		public Vector3 position
		{
			get { return m_parent == null ? lpos : m_parent.position + m_parent.rotation * Vector3.Mul(m_parent.lossyScale, lpos); }
			set { lpos = m_parent == null ? value : Vector3.Div(m_parent.rotation.Inverse * (value - m_parent.position), m_parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? lrot : Quaternion.Mul(m_parent.rotation, lrot); }
			set { lrot = m_parent == null ? value : Quaternion.Mul(m_parent.rotation.Inverse, value); }
		}

		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }

		public void Rotate(Vector3 axis, float angle) { lrot = Quaternion.Mul(lrot, Quaternion.Axis(angle, axis)); }

		internal Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return children.Count; } }

		// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent || value == this) return;
				for (Transform p = value; p != null; p = p.m_parent) if (p == this) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				bool was = go.activeInHierarchy;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = wp; rotation = wr;
				lscale = m_parent == null ? ws : Vector3.Div(ws, m_parent.lossyScale);
				if (was != go.activeInHierarchy) Engine.ActivationChanged(go, !was);
			}
		}

		// A direct child by name ("a/b" walks down). A missing child is made as a blank child of that name.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = t.Child(part);
				if (found == null)
				{
					GameObject b = new GameObject(part);
					b.blank = true;
					b.tr.m_parent = t;
					t.children.Add(b.tr);
					found = b.tr;
				}
				t = found;
			}
			return t;
		}

		public Transform Find(string name) { return FindChild(name); }

		internal Transform Child(string name)
		{
			foreach (Transform c in children) if (!c.destroyed && c.go.name == name) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
