// Stand-in for Unity's Renderer, ParticleSystem and GUIText (UnityEngine), see README.
namespace UnityEngine
{
	// Nothing is drawn; the values are kept.
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public float duration { get { return 5f; } }
		public int maxParticles { get; set; } = 1000;
		public float startLifetime { get; set; } = 5f;
		public void Play() { }
	}

	public sealed class GUIText : Behaviour
	{
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public Vector2 pixelOffset { get; set; }
		public string text { get; set; } = "";
	}
}
