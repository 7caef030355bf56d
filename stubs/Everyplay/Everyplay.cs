// Stand-in for the Everyplay video recording plug-in, see README.
using UnityEngine;

// Recording is not supported here: nothing is recorded, and the calls the game makes anyway do nothing.
public class Everyplay : MonoBehaviour
{
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void UploadDidStartDelegate(int videoId);
	public delegate void UploadDidProgressDelegate(int videoId, float progress);
	public delegate void UploadDidCompleteDelegate(int videoId);

	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event UploadDidStartDelegate UploadDidStart;
	public static event UploadDidProgressDelegate UploadDidProgress;
	public static event UploadDidCompleteDelegate UploadDidComplete;

	public static bool IsSupported()
	{
		// This stub always gives false, unlike Everyplay, which reports whether the device can
		// record.
		return false;
	}

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static bool IsRecording()
	{
		return false;
	}

	public static void StartRecording()
	{
	}

	public static void StopRecording()
	{
	}

	public static void PauseRecording()
	{
	}

	public static void ResumeRecording()
	{
	}

	public static void TakeThumbnail()
	{
	}

	public static void PlayLastRecording()
	{
		Debug.Log("Everyplay: no recording");
	}

	public static void Show()
	{
		Debug.Log("Everyplay: no recording");
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: no recording");
	}
}
