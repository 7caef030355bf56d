// Stand-in for 2D Toolkit's tk2dUILayout and tk2dUILayoutContainerSizer, see README.
using UnityEngine;

// A layout's box in its local space (one unit square unless reshaped); the lists read its height as their row stride.
// Refresh moves nothing: no child is registered as a layout item here.
public class tk2dUILayout : MonoBehaviour
{
	Vector3 bMin = new Vector3(0f, -1f, 0f), bMax = new Vector3(1f, 0f, 0f);

	public Vector3 GetMinBounds() { return bMin; }
	public Vector3 GetMaxBounds() { return bMax; }

	public void Reshape(Vector3 dMin, Vector3 dMax, bool updateChildren)
	{
		bMin = bMin + dMin;
		bMax = bMax + dMax;
	}

	public void Refresh() { }
}

public class tk2dUILayoutContainerSizer : tk2dUILayout
{
	public bool expand;
	public bool horizontal;
}
