// Stand-in for Unity's Collider, BoxCollider, SphereCollider, Collision and their 2D kinds (UnityEngine), see README.
using System;

namespace UnityEngine
{
	// 3D colliders only take part in mouse picking: an axis-aligned box (or a sphere of radius 0.5) around the transform, scaled.
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		internal virtual Vector2 Half { get { return new Vector2(0f, 0f); } }

		internal bool ContainsXY(Vector3 p)
		{
			Vector3 c = transform.position, s = transform.lossyScale;
			Vector2 h = Half;
			return Math.Abs(p.x - c.x) <= h.x * Math.Abs(s.x) && Math.Abs(p.y - c.y) <= h.y * Math.Abs(s.y);
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector2 Half { get { return new Vector2(size.x / 2f, size.y / 2f); } }
	}

	public sealed class SphereCollider : Collider
	{
		internal override Vector2 Half { get { return new Vector2(0.5f, 0.5f); } }
	}

	// A 2D collider is an axis-aligned box or a circle at its transform's position plus offset, scaled by the transform (rotation ignored).
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		internal virtual bool Circle { get { return false; } }
		internal virtual Vector2 Extent { get { return new Vector2(0f, 0f); } }

		// centre and half size (x = radius for a circle)
		internal void Shape(out Vector2 c, out Vector2 h)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			c = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
			Vector2 e = Extent;
			if (Circle) { float r = e.x * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); h = new Vector2(r, r); }
			else h = new Vector2(e.x * Math.Abs(s.x), e.y * Math.Abs(s.y));
		}

		public bool OverlapPoint(Vector2 point) { return TouchesCircle(point, 0f); }

		internal bool TouchesCircle(Vector2 p, float r)
		{
			Vector2 c, h;
			Shape(out c, out h);
			return Touch(Circle, c, h, true, p, new Vector2(r, r));
		}

		// shapes given: centre c and half size h of this one, oc/oh of the other
		internal static bool Touch(bool circle, Vector2 c, Vector2 h, bool oCircle, Vector2 oc, Vector2 oh)
		{
			if (circle && oCircle) return (oc - c).SqrMag <= (h.x + oh.x) * (h.x + oh.x);
			if (circle || oCircle)
			{
				Vector2 p = circle ? c : oc, bc = circle ? oc : c, bh = circle ? oh : h;
				float r = circle ? h.x : oh.x;
				float dx = Math.Max(Math.Abs(p.x - bc.x) - bh.x, 0f), dy = Math.Max(Math.Abs(p.y - bc.y) - bh.y, 0f);
				return dx * dx + dy * dy <= r * r;
			}
			return Math.Abs(c.x - oc.x) <= h.x + oh.x && Math.Abs(c.y - oc.y) <= h.y + oh.y;
		}

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
					foreach (Component k in t.go.comps) if (k is Rigidbody2D && !k.destroyed) return (Rigidbody2D)k;
				return null;
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
		internal override Vector2 Extent { get { return new Vector2(size.x / 2f, size.y / 2f); } }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override bool Circle { get { return true; } }
		internal override Vector2 Extent { get { return new Vector2(radius, radius); } }
	}

	// Only the parameter type of a message the engine never sends (no 3D collisions here).
	public class Collision
	{
		public GameObject gameObject { get; private set; }
	}

	public class Collision2D
	{
		internal Collision2D(GameObject go) { gameObject = go; }
		public GameObject gameObject { get; private set; }
	}
}
