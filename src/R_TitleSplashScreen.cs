/*
 * Loading room that shows an animated loading label, queues start-up of the shared managers with
 * short waits, and moves on once enough progress is reported. Each UpdateProgressLoadGame
 * notification adds its share to progressValue; at 0.9 or more InitSetup runs, while an init error
 * leads to ShowError instead. InitSetup picks the next room: the battle screen if a room is
 * already connected, the level stage after gameplay, the story room on first launch, and otherwise
 * the title screen.
 */
using UnityEngine;
using System.Collections;
using Fungus;
using CalveLio;

public class R_TitleSplashScreen : Room
{
	public Room titleScreen;
	public Room battleScreen;
	public Page sayRoom;
	public tk2dTextMesh textPercentage;
	public GameObject starIcon;
	/// <summary>
	/// Sum of the reported loading fractions; AnimateText keeps running until it reaches 1.
	/// </summary>
	private float progressValue;
	public float waitInSeconds = 0.5f; //wait in second after loaded
	public float waitProgress = 0.1f;

	private void OnEnter()
	{
		StartCoroutine (AnimateText ());
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideStatusSetting ();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton ();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton ();
		// The guard keeps re-entry from starting a second scale loop on the star.
		if (!LeanTween.isTweening (starIcon)) {
			LeanTween.scale (starIcon, new Vector2 (1.2f, 1.2f), 5).setEase (LeanTweenType.easeOutQuad).setLoopPingPong ();
		}
		// These calls queue commands that run in order with the waits between them, so the
		// progress observer is registered only after the first second.
		GameController.Wait (1);
		GameController.Call (SetupLoading);

		GameController.Wait (0.2f);
		GameController.Call (ZenvirixNaitoManager.Instance.SetupFirst);

		GameController.Wait (0.2f);
		GameController.Call (ZenvirixNaitoManager.Instance.SetupAdmobManager);
		GameController.Call (ZenvirixNaitoManager.Instance.SetupDataManager);
		GameController.Call (ZenvirixNaitoManager.Instance.SetupEventManager);
		GameController.Call (ZenvirixNaitoManager.Instance.SetupPaymentManager);
		NaitoSocialFacebook.getInstance ().InitFacebook ();
	}

	IEnumerator AnimateText()
	{
		// Checked once per cycle of 1.7 seconds (0.4 + 0.5 + 0.4 + 0.4), so the label can keep
		// animating for up to one cycle after progress reaches 1.
		while (progressValue < 1) {
			textPercentage.text = "Loading";
			yield return new WaitForSeconds (0.4f);
			textPercentage.text = "Loading.";
			yield return new WaitForSeconds (0.5f);
			textPercentage.text = "Loading..";
			yield return new WaitForSeconds (0.4f);
			textPercentage.text = "Loading...";
			yield return new WaitForSeconds (0.4f);
		}
	}

	private void SetupLoading()
	{
		NotificationCenter.DefaultCenter().AddObserver (gameObject,"UpdateProgressLoadGame");
	}

	private void UpdateProgressLoadGame(Notification data)
	{
		var dataHolder = (UpdateProgressData)data.data;
		if(!SceneProperties.InitError){
			// E.g. two updates of 0.5 give 1.0, which passes the 0.9 threshold.
			progressValue = progressValue + dataHolder.PercentageBar; //update the loading bar
			if(progressValue >= 0.9)
			{
				Game.GetInstance().commandQueue.CallCommandMethod(gameObject, "InitSetup"); //run InitSetup after finish
			}
		}else{
			Game.GetInstance().commandQueue.CallCommandMethod(gameObject, "ShowError"); //show the error
		}
	}

	private void InitSetup()
	{
		// Removed first so no further progress updates arrive while the next room is chosen.
		NotificationCenter.DefaultCenter().RemoveObserver (gameObject,"UpdateProgressLoadGame");
		SceneProperties.InitSetup = true;
		// Pushes the total to at least 1, which ends the AnimateText loop.
		progressValue = progressValue + 0.1f; //update the loading bar
		GameController.Call (ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HiddenALL);
		GameController.Wait (waitProgress);
		if(SceneProperties.InitError){
			GameController.Call (ShowError);
		}else{
			if (!SceneProperties.isBattleConnected) { //if no invitation
				if(SceneProperties.IsGamePlay){
					SceneProperties.IsGamePlay = false;
					GameController.Wait (waitInSeconds);
					GameController.MoveToRoom(ZenvirixNaitoManager.Instance.eventManager.LevelStageRoom);
				}else{
					// StoryView is saved as 1 at once, so only the first launch shows the story.
					if(PlayerPrefs.GetInt("StoryView",0) == 0){
						GameController.Wait (waitInSeconds);
						PlayerPrefs.SetInt("StoryView",1); 
						PlayerPrefs.Save();
						GameController.MoveToRoom(ZenvirixNaitoManager.Instance.eventManager.StoryRoom);
					}else{
						GameController.Wait (waitInSeconds);
						GameController.MoveToRoom(titleScreen);
					}
				}
			}else { //join invitation
				GameController.Wait (waitInSeconds);
				// Cleared so a later reload takes the normal path.
				SceneProperties.isBattleConnected = false; //reset
				GameController.MoveToRoom(battleScreen);
			}
		}
	}

	private void ShowError()
	{
		// Stops progress handling before showing the message; QuitGame then closes the database
		// connection and exits.
		NotificationCenter.DefaultCenter().RemoveObserver (gameObject,"UpdateProgressLoadGame");
		GameController.Wait (1);
		GameController.SetPage(sayRoom, PageController.Layout.FullSize);
		GameController.Say ("Please connect to internet.");
		GameController.Call (QuitGame);
	}

	private void QuitGame()
	{
		DBAccess.CloseConnection ();
		
		Application.Quit ();
	}
}
