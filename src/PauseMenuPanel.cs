/*
 * Runs the pause menu buttons. Setup finds the shared sound toggle object and connects each active
 * slot to the handler named "On" plus its pause type. It also syncs the music and sound icons with
 * stored settings and greys out retry, dictionary and help while a battle connection is active.
 * The sound and music handlers depend on a fixed slot order: index 1 is sound and index 2 is
 * music. Retry is a two-step flow: OnRetryPause asks for confirmation, and OnRetry spends a heart
 * and reloads the level.
 */
using UnityEngine;

public class PauseMenuPanel : AbstractSlotPanel {

    #region Properties

    /// <summary>
    /// Scene toggle kept in step whenever sound or music is switched here.
    /// </summary>
    private FXToggle myMaster;

    #endregion

    #region Methods

    #region Initialization and Destroy

    public override void Init() {
        this.Setup<SlotPauseMenu>(Slot_Type.PAUSE);
    }

    #endregion

    #region Setup Thingie

    protected override void SpecificSetup() {

        this.myMaster = GameObject.Find("Sound Buttons").GetComponent<FXToggle>();
        // Logs the missing component and carries on. The sound handlers then use this field
        // unchecked.
        if (this.myMaster == null)
            Debug.LogError("You changed the \"Sound Button\" game object! revise the FXTracker script!");

        for (int i = 0; i < this.TotalSlotActive; i++) {
            SlotPauseMenu slot = this.listSlotMenu[i].GetComponent<SlotPauseMenu>();
            // The handler name is built from the enum. For example, PauseType MusicPause calls
            // OnMusicPause, so each pause type needs a public method of that name.
            slot.AddClickSlotAction(this.gameObject, "On" + slot.PauseData.PauseType.ToString());

            if (slot.PauseData.PauseType == Slot_PauseType.MusicPause) {
                if (ZenvirixNaitoManager.Instance.dataManager.MusicActive) {
                    slot.Enable();
                }
                else {
                    slot.Disable();
                }
            }
            else if (slot.PauseData.PauseType == Slot_PauseType.SoundPause) {
                if (ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive) {
                    slot.Enable();
                }
                else {
                    slot.Disable();
                }
            }
            else if (slot.PauseData.PauseType == Slot_PauseType.RetryPause || slot.PauseData.PauseType == Slot_PauseType.DictionaryPause || slot.PauseData.PauseType == Slot_PauseType.HelpPause) {
                // These three buttons stay greyed in connected battles. Their handlers also check
                // the flag and do nothing.
                if (SceneProperties.isBattleConnected) {
                    slot.DisablePauseMenu();
                }
            }
        }

    }

    #endregion

    #region PauseMenu Thingie

    public void OnRetryPause() {
        if (!SceneProperties.isBattleConnected) {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            // Asks for confirmation and calls OnRetry by name when confirmed.
            ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow(Confirmation_Type.Confirmation, this.gameObject, "OnRetry", "You will lose one of your life", false, string.Empty);
        }
    }

    /// <summary>
    /// With no hearts left, the player sees the not-enough-lives alert instead of a restart.
    /// </summary>
    private void OnRetry() {
        if (!SceneProperties.isBattleConnected) {
            if (ZenvirixNaitoManager.Instance.dataManager.CurrentHearts > 0) {
                // Stops an active Everyplay recording only when the platform supports it and the
                // scene has recording enabled.
                if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && SceneProperties.useEveryplayRecord && Everyplay.IsRecording()) {
                    Everyplay.StopRecording();
                }
                this.StartCoroutine(ZenvirixNaitoManager.Instance.eventManager.AudioScript.RemoveSound(2));
                ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
                // Spends the heart and resumes play before the current level is reloaded, so the
                // reload starts unpaused.
                ZenvirixNaitoManager.Instance.dataManager.UseOneHeart();
                ZenvirixNaitoManager.Instance.eventManager.Resume();
                Application.LoadLevel(Application.loadedLevel);
            }
            else {
                ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
                ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.LIVES);
            }
        }
    }

    public void OnSoundPause() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive = !ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive;

        // Assumes the sound button is slot index 1. The icon and the master toggle follow the new
        // setting.
        SlotPauseMenu slot = this.listSlotMenu[1].GetComponent<SlotPauseMenu>();
        if (ZenvirixNaitoManager.Instance.dataManager.SoundEffectActive) {
            this.myMaster.slaveClick(soundButtonType.FX_ON);
            slot.Enable();
        }
        else {
            this.myMaster.slaveClick(soundButtonType.FX_OFF);
            slot.Disable();
        }
    }

    public void OnMusicPause() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.dataManager.MusicActive = !ZenvirixNaitoManager.Instance.dataManager.MusicActive;

        // Assumes the music button is slot index 2.
        SlotPauseMenu slot = this.listSlotMenu[2].GetComponent<SlotPauseMenu>();
        if (ZenvirixNaitoManager.Instance.dataManager.MusicActive) {
            this.myMaster.slaveClick(soundButtonType.MUSIC_ON);
            slot.Enable();
        }
        else {
            this.myMaster.slaveClick(soundButtonType.MUSIC_OFF);
            slot.Disable();
        }
    }

    public void OnHelpPause() {
        if (!SceneProperties.isBattleConnected) {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            // Shows the mission status for the current level result from SceneProperties.
            ZenvirixNaitoManager.Instance.eventManager.ShowMissionAlert.ShowMissionStatus(SceneProperties.currentLevelResult, false);
        }
    }

    public void OnDictionaryPause() {
        if (!SceneProperties.isBattleConnected) {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
            ZenvirixNaitoManager.Instance.eventManager.NaitopediaAlert.ShowNaitopediaWindow(true);
        }
    }

    public void OnQuitPause() {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
        // Posts the quit request as a notification after hiding all alerts.
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "ShowQuitGameAlert");
    }

    #endregion

    #endregion

}
