// Stand-in for Unity's Input (UnityEngine), see README.
using System.Collections.Generic;

namespace UnityEngine
{
	// Fed by the host (EngineHost.PressKey/Touch/MousePosition/MouseButton). A "down" lasts for exactly one frame.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool button, buttonDown, buttonUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static Vector3 mousePosition { get { return mouse; } }
	}
}
