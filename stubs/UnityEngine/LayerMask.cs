// Stand-in for Unity's LayerMask (UnityEngine), see README.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Bit i stands for layer i. Layers are named: Unity's built-in ones, then any other name gets the next free number from 8.
		internal int m_Mask;

		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int n;
			if (!layers.TryGetValue(layerName, out n))
			{
				n = 8 + layers.Count - 5;
				if (n > 31) return -1;
				layers[layerName] = n;
			}
			return n;
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		// The inspector's value: the host sets scene masks with it.
		public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
	}
}
