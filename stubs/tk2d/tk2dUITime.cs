// Stand-in for 2D Toolkit's tk2dUITime, see README.
using UnityEngine;

// Unscaled time: it keeps running while Time.timeScale is 0.
public static class tk2dUITime
{
	// The real time one frame takes (the engine's fixed frame step).
	public static float deltaTime { get { return Time.FrameStep; } }
}
