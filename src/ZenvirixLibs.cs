using UnityEngine;

/// <summary>
/// Wrapper of the phone's local notifications and toast messages. There is no phone here, so
/// each one prints what the phone would show.
/// </summary>
public class ZenvirixLibs
{
	private static ZenvirixLibs instance;

	public static ZenvirixLibs getInstance ()
	{
		if (instance == null) {
			instance = new ZenvirixLibs ();
		}
		return instance;
	}

	public void LocalNotification (string title, string appName, string message, int delaySeconds)
	{
		Debug.Log ("Notification in " + delaySeconds + " s: " + appName + " - " + title + ": " + message);
	}

	public void CancelNotification ()
	{
		Debug.Log ("Notifications cancelled");
	}

	public void ToastMessage (string message)
	{
		Debug.Log ("Toast: " + message);
	}
}
