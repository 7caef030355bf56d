// Stand-in for Unity's Camera (UnityEngine), see README.
using System;

namespace UnityEngine
{
	// Orthographic, looking along +z, rotation ignored for the mapping: the screen's centre is the camera's x,y and
	// Screen.height pixels span 2 * orthographicSize world units (the same scale on x). Screen z is the distance from the camera.
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera tagged "MainCamera" on an active object (as Unity; the host tags it).
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras.ToArray())
					if (c.Live && c.go.tag == "MainCamera") return c;
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return Map(transform.position, orthographicSize, position); }

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward); }

		static Vector3 Map(Vector3 cam, float size, Vector3 s)
		{
			float k = 2f * size / Screen.height;
			return new Vector3(cam.x + (s.x - Screen.width / 2f) * k, cam.y + (s.y - Screen.height / 2f) * k, cam.z + s.z);
		}

		// The object whose collider (2D, or 3D box/sphere) is under a screen point, seen through any live camera
		// that is not a blank placeholder (or, with none, a camera at the origin of size 5); among several, the nearest one (smallest world z).
		internal static GameObject ObjectUnder(Vector3 screen)
		{
			GameObject best = null;
			float bestZ = float.MaxValue;
			Camera[] cams = Engine.cameras.FindAll(c => c.Live && !c.go.blank).ToArray();
			int n = Math.Max(cams.Length, 1);
			for (int i = 0; i < n; i++)
			{
				Vector3 p = cams.Length > 0 ? cams[i].ScreenToWorldPoint(screen) : Map(Vector3.zero, 5f, screen);
				foreach (GameObject g in Engine.all.ToArray())
				{
					if (g.destroyed || g.tr.position.z > bestZ || !g.activeInHierarchy) continue;
					foreach (Component c in g.comps)
					{
						Collider2D c2 = c as Collider2D;
						Collider c3 = c as Collider;
						if ((c2 != null && c2.m_enabled && c2.OverlapPoint(p)) || (c3 != null && c3.enabled && c3.ContainsXY(p)))
						{
							best = g;
							bestZ = g.tr.position.z;
							break;
						}
					}
				}
			}
			return best;
		}
	}
}
