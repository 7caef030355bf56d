// Stand-in for Unity's Physics2D (UnityEngine), see README.
using System.Collections.Generic;

namespace UnityEngine
{
	// Queries over the live 2D colliders, and each fixed step: bodies move, then contacts are found between pairs where
	// at least one side has a Rigidbody2D (on its object or a parent). A new contact sends both OnTriggerEnter2D(other collider)
	// and OnCollisionEnter2D(Collision2D) to both objects (there is no isTrigger here: each class answers the one it has);
	// a contact that ends (apart, disabled, deactivated or destroyed) sends OnTriggerExit2D to the sides still alive.
	public static class Physics2D
	{
		static Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

		static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.go.layer)) != 0; }

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Engine.colliders2D.ToArray())
				if (c.Live && InMask(c, layerMask) && c.TouchesCircle(point, radius)) return c;
			return null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Engine.colliders2D.ToArray())
				if (c.Live && InMask(c, layerMask) && c.TouchesCircle(point, radius)) list.Add(c);
			return list.ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (Component c in Engine.bodies.ToArray())
				if (!c.destroyed && c.go.activeInHierarchy)
				{
					if (c is Rigidbody2D) ((Rigidbody2D)c).Step(dt);
					else ((Rigidbody)c).Step(dt);
				}
			List<Collider2D> live = Engine.colliders2D.FindAll(c => c.Live);
			int n = live.Count;
			Rigidbody2D[] body = new Rigidbody2D[n];
			Vector2[] cs = new Vector2[n], hs = new Vector2[n];
			List<int> moving = new List<int>();
			for (int i = 0; i < n; i++) if ((object)(body[i] = live[i].Body) != null) moving.Add(i);
			if (moving.Count > 0) for (int i = 0; i < n; i++) live[i].Shape(out cs[i], out hs[i]);
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			foreach (int i in moving)
				for (int j = 0; j < n; j++)
				{
					if (j == i || (object)body[i] == body[j] || ((object)body[j] != null && j < i)) continue;
					if (!Collider2D.Touch(live[i].Circle, cs[i], hs[i], live[j].Circle, cs[j], hs[j])) continue;
					Collider2D a = live[i], b = live[j];
					if (a.id > b.id) { Collider2D x = a; a = b; b = x; }
					long key = ((long)a.id << 32) | (uint)b.id;
					Collider2D[] pair;
					now[key] = contacts.TryGetValue(key, out pair) ? pair : new[] { a, b };
				}
			Dictionary<long, Collider2D[]> before = contacts;
			contacts = now;
			foreach (KeyValuePair<long, Collider2D[]> e in now)
				if (!before.ContainsKey(e.Key))
				{
					Collider2D a = e.Value[0], b = e.Value[1];
					Engine.Broadcast(a.go, m => m.OnTriggerEnter2D, b);
					Engine.Broadcast(a.go, m => m.OnCollisionEnter2D, new Collision2D(b.go));
					Engine.Broadcast(b.go, m => m.OnTriggerEnter2D, a);
					Engine.Broadcast(b.go, m => m.OnCollisionEnter2D, new Collision2D(a.go));
				}
			foreach (KeyValuePair<long, Collider2D[]> e in before)
				if (!now.ContainsKey(e.Key))
				{
					Collider2D a = e.Value[0], b = e.Value[1];
					if (!a.go.destroyed) Engine.Broadcast(a.go, m => m.OnTriggerExit2D, b);
					if (!b.go.destroyed) Engine.Broadcast(b.go, m => m.OnTriggerExit2D, a);
				}
		}
	}
}
