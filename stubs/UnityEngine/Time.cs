// Stand-in for Unity's Time (UnityEngine), see README.
namespace UnityEngine
{
	// The host's clock: every EngineHost.Frame() is one step of FrameStep real seconds, scaled by timeScale.
	public static class Time
	{
		internal const float FrameStep = 0.02f;
		internal static double now, real;
		static float scale = 1f;

		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float time { get { return (float)now; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
	}
}
