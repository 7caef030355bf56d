/*
 * Pause toggle for the play screen, triggered by the "PauseGame" notification. It flips the event
 * manager between paused and running and sends a pause command over NaitoSocial in a connected
 * battle. It then shows or hides the pause UI: banner, announcement, goal panel, puzzle board,
 * icon and the menu's pause panel. Two flags block re-entry: canPress returns once this object
 * stops tweening, and pausePress returns through ChangePress.
 */
using UnityEngine;
using System.Collections;

public class PauseButton : MonoBehaviour {
    public Vector3 scaleTween;
    public LeanTweenType tweenType;
    public float durationTime;
    [Range(0.0f,1.0f)]
    public float slidePosition;
    private float prevPosition;
	
	public MenuButtonCustom menuPanelCustom;
	private tk2dSprite icon;

	public Transform beforeSelectedMenu;
	public Transform menuSelected;
	
	public GameObject pauseMode;

    private NaitoAnnouncement announcement;

	private string pauseSprite = "pause";
	private string playSprite = "play";
	
	private bool canPress = true;
	private bool pausePress = true;
	void Awake() {
        icon = this.transform.FindChild("SelectedMenu").GetComponent<tk2dSprite>();
        announcement = GameObject.Find("NaitoAnnouncement").GetComponent<NaitoAnnouncement>();
        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "PauseGame");
    }


    IEnumerator checkEvent() {
        while (LeanTween.isTweening(this.gameObject)) {
            yield return null;
        }
        canPress = true;
    }

    /// <summary>
    /// In war levels this also restores the hint tracking that PauseGame turned off.
    /// </summary>
    void ChangePress() {
        pausePress = true;
        if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR) {
            ZenvirixNaitoManager.Instance.warManager.WarMarking.enableTracking = true;
        }
    }
	
	/*
	 *  Event for game
	 */
	private void PauseGame() {
        // Ignored during a tutorial, an alert or a menu switch, or while either flag is still
        // cleared by the previous press.
        if (!SceneProperties.IsTutorialShow && !ZenvirixNaitoManager.Instance.eventManager.IsAlertMessageShow && canPress && pausePress && !menuPanelCustom.IsSwitch) {
            canPress = false;
            pausePress = false;
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            if (SceneProperties.CurrentLevel.type == Sys_LevelType.WAR) {
                ZenvirixNaitoManager.Instance.warManager.WarMarking.enableTracking = false;
                ZenvirixNaitoManager.Instance.warManager.WarMarking.HideHint();
            }
			
			if(ZenvirixNaitoManager.Instance.eventManager.IsPause) {
                if (SceneProperties.isBattleConnected) {
                    // Sends "1" when resuming and "0" when pausing.
                    NaitoSocial.getInstance().SendCommand('P', "1");
                }
				ZenvirixNaitoManager.Instance.eventManager.Resume();
			} else {
                if (SceneProperties.isBattleConnected) {
                    NaitoSocial.getInstance().SendCommand('P', "0");
                }
				ZenvirixNaitoManager.Instance.eventManager.Pause();
			}
			
			// IsPause is read after the toggle above, so this branch handles the newly paused
			// state.
			if(ZenvirixNaitoManager.Instance.eventManager.IsPause) {
                ZenvirixNaitoManager.Instance.admobManager.ShowBannerPlayScreen();
                if (announcement == null)
                    announcement = GameObject.Find("NaitoAnnouncement").GetComponent<NaitoAnnouncement>();
                    if (announcement != null)
                        announcement.SetVisible(true);
					// Only the two announcement statements above depend on the null checks. This
					// line and the ones below run on every pause, whatever the indentation
					// suggests.
					ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
					ZenvirixNaitoManager.Instance.puzzleManager.SetVisibleGoalPanel(true);
					ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideConfirmPanel();
					JMFRelay.UnselectBoard();
					
					ZenvirixNaitoManager.Instance.eventManager.Pause();
					
					// Navigate to pause panel
					menuPanelCustom.GotoPauseMenu();
					
					// ChangePress is passed as the callback that re-enables pausePress.
					ZenvirixNaitoManager.Instance.puzzleManager.SetVisiblePuzzleBoard(false, new System.Action(ChangePress));
					icon.SetSprite(playSprite);
					
					if(SceneProperties.CurrentLevel.type == Sys_LevelType.WAR) {
						// Turn on pause mode
						pauseMode.gameObject.SetActive(true);
						LeanTween.scale(pauseMode, scaleTween, durationTime).setEase(tweenType).setUseEstimatedTime(true);
					} 
			}
			// RESUME GAME ...
			else if(!ZenvirixNaitoManager.Instance.eventManager.IsPause) {
				ZenvirixNaitoManager.Instance.admobManager.HideBannerPlayScreen();
                announcement.SetVisible(false);
				ZenvirixNaitoManager.Instance.eventManager.Resume();
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);	
				// Returns the menu to the panel that GotoPauseMenu hid.
				menuPanelCustom.GotoBackMenu();

				icon.SetSprite(pauseSprite);

				ZenvirixNaitoManager.Instance.puzzleManager.SetVisiblePuzzleBoard(true, new System.Action(ChangePress));
					
				if(SceneProperties.CurrentLevel.type == Sys_LevelType.WAR) {
					// Turn off pause mode
					pauseMode.gameObject.SetActive(false);
				} 
			}

            // wait for pause animation end
            StartCoroutine(checkEvent());
            LeanTween.scale(this.gameObject, scaleTween, durationTime).setEase(tweenType).setUseEstimatedTime(true);
        }
	}
} //end class
