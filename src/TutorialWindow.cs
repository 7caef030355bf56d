/*
 * Runs a sequence of tutorial pages fronted by an animated guide character. ShowTutorial pauses
 * game time outside the menu and finds the first page not yet recorded as shown, or takes the
 * first page when ignoreData is true. It then plays a poof clip and masks the HUD. RefreshData
 * records the page, fills the texts and tweens the character to its target before revealing the
 * window. Closing steps to the next page or ends the sequence; skipping records every page. Setup
 * must run before anything else.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialWindow : MonoBehaviour {

    private tk2dTextMesh captionText;
    private tk2dTextMesh bodyText;
    private tk2dSpriteAnimator lunaTutorialAnim;
    private tk2dSprite lunaTutorialSprite;

    private List<TutorialData> currentData;
    private int index;

    public GameObject[] staticNavigators;
    private bool isNavigatorRefresh;
    /// <summary>
    /// True while a sequence is open. The click handlers ignore input when it is false, and the
    /// clip handler branches on it.
    /// </summary>
    private bool isShow;
    private bool init;

    // Use this for initialization/
    public void Setup(){
        // The guard stops repeated calls from repeating the child lookups or reassigning the
        // completion delegate. The character is found as a sibling under the parent.
        if(!init){
            captionText = transform.FindChild("Background").FindChild("Caption").GetComponent<tk2dTextMesh>();
            bodyText = transform.FindChild("Background").FindChild("Body Text").GetComponent<tk2dTextMesh>();
            lunaTutorialAnim = transform.parent.FindChild("Luna-Tutorial").GetComponent<tk2dSpriteAnimator>();
            lunaTutorialSprite = lunaTutorialAnim.GetComponent<tk2dSprite>();

            lunaTutorialAnim.AnimationCompleted = EventCompleteDelegate;

            init = true;
        }
    }

    /// <summary>
    /// Runs at the end of every clip on the character animator. While a sequence is open it chains
    /// from the poof into the "Tutorial-Luna" clip. After close or skip clears isShow, the final
    /// poof lands here instead and performs the teardown.
    /// </summary>
    private void EventCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
        if (isShow) {
            lunaTutorialAnim.Play("Tutorial-Luna");
            ZenvirixNaitoManager.Instance.eventManager.HUDCamera.EnableMasking();
        } else {
            lunaTutorialAnim.gameObject.SetActive(false);
            ZenvirixNaitoManager.Instance.eventManager.HUDCamera.DisableMasking();

            EnableSwipePanel();
            SceneProperties.IsTutorialShow = false;
            GetComponent<NavigatorButtonMarking>().Deactivated();
        }
    }

    public void ShowTutorial(List<TutorialData> data, bool ignoreData=false){
        SceneProperties.IsTutorialShow = true;
        isNavigatorRefresh = false;

        if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
            // Game time stops here. The move tween in RefreshData uses estimated time, so it still
            // plays while timeScale is 0.
            Time.timeScale = 0;
        }
        bool showed = false;
        index = 0;
        currentData = data;

        // Cari tutorial yang belum show
        while(index<data.Count){
            // index stays on the chosen page, and OnCloseClick continues from there. For example,
            // with three pages of which only the first was seen, index stops at 1.
            if (ignoreData || !ZenvirixNaitoManager.Instance.dataManager.HasShownTutorial(data[index].Id)) {
                isShow = true;

                ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FX_Poof);
                lunaTutorialAnim.Play("FX_Poof");
                lunaTutorialAnim.gameObject.SetActive(true);
                ZenvirixNaitoManager.Instance.eventManager.HUDCamera.EnableMasking();

                showed = true;
                RefreshData(data[index]);
                break;
            }
            index++;
        }

        // gak ada tutor yang di show
        if(!showed){
            if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
                Time.timeScale = 1;
            }
            ZenvirixNaitoManager.Instance.eventManager.HUDCamera.DisableMasking();

            EnableSwipePanel();
            SceneProperties.IsTutorialShow = false;
        } else if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
            ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
        }
    }

    private void DisableSwipePanel() {
        if (Fungus.Game.GetInstance() != null
            && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage") {
            Fungus.Game.GetInstance().commandQueue.CallCommandMethod(
                    Fungus.Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
        }
    }

    private void EnableSwipePanel() {
        if (Fungus.Game.GetInstance() != null
            && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage") {
            Fungus.Game.GetInstance().commandQueue.CallCommandMethod(
                    Fungus.Game.GetInstance().activeRoom.gameObject, "EnableSwipe");
        }
    }

    private void RefreshData(TutorialData data){
        if (isShow) {
           
            // A page counts as shown as soon as it is displayed, before the player closes it.
            ZenvirixNaitoManager.Instance.dataManager.SetShowTutorial(data.Id);

            captionText.text = data.Caption;
            bodyText.text = data.BodyText;
            lunaTutorialSprite.FlipX = data.Flip;

            Vector3 target = new Vector3(data.TargetPosition.x, data.TargetPosition.y, 8);
            LeanTween.moveLocal(lunaTutorialAnim.gameObject, target, 1).setEase(LeanTweenType.easeOutQuart).setUseEstimatedTime(true).setOnComplete(() => {
                // The window moves to the page's position and appears only after the character
                // arrives. Navigator markings are installed only once per ShowTutorial call.
                transform.localPosition = data.PositionWindow;
                gameObject.SetActive(true);
                if (!isNavigatorRefresh) {
                    GetComponent<NavigatorButtonMarking>().setNavigators(staticNavigators);
                    GetComponent<NavigatorButtonMarking>().Activated();

                    isNavigatorRefresh = true;
                }
            });
        }
    }

    private void OnSkipTutorialClick(){
        if (isShow) {
           
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);

            gameObject.SetActive(false);
            // Pages after the current one are recorded as well, so none of them will appear later.
            foreach (var item in currentData) {
                ZenvirixNaitoManager.Instance.dataManager.SetShowTutorial(item.Id);
            }

            isShow = false;
            lunaTutorialAnim.StopAndResetFrame();
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FX_Poof);
            lunaTutorialAnim.Play("FX_Poof");
            if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
                Time.timeScale = 1;
            }
            ZenvirixNaitoManager.Instance.eventManager.HUDCamera.DisableMasking();
        }
    }

    private void OnCloseClick(){
        if (isShow) {
           
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            gameObject.SetActive(false);

            // Following pages are shown without checking whether they were seen before. For
            // example, with three pages and index 1, a close shows page index 2 and the next close
            // ends the sequence.
            if (index < currentData.Count-1) {
                RefreshData(currentData[++index]);
            } else {
                isShow = false;
                lunaTutorialAnim.StopAndResetFrame();
                ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FX_Poof);
                lunaTutorialAnim.Play("FX_Poof");

                if (ZenvirixNaitoManager.Instance.CurrentScreen != Sys_ActiveScreen.MENU) {
                    Time.timeScale = 1;
                }
            }
        }
    }
}
