// Stand-in for Unity's Rect and Ray (UnityEngine), see README.
namespace UnityEngine
{
	/// <summary>
	/// Holds only x and y, unlike Unity's fuller Rect.
	/// </summary>
	public struct Rect
	{
		float m_x, m_y;
		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
	}

	public struct Ray
	{
		Vector3 origin, direction;
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; direction.Normalize(); this.direction = direction; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}
}
