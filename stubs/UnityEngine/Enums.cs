// Stand-in for Unity's enums RuntimePlatform, SendMessageOptions, KeyCode, ForceMode, TextAnchor, TextAlignment, ConnectionTesterStatus (UnityEngine), see README.
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum KeyCode { Escape = 27 }

	public enum ForceMode { Acceleration = 5 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left }

	public enum ConnectionTesterStatus { Undetermined = -2 }
}
