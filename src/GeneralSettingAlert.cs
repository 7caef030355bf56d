/*
 * Settings dialog that mirrors four stored flags (sound, music, notification and tile animation)
 * in toggle buttons. Each click handler writes its toggle's state back to the data manager. The
 * sound and music handlers also forward the change to the FXToggle on the "Sound Buttons" object.
 * Restart progress and clear cache both go through a confirmation alert and then an info window.
 * These call back into this object by method name: DeleteUserPreferences, ClearCache, CancelEvent
 * and RestartApplication. Renaming any of these methods silently breaks its callback.
 */
using UnityEngine;
using Fungus;

public class GeneralSettingAlert : AbstractAlertMessage {
	
	private GameObject closeButton;
	private tk2dUIToggleButton soundToggle;
	private tk2dUIToggleButton musicToggle;
	private tk2dUIToggleButton notificationToggle;
	private tk2dUIToggleButton animationToggle;
	private FXToggle myMaster;

	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.GENERALSETTINGS;
		}
	}
	
	protected override void SetupAlert() {
		// GameObject.Find returns null when no active object has this name, so GetComponent here
		// would then throw.
		myMaster = GameObject.Find ("Sound Buttons").GetComponent<FXToggle>();
		closeButton = transform.FindChild("CloseButton").gameObject;
		AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem>());
		Transform list = transform.FindChild("ListButton");
		
		soundToggle = list.FindChild("SoundPanel").FindChild("ButtonNext").GetComponent<tk2dUIToggleButton>();
		musicToggle = list.FindChild("MusicPanel").FindChild("ButtonNext").GetComponent<tk2dUIToggleButton>();
		notificationToggle = list.FindChild("NotificationPanel").FindChild("ButtonNext").GetComponent<tk2dUIToggleButton>();
		animationToggle = list.FindChild("AnimationPanel").FindChild("ButtonNext").GetComponent<tk2dUIToggleButton>();
	}
	
	public void ShowSettingsWindow(GameObject target, string eventName) {
		if(!IsShow) {
			if(Game.GetInstance() != null) {
				// Swipe is disabled only in the "R_LevelStage" room, and only when its command
				// queue is empty.
				if(Game.GetInstance().activeRoom.name == "R_LevelStage" && Game.GetInstance().commandQueue.CommandSize == 0) {
					Game.GetInstance().commandQueue.CallCommandMethod(Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
				}
			}
			closeButton.SetActive(true);
			
			// The caller chooses on every showing what closing the dialog does, by supplying the
			// message target and method name.
			closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
			closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = eventName;
			
			// The toggles are synced from saved data before showing, so they always start from the
			// stored state.
			soundToggle.IsOn = ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive;
			musicToggle.IsOn = ZenvirixNaitoManager.Instance.dataManager.MusicActive;
			notificationToggle.IsOn = ZenvirixNaitoManager.Instance.dataManager.NotificationActive;
			animationToggle.IsOn = ZenvirixNaitoManager.Instance.dataManager.TileAnimationActive;
			ShowMe();
		}
	}
	
	private void OnMusicSettingsClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// The music flag is saved from the toggle's current state, and the matching on or off type
		// is sent to the FXToggle.
		ZenvirixNaitoManager.Instance.dataManager.MusicActive = musicToggle.IsOn;
		if(musicToggle.IsOn)
			myMaster.slaveClick (soundButtonType.MUSIC_ON);
		else
			myMaster.slaveClick (soundButtonType.MUSIC_OFF);
	}

	private void OnSoundSettingsClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive = soundToggle.IsOn;
		if(soundToggle.IsOn)
			myMaster.slaveClick (soundButtonType.FX_ON);
		else
			myMaster.slaveClick (soundButtonType.FX_OFF);
	}
	
	private void OnNotificationSettingsClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.dataManager.NotificationActive= notificationToggle.IsOn;
	}
	
	private void OnAnimationSettingsClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.dataManager.TileAnimationActive = animationToggle.IsOn;
	}
	
	private void OnRestartProgressSettingsClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		// All alerts, this one included, are hidden before the confirmation opens. CancelEvent
		// brings this dialog back.
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow(
			Confirmation_Type.Confirmation, gameObject, "DeleteUserPreferences", "Your save data will be deleted", false, "CancelEvent");
	}
	
	/// <summary>
	/// Called by name when the deletion is confirmed. It wipes the save data, resets the scene
	/// state and achievements, then offers a restart.
	/// </summary>
	private void DeleteUserPreferences () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.DELETE_DATA);
		// RemoveSound runs as a coroutine on this component, with 2.0 as its argument.
		StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound(2.0f));
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.dataManager.DeleteSaveData();
		SceneProperties.CurrentLevel = null;
		SceneProperties.currentLevelResult = null;
		SceneProperties.LastRoom = null;
		SceneProperties.IsGamePlay = false;
		SceneProperties.LastLevel = null;
		// False here and true in ClearCache; this flag is the only scene-state difference between
		// the two paths.
		SceneProperties.IsForceUpdate = false;
		SettingCollections.getInstance().ClearData();
		NaitoSocial.getInstance().ClearAchievement();
		ZenvirixNaitoManager.Instance.eventManager.InfoAlert.ShowInfoWindow("Your data has been deleted.", Sys_PuzzleMode.None, false, gameObject, "RestartApplication");
	}
	
	private void OnClearCacheClick () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow(
			Confirmation_Type.Confirmation, gameObject, "ClearCache", "Force update data", false, "CancelEvent");
	}
	
	/// <summary>
	/// Unlike DeleteUserPreferences, this keeps the save data and achievements, clears only cached
	/// data, and sets IsForceUpdate.
	/// </summary>
	private void ClearCache () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.DELETE_DATA);
		StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound(2.0f));
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.dataManager.ClearCacheData();
		SceneProperties.CurrentLevel = null;
		SceneProperties.currentLevelResult = null;
		SceneProperties.LastRoom = null;
		SceneProperties.IsGamePlay = false;
		SceneProperties.LastLevel = null;
		SceneProperties.IsForceUpdate = true;
		SettingCollections.getInstance().ClearData();
		ZenvirixNaitoManager.Instance.eventManager.InfoAlert.ShowInfoWindow("Tap to restart and update data.", Sys_PuzzleMode.None, false, gameObject, "RestartApplication");
	}
	
	private void RestartApplication () {
		ZenvirixNaitoManager.Instance.eventManager.RestartApplication();
	}
	
	private void CancelEvent () {
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		// Reopens this dialog 0.3 seconds after HideAllAlert closes it, so cancelling returns the
		// user to settings.
		Invoke("ShowMe", 0.3f);
	}
}
