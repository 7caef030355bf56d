/*
 * Wraps the Everyplay recording SDK for the game. Setup keeps only the first instance in
 * SceneProperties.naitoRecording and persists it across scene loads. When recording is supported,
 * it subscribes to the recording events, and to the upload events only if a status label was made.
 * It also sets up the sibling NaitoThumbnailPool. SDK callbacks set isRecording, isPaused and
 * isRecordingFinished, and the click handlers read those flags to decide which SDK call is
 * allowed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NaitoEveryplay : MonoBehaviour {
	public bool showUploadStatus = true;

	private bool isRecording;
	private bool isPaused;
	private bool isRecordingFinished;
	
	private GUIText uploadStatusLabel;
	private NaitoThumbnailPool thumbnailPool;

	private bool isShow = false;
	private bool isSliding = false;

	public void Setup()
	{
		// Later calls, while an instance is registered, do nothing, and that object is not kept
		// across loads.
		if(SceneProperties.naitoRecording == null){
			SceneProperties.naitoRecording = this;

			if(Everyplay.IsRecordingSupported())
			{
				if(enabled && showUploadStatus)
				{
					CreateUploadStatusLabel();
				}

				// Upload handlers write to the label without a null check, so they are subscribed
				// only when it exists.
				if(uploadStatusLabel != null)
				{
					Everyplay.UploadDidStart += UploadDidStart;
					Everyplay.UploadDidProgress += UploadDidProgress;
					Everyplay.UploadDidComplete += UploadDidComplete;
				}	
				
				Everyplay.RecordingStarted += RecordingStarted;
				Everyplay.RecordingStopped += RecordingStopped;

				thumbnailPool = GetComponent<NaitoThumbnailPool>();
				thumbnailPool.Setup();

				if(uploadStatusLabel != null)
				{
					DontDestroyOnLoad(uploadStatusLabel.gameObject);
				}
			}

			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Unsubscribes under the same label condition used when subscribing.
	/// </summary>
	void Destroy () {
		if(uploadStatusLabel != null)
		{
			Everyplay.UploadDidStart -= UploadDidStart;
			Everyplay.UploadDidProgress -= UploadDidProgress;
			Everyplay.UploadDidComplete -= UploadDidComplete;
		}
		
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
	}

	private void RecordingStarted()
	{
		isRecording = true;
		isPaused = false;
		isRecordingFinished = false;
		
		if(uploadStatusLabel != null)
		{
			uploadStatusLabel.gameObject.SetActive(false);
		}
		// isPaused is cleared here, so a new recording always starts unpaused for
		// OnResumePauseClick.
		thumbnailPool.OnRecordingStarted();
	}
	
	private void RecordingStopped()
	{
		isRecording = false;
		isRecordingFinished = true;
		
		if(uploadStatusLabel != null)
		{
			uploadStatusLabel.gameObject.SetActive(false);
		}
		thumbnailPool.HideScreenshotThumbnail();
	}

	private void CreateUploadStatusLabel()
	{
		// The label is parented beside this object and left inactive until an upload event shows
		// it.
		var gameObject = new GameObject("UploadStatus", new System.Type[] { typeof(GUIText) });
		
		if (gameObject) 
		{
			gameObject.transform.parent = transform.parent;
			
			uploadStatusLabel = gameObject.GetComponent<GUIText>();
			if(uploadStatusLabel != null)
			{
				uploadStatusLabel.anchor = TextAnchor.UpperRight;
				uploadStatusLabel.alignment = TextAlignment.Left;
				// The offset uses the screen width at creation and is not updated afterwards.
				uploadStatusLabel.pixelOffset = new Vector2(Screen.width - 5, 5);
				uploadStatusLabel.text = "Not uploading";
			}
			
			gameObject.SetActive(false);
		}
	}

	private void UploadDidStart(int videoId)
	{
		uploadStatusLabel.gameObject.SetActive(true);
		uploadStatusLabel.text = "Upload "+ videoId +" started.";
	}
	
	private void UploadDidProgress(int videoId, float progress)
	{
		uploadStatusLabel.gameObject.SetActive(true);
		// progress runs from 0 to 1, so 0.456 shows as 46%.
		uploadStatusLabel.text = "Upload "+ videoId +" is "+ Mathf.RoundToInt(progress*100) +"% completed.";
	}
	
	private void UploadDidComplete(int videoId)
	{
		uploadStatusLabel.gameObject.SetActive(true);
		uploadStatusLabel.text = "Upload "+ videoId +" completed.";
		
		// Each completion starts its own timer, and every timer hides the label when it ends.
		StartCoroutine(ResetUploadStatusAfterDelay(2f));
	}
	
	private IEnumerator ResetUploadStatusAfterDelay(float time)
	{
		yield return new WaitForSeconds(time);
		uploadStatusLabel.gameObject.SetActive(false);
	}

	public void OnEveryplayClick()
	{
		Everyplay.Show();
	}
	
	private void OnRecordClick()
	{
		// isRecording changes only when the SDK raises RecordingStarted or RecordingStopped, not
		// when this call is made.
		if(isRecording){
			Everyplay.StopRecording();
		}else{
			Everyplay.StartRecording();
		}
	}
	
	private void OnResumePauseClick()
	{
		if(isRecording){
			if(!isPaused){
				Everyplay.PauseRecording();
				isPaused = true;
				
			}else if(isPaused){
				Everyplay.ResumeRecording();
				isPaused = false;
			}
		}
	}

	public void OnWatchReplayClick()
	{
		// isRecordingFinished is set on stop and cleared when a new recording starts, so replay
		// and sharing need a finished recording.
		if(isRecordingFinished){
			Everyplay.PlayLastRecording();
		}
	}

	void OnScreenshotClick()
	{
		if(isRecording){
			Everyplay.TakeThumbnail();
		}
	}

	void OnSharingClick()
	{
		if(isRecordingFinished){
			Everyplay.ShowSharingModal();
		}
	}
}
