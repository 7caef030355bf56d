// Stand-in for Unity's Random (UnityEngine), see README.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// max exclusive, as Unity's integer Range
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		// both ends inclusive
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
