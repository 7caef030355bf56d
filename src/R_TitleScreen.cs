/*
 * Title screen room. On entry it clears the battle flag, sets up the HUD and banners, animates the
 * title and characters into place, and enables the multiplayer button only when general setting
 * "7" exists. The button handlers play a click sound, then hand off to the event manager, open the
 * connection alert or open the inbox, and most stop the title's looping tween. The two-player path
 * first checks connectivity by fetching a fixed page and looking for a marker string, then
 * authenticates, and calls the battle handler only when both succeed.
 */
using UnityEngine;
using System.Collections;
using Fungus;
using CalveLio;
using System;

public class R_TitleScreen : Room
{
	private const float FontSizeMult = 0.05f;
	public GameObject naito1;
	public GameObject naito2;
	public GameObject luna;
	public GameObject buba1;
	public GameObject buba2;
	public GameObject titleGame;
	public MovingCloud[] clouds;
	public GameObject startButton;
	public GameObject multiplayerButton;
	public GameObject[] staticNavigators;

	/// <summary>
	/// Looked up as the child "StatusText" in OnEnter, so HideStatusText needs OnEnter to have run
	/// first.
	/// </summary>
	private tk2dTextMesh statusText;
	private Vector3 fixAvatarSize = new Vector3(3, 3, 0.1f);

	#region EventManager
	/// <summary>
	/// Shortcut to the shared event manager.
	/// </summary>
	public ZenvirixEventUIManager eventManager {
		get {
			return ZenvirixNaitoManager.Instance.eventManager;
		}
	}
	#endregion

	private void OnEnter()
	{
		// Cleared on each entry; PlayerManager sets it to true once a room connects.
		SceneProperties.isBattleConnected = false;
		statusText = transform.FindChild ("StatusText").GetComponent<tk2dTextMesh> ();

		ZenvirixNaitoManager.Instance.eventManager.NavigateSchedule (staticNavigators);
		ZenvirixNaitoManager.Instance.admobManager.HideBannerALL ();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton ();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HiddenALL ();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowStatusSetting ();

		// Loads data and hides alerts before the rest of the entry setup.
		LoadMultiplayerButton ();

		if(!FB.IsLoggedIn){
			ZenvirixNaitoManager.Instance.eventManager.HUDCamera.ShowFacebookLoginButton();
		}else{
			ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();
		}

		titleGame.transform.localPosition = new Vector3(titleGame.transform.localPosition.x,6.5f,0);
		Vector3 tempLuna = luna.transform.localPosition;
		Vector3 tempNaito1 = naito1.transform.localPosition;
		Vector3 tempNaito2 = naito2.transform.localPosition;
		Vector3 tempBuba1 = buba1.transform.localPosition;
		Vector3 tempBuba2 = buba2.transform.localPosition;

		// Characters start 5 units off their stored x (left for luna and naito, right for buba),
		// and the tweens below move them back. E.g. a stored x of 2 starts at -3 and returns to 2.
		luna.transform.localPosition = new Vector3 (tempLuna.x - 5, tempLuna.y, tempLuna.z);
		naito1.transform.localPosition = new Vector3(tempNaito1.x - 5,tempNaito1.y,tempNaito1.z);
		naito2.transform.localPosition = new Vector3(tempNaito2.x - 5,tempNaito2.y,tempNaito2.z);
		buba1.transform.localPosition = new Vector3(tempBuba1.x + 5,tempBuba1.y,tempBuba1.z);
		buba2.transform.localPosition = new Vector3(tempBuba2.x + 5,tempBuba2.y,tempBuba2.z);

		// Drops the title from y 6.5 to 3 with a bounce, then loops it back and forth between 3
		// and 3.1 until it is cancelled.
		LeanTween.moveLocalY(titleGame, 3f, 1.5f).setEase(LeanTweenType.easeOutBounce).setUseEstimatedTime(true).setOnComplete(() => {
			LeanTween.moveLocalY(titleGame, 3.1f, 3f).setEase(LeanTweenType.easeInCubic).setLoopPingPong();
		});

		LeanTween.moveLocalX(luna, tempLuna.x, 1.4f).setEase(LeanTweenType.easeInOutQuad).setUseEstimatedTime(true);
		LeanTween.moveLocalX(naito1, tempNaito1.x, 1f).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		LeanTween.moveLocalX(naito2,tempNaito2.x,1.5f).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		LeanTween.moveLocalX(buba1,tempBuba1.x,1.2f).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);
		LeanTween.moveLocalX(buba2,tempBuba2.x,1.6f).setEase(LeanTweenType.easeInOutQuart).setUseEstimatedTime(true);

		foreach(MovingCloud moveCloud in clouds){
			moveCloud.ResumeGameRoutine();
		}
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.Setup();
		StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.LoudSound(1));

		// Both buttons grow from zero to full size over 2 seconds.
		startButton.transform.localScale = Vector3.zero;
		multiplayerButton.transform.localScale = Vector3.zero;
		LeanTween.scale(startButton,Vector3.one,2).setEase(LeanTweenType.easeOutQuart);
		ZenvirixNaitoManager.Instance.admobManager.HideBannerLoadingScreen();
		LeanTween.scale(multiplayerButton,Vector3.one,2).setEase(LeanTweenType.easeOutQuart);
		// Without general setting "7", the multiplayer button is grayed and its UI item is
		// disabled so it cannot be pressed.
		CurrentDataGeneral generalData = SettingCollections.getInstance().getCurrentGeneral("7");
		if(generalData == null){
			multiplayerButton.GetComponent<tk2dSlicedSprite>().color = Color.gray;
			multiplayerButton.transform.FindChild("TextPlay").transform.GetComponent<tk2dTextMesh>().color = Color.gray;
			multiplayerButton.GetComponent<tk2dUIItem>().enabled = false;
		}else{
			multiplayerButton.GetComponent<tk2dSlicedSprite>().color = Color.white;
			multiplayerButton.transform.FindChild("TextPlay").transform.GetComponent<tk2dTextMesh>().color = Color.white;
			multiplayerButton.GetComponent<tk2dUIItem>().enabled = true;
		}
		// The daily reward is offered only on the MENU screen and only while hasDailyReward is
		// unset. LoadMultiplayerButton runs the same check first and sets the flag, so the reward
		// cannot show twice here.
		if(ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.MENU){
			if(!SceneProperties.hasDailyReward){
				if(ZenvirixNaitoManager.Instance.eventManager.DailyRewardAlert.CheckDailyReward){
					SceneProperties.hasDailyReward = true;
					ZenvirixNaitoManager.Instance.eventManager.DailyRewardAlert.ShowDailyReward();
				}
			}

		}
	}

	private void OnClickStart()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// Hands the transition to the event manager by method name.
		ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnR_TitleScreen_ClickStart");
		// Stops the title's looping tween before leaving.
		LeanTween.cancel (titleGame);
	}

	private void OnClickConnect()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// The alert calls back by the method name "signInGPlus", so renaming that method breaks
		// the call.
		ZenvirixNaitoManager.Instance.eventManager.CheckConnectionAlert.ShowConnectionAlert (gameObject, "signInGPlus", null);
		LeanTween.cancel (titleGame);
	}

	// Sent by CheckConnectionAlert once OnClickConnect's check passes: signs in to Google Play.
	private void signInGPlus()
	{
		// Alerts are hidden whatever the sign-in result.
		NaitoSocial.getInstance().Authenticate((success) => ZenvirixNaitoManager.Instance.eventManager.HideAllAlert());
	}

	private void OnClickBattle2P()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		signInGamePlatform();
	}

	/// <summary>
	/// Nothing happens if the connectivity check or authentication fails. The battle handler is
	/// called and the title tween stopped only after both succeed.
	/// </summary>
	private void signInGamePlatform(){
		CheckConnections ("http://google.com", (status) => {
			if (status) {
				NaitoSocial.getInstance().Authenticate((success) =>{
					if(success){
						ZenvirixNaitoManager.Instance.eventManager.CallMethod("OnR_TitleScreen_ClickBattle2P");
						LeanTween.cancel (titleGame);
					}
				});
			}
		});
	}

	/// <summary>
	/// The result is true only when the request has no error and the body contains the marker
	/// string; a page that loads but lacks the marker counts as not connected. The callback runs
	/// once, after the request finishes.
	/// </summary>
	public void CheckConnections(string url, Action<bool> callback)
	{
		StartCoroutine(GetHtmlFromUri(url, (data) => {
			var isConnect = false;
			if (!string.IsNullOrEmpty(data.error))
			{
				isConnect = false;
			}
			else
			{
				if (!data.text.Contains("schema.org/WebPage"))
				{
					isConnect = false;
				}
				else
				{
					isConnect = true;
				}
			}
			callback(isConnect);
		}));
	}

	/// <summary>
	/// Waits for the request to finish, then passes it on whether or not it failed.
	/// </summary>
	IEnumerator GetHtmlFromUri(string url, Action<WWW> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		callback(www);
	}

	private void OnClickInbox()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		NaitoSocial.getInstance().AcceptFromInbox();
		LeanTween.cancel (titleGame);
	}

	/// <summary>
	/// Reloads data, hides alerts, repeats the button enable and daily reward checks, and restarts
	/// the title drop animation.
	/// </summary>
	private void LoadMultiplayerButton(){
		ZenvirixNaitoManager.Instance.dataManager.LoadData();
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		LeanTween.scale(multiplayerButton,Vector3.one,2).setEase(LeanTweenType.easeOutQuart);
		CurrentDataGeneral generalData = SettingCollections.getInstance().getCurrentGeneral("7");
		if(generalData == null){
			multiplayerButton.GetComponent<tk2dSlicedSprite>().color = Color.gray;
			multiplayerButton.transform.FindChild("TextPlay").transform.GetComponent<tk2dTextMesh>().color = Color.gray;
			multiplayerButton.GetComponent<tk2dUIItem>().enabled = false;
		}else{
			multiplayerButton.GetComponent<tk2dSlicedSprite>().color = Color.white;
			multiplayerButton.transform.FindChild("TextPlay").transform.GetComponent<tk2dTextMesh>().color = Color.white;
			multiplayerButton.GetComponent<tk2dUIItem>().enabled = true;
		}
		if(ZenvirixNaitoManager.Instance.CurrentScreen == Sys_ActiveScreen.MENU){
			if(!SceneProperties.hasDailyReward){
				if(ZenvirixNaitoManager.Instance.eventManager.DailyRewardAlert.CheckDailyReward){
					SceneProperties.hasDailyReward = true;
					ZenvirixNaitoManager.Instance.eventManager.DailyRewardAlert.ShowDailyReward();
				}
			}
		}

		titleGame.transform.localPosition = new Vector3(titleGame.transform.localPosition.x,6.5f,0);

		LeanTween.moveLocalY(titleGame, 3f, 1.5f).setEase(LeanTweenType.easeOutBounce).setUseEstimatedTime(true).setOnComplete(() => {
			LeanTween.moveLocalY(titleGame, 3.1f, 3f).setEase(LeanTweenType.easeInCubic).setLoopPingPong();
		});

	}

	private void HideStatusText(){
		statusText.gameObject.SetActive (false);
	}

	private void OnAvatarClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// Achievements open only for a signed-in user; otherwise only a log line is written.
		if(NaitoSocial.getInstance().IsAuthenticated()){
			NaitoSocial.getInstance().ShowAchievement();
		}else{
			Debug.Log("Not signing");
		}
	}

	private void SignInFacebook(){
		Debug.Log("::: SignInFacebook");
		NaitoSocialFacebook.getInstance().LoginFacebook ();
	}
}
