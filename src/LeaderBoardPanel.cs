/*
 * Per-level leaderboard panel that shows the player's stored high score, an avatar, a Facebook
 * connect button and a row of friend entries built from SceneProperties.facebookLeaderboards. Init
 * resolves the child objects and must run before Refresh. Refresh stores the level and, when
 * logged in to Facebook, rebuilds the friend row. Awake and Init register this object for the
 * ChangeAvatar and LoadLeaderboardFacebook notifications, whose handlers swap the avatar texture
 * and rebuild the row. Friend entries are found again by their indexed names and reused rather
 * than destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class LeaderBoardPanel : MonoBehaviour {

	private GameObject frameAvatarIcon;
	private GameObject avatarIcon;
	private tk2dTextMesh yourHighScore;
	private GameObject connectButton;
	private PuzzleLevelData levelData;
	private tk2dTextMesh statusText;

	private Vector3 fixAvatarSize = new Vector3(5.25f, 5.25f, 0.1f);
	/// <summary>
	/// Groups thousands: 1234567 is shown as 1,234,567 under a culture that uses a comma separator.
	/// </summary>
	private string formatString = "{0:#,##0}";

	public void Init(){
		frameAvatarIcon = transform.FindChild("FrameAvatarIcon").gameObject;
		avatarIcon = frameAvatarIcon.transform.FindChild("AvatarIcon").gameObject;
		yourHighScore = frameAvatarIcon.transform.FindChild("HighScoreValue").GetComponent<tk2dTextMesh> ();
		connectButton = transform.FindChild ("ConnectButton").gameObject;
		statusText = transform.FindChild ("statusText").GetComponent<tk2dTextMesh>();
		statusText.gameObject.SetActive (false);

		NotificationCenter.DefaultCenter().AddObserver(base.gameObject,"LoadLeaderboardFacebook");
		// Sets the initial avatar; the notification argument is not read, so null is allowed.
		this.ChangeAvatar (null);
		if (FB.IsLoggedIn) {
			connectButton.SetActive (false);
		} else {
			connectButton.SetActive (true);
		}
	}

	//load facebook avatar
	private void LoadLeaderboardFacebook(){
		Transform friendPanel = transform.FindChild ("PanelAvatar");
		//Remove Old list
		for (int i = 0; i< friendPanel.childCount; i++) {
			Transform friend = friendPanel.FindChild ("LeaderboardFacebook" + i);
			if (friend != null) {
				friend.gameObject.SetActive(false);
			}
		}
		//Create New List
		if(SceneProperties.facebookLeaderboards == null){
			return;
		}
			
		List<LeaderboardScore> score = new List<LeaderboardScore> ();
		foreach (LeaderboardScore temp in SceneProperties.facebookLeaderboards) {
			// Keeps only scores for the level and level type stored by Refresh, so Refresh must
			// have run first.
			if (temp.levelId == levelData.level && temp.levelType == levelData.levelType) {
				score.Add (temp);
			}
		}

		if (score.Count > 0) {
			// The order comes from LeaderboardScore's own comparison.
			score.Sort ();

			for (int i = 0; i < score.Count; i++) {
				LeaderboardScore value = score [i];

				Transform friend = friendPanel.FindChild ("LeaderboardFacebook" + i);
				GameObject go;

				// A missing slot is created from the prefab and placed 1.5 units apart on x; index
				// 2, for example, sits at x 3.
				if (friend == null) {
					go = Instantiate (ZenvirixNaitoManager.Instance.eventManager.leaderboardFacebook, transform.position, transform.rotation) as GameObject;
					go.transform.parent = friendPanel;
					go.transform.localPosition = new Vector3(i * 1.5f, 0, 0);
					go.transform.localScale = Vector3.one;
					go.name = "LeaderboardFacebook" + i;
				}else{
					go = friend.gameObject;
				}
				go.gameObject.SetActive(true);

				tk2dSpriteFromTexture image = go.GetComponent<tk2dSpriteFromTexture> ();
				// Entries without the texture component also get a tk2dSprite, since the lines
				// below read it through GetComponent.
				if (image == null) {
					go.gameObject.AddComponent<tk2dSprite> ();
					image = go.gameObject.AddComponent<tk2dSpriteFromTexture> (); 
				}
				// Only users whose avatar PNG is cached under persistentDataPath/FacebookImages
				// get their picture, name and score filled in; the others are activated but left
				// as they were.
				string path = System.IO.Path.Combine (Application.persistentDataPath, "FacebookImages");
				string fileName = System.IO.Path.Combine (path, value.userId + ".png");
				if (File.Exists (fileName)) {
					byte[] picBytes = File.ReadAllBytes (fileName);
					// LoadImage replaces the 64 by 64 placeholder size with the image's own size.
					Texture2D newTex = new Texture2D (64, 64);
					newTex.LoadImage (picBytes);
					image.texture = newTex;
					image.ForceBuild ();
					image.GetComponent<tk2dSprite>().SortingOrder = 20;
					image.GetComponent<tk2dSprite> ().scale = new Vector3 (0.65f, 0.65f, 0.1f);

					tk2dTextMesh name = go.transform.FindChild ("Name").GetComponent<tk2dTextMesh> ();
					tk2dTextMesh scoreText = go.transform.FindChild ("Score").GetComponent<tk2dTextMesh> ();
					// Names longer than 8 characters are cut to their first 8.
					if (value.userName.Length > 8) {
						name.text = value.userName.Substring (0, 8);
					} else {
						name.text = value.userName;
					}
					scoreText.text = String.Format (formatString, value.score);

					go.transform.localScale = new Vector3 (3f, 3f, 1f);
				}
			}
		}
	}
		
	void Awake(){
		NotificationCenter.DefaultCenter().AddObserver(base.gameObject,"ChangeAvatar");
	}

	public GameObject ConnectButton{
		get{ return connectButton; }
	}

	public void Refresh(PuzzleLevelData pLevelData){
		levelData = pLevelData;
		// The level number is passed as a string key together with the level type; with no stored
		// entry, the score shows 0.
		CurrentDataLevel data = SettingCollections.getInstance().getCurrentLevel(levelData.level.ToString(), levelData.levelType);
		if (data != null) {
			yourHighScore.text = data.YourScore.ToString ();
		} else {
			yourHighScore.text = "0";
		}

		if (FB.IsLoggedIn) {
			connectButton.SetActive (false);
			LoadLeaderboardFacebook ();
		} else {
			connectButton.SetActive (true);
		}
	}

	private void ShowAllScore(){
		if (NaitoSocial.getInstance ().IsAuthenticated ()) {
			// Leaderboard ids are indexed from level - 1, so level 1 uses entry 0.
			NaitoSocial.getInstance().ShowLeaderboardUI(NaitoGlobalSettings.LeaderboardBasedOnLevel[levelData.level - 1]);
		}
	}

	private void ChangeAvatar(Notification data){
		// Uses the cached Facebook avatar texture only when social sign-in is authenticated and
		// the texture exists; every other case falls back to the default avatar sprite at
		// fixAvatarSize.
		if (NaitoSocial.getInstance ().IsAuthenticated ()) {
			if (SceneProperties.imageAvatarFacebook != null) {
				avatarIcon.GetComponent<tk2dSpriteFromTexture> ().texture = SceneProperties.imageAvatarFacebook;
				avatarIcon.GetComponent<tk2dSprite> ().scale = new Vector3 (1.3f, 1.3f, 0.1f);
				avatarIcon.GetComponent<tk2dSprite> ().Build ();
				avatarIcon.GetComponent<tk2dSpriteFromTexture> ().ForceBuild ();
				if (FB.IsLoggedIn) {
					connectButton.SetActive (false);
					// Scores for the last played level are requested only when no leaderboard data
					// has been loaded yet.
					if(SceneProperties.facebookLeaderboards == null){
						ZenvirixNaitoManager.Instance.eventManager.GetScore("http://scores.example/NaitoBattleClash/GetScore.php?currentLevel="+SceneProperties.LastLevel.Level);
					}	
				} else {
					connectButton.SetActive (true);
				}
			} else {
				avatarIcon.GetComponent<tk2dSpriteFromTexture> ().texture = null;
				avatarIcon.GetComponent<tk2dSprite> ().SetSprite (ZenvirixNaitoManager.Instance.eventManager.iconAvatar, "ICON-Avatar-default");
				avatarIcon.GetComponent<tk2dSprite> ().scale = fixAvatarSize;
				avatarIcon.GetComponent<tk2dSprite> ().Build ();
			}
		} else {
			avatarIcon.GetComponent<tk2dSpriteFromTexture> ().texture = null;
			avatarIcon.GetComponent<tk2dSprite> ().SetSprite (ZenvirixNaitoManager.Instance.eventManager.iconAvatar, "ICON-Avatar-default");
			avatarIcon.GetComponent<tk2dSprite> ().scale = fixAvatarSize;
			avatarIcon.GetComponent<tk2dSprite> ().Build ();
		}
	}

	public ZenvirixEventUIManager eventManager{
		get{ return ZenvirixNaitoManager.Instance.eventManager; }
	}

	private void SignInFacebook(){
		Debug.Log("::: SignInFacebook");
		NaitoSocialFacebook.getInstance().LoginFacebook();
	}

	private void HideStatusText(){
		statusText.gameObject.SetActive (false);	
	}
}
