using UnityEngine;

/// <summary>
/// Keeps the screenshot thumbnail of the Everyplay recording; a new recording hides the old one.
/// </summary>
public class NaitoThumbnailPool : MonoBehaviour
{
	public GameObject screenshotThumbnail;

	public void Setup()
	{
		HideScreenshotThumbnail();
	}

	public void OnRecordingStarted()
	{
		HideScreenshotThumbnail();
	}

	public void HideScreenshotThumbnail()
	{
		if (screenshotThumbnail != null) {
			screenshotThumbnail.SetActive(false);
		}
	}
}
