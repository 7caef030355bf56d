/*
 * Cycles a scrollable menu through several panels. Each click advances to the next panel index,
 * activates that panel, eases the scroll area to the matching percentage from selectedEvents, then
 * deactivates the previous panel. A pause mode scrolls to pausePosition instead and hides the
 * current panel, and GotoBackMenu brings that panel back. The isSwitch flag lets only one switch
 * run at a time and is exposed so other scripts can check it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class MenuButtonCustom : MonoBehaviour {
    public float turnSpeed = 1.0f;

    public GameObject[] menuPanels;
    public GameObject pauseMenuPanel;
    [Range(0.0f,1.0f)]
    public float[] selectedEvents;
    [Range(0.0f,1.0f)]
    public float pausePosition;
	
	public tk2dUIScrollableArea scrollArea;

    private bool isSwitch = false;
    private int indexSelected = 0;
    private tk2dSprite selectedMenu;
    private GameObject selectedMenuObject;

    private tk2dClippedSprite thisSprite;
    private tk2dSprite thisChildSprite;

    public string SelectedMenu {
        get {
            if (selectedMenuObject == null) {
                return string.Empty;
            }
            return selectedMenuObject.name;
        }
    }

    public bool IsSwitch {
        get {
            return this.isSwitch;
        }
    }

	void Start() {
        selectedMenu = transform.FindChild("SelectedMenu").GetComponent<tk2dSprite>();
        selectedMenuObject = menuPanels[indexSelected];

        thisSprite = this.GetComponent<tk2dClippedSprite>();
        // Same child component as selectedMenu, read again for recolouring.
        thisChildSprite = transform.FindChild("SelectedMenu").GetComponent<tk2dSprite>();
        // In a connected battle the button is grayed and its SphereCollider disabled, which stops
        // Unity's mouse callbacks such as OnMouseUp for this object.
        if (SceneProperties.isBattleConnected) {
            if (thisSprite != null) {
                thisSprite.color = Color.gray;
            }
            if (thisChildSprite != null) {
                thisChildSprite.color = Color.gray;
            }
            if (transform != null && transform.GetComponent<SphereCollider>() != null) {
                transform.GetComponent<SphereCollider>().enabled = false;
            }
        }
	}
	
    //Call back for events
    public void OnMouseUp() {
        // Ignored while paused or while a switch is still animating. A click plays a sound,
        // punch-scales the button and switches over one second.
        if (!ZenvirixNaitoManager.Instance.eventManager.IsPause && !isSwitch) {
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
            LeanTween.scale(this.gameObject, new Vector3(0.35f, 0.35f, 0), 1.0f).setEase(LeanTweenType.punch).setUseEstimatedTime(true);
            StartCoroutine(panelSwitch(1.0f));
        }
    }

    IEnumerator panelSwitch(float aTime, bool isPauseMenu = false) {

        // Calls made while a switch is running do nothing, so overlapping coroutines never fight
        // over the scroll area.
        if (!isSwitch) {
            isSwitch = true;
            int indexBefore = indexSelected;
            float scrollPercentage = 0f;
            pauseMenuPanel.SetActive(isPauseMenu);
            if (isPauseMenu) {
                this.thisSprite.color = Color.gray;
                this.thisChildSprite.color = Color.gray;
                scrollPercentage = pausePosition;
            }
            else {
                // Wraps around: with three entries, index 2 advances to 0.
                if((++indexSelected) >= selectedEvents.Length) {
                    indexSelected = 0;
                }

                if (indexBefore != indexSelected) {
                    this.thisSprite.color = Color.white;
                    this.thisChildSprite.color = Color.white;
                }
                scrollPercentage = selectedEvents[indexSelected];

                GameObject panelMenu = menuPanels[indexSelected];
                // The new panel is shown before scrolling so it is visible during the slide, and
                // the old one is hidden only after the scroll finishes.
                panelMenu.SetActive(true);
                selectedMenuObject = panelMenu;
                // Derives the icon sprite from the panel name, e.g. "AttackerMenuPanel" becomes
                // "attacker".
                selectedMenu.SetSprite(panelMenu.name.Replace("MenuPanel", string.Empty).ToLower());
            }

            float t = 0f;
            while (t < 1.0f) {
                t +=  tk2dUITime.deltaTime / aTime;
                // Lerps from the current value each frame, so the motion eases out and lands
                // exactly on the target once t passes 1. With aTime 1 this takes about one second
                // of tk2dUITime.
                float currentPercentage = Mathf.Lerp(scrollArea.Value, scrollPercentage, t);
                scrollArea.SetScrollPercentWithoutEvent(currentPercentage);
                yield return null;
            }

            if (!isPauseMenu) {
                if (indexBefore != indexSelected) {
                    GameObject panelMenu = menuPanels[indexBefore];
                    panelMenu.SetActive(false);
                }
            }
            else {
                // Hides the panel that was showing before the pause, and GotoBackMenu later shows
                // it again.
                menuPanels[indexSelected].SetActive(false);
            }
            isSwitch = false;
        }
        yield return null;
    }

    public void SelectAttackMenu() {
        // Advances one step only when the attacker panel is not already the selected one.
        if (selectedMenuObject.name != "AttackerMenuPanel") {
            OnMouseUp();
        }
    }

    public void GotoPauseMenu() {
        if (ZenvirixNaitoManager.Instance.eventManager.IsPause) {
            StartCoroutine(panelSwitch(1.0f, true));
        }
    }

    public void GotoBackMenu() {
        if (!ZenvirixNaitoManager.Instance.eventManager.IsPause) {
            // The decrement is undone by the increment in panelSwitch, so the same panel is
            // reactivated and recoloured white. For example, index 2 becomes 1 here, then 2 again,
            // and panel 1 is deactivated. With one entry the index stays 0 and the colours are
            // left unchanged.
            if (--indexSelected < 0) {
                indexSelected = selectedEvents.Length - 1;
            }
            StartCoroutine(panelSwitch(1.0f));
        }
    }
} //end class
