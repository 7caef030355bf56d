/*
 * Modal quit dialog. showWindow disables the listed background windows, turning off scrolling on
 * scroll areas and deactivating other objects, and bounces the message window into view. Cancel
 * slides the window away and restores the background windows, while OK closes the local database
 * and quits.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	
	public GameObject[] disabledWindows;
	public GameObject messageWindow;
	
	private bool isActive = true;
	
	public void OnClickCancel() {
		isActive = true;
		// The 0.6 second delay lets the 0.5 second hide tween finish before the background windows
		// come back.
		Invoke("changeStatusWindow", 0.6f);
		hideWindow();
	}
	
	public void OnClickOK() {
		// Close connection local database
		DBAccess.CloseConnection();
		
		Application.Quit();
	}
	
	void changeStatusWindow() {
		foreach(GameObject item in disabledWindows) {
			if (item.GetComponent<tk2dUIScrollableArea>() != null) {
				tk2dUIScrollableArea script = item.GetComponent<tk2dUIScrollableArea>();
				script.allowScrollWheel = isActive;
				script.allowSwipeScrolling = isActive;
			} else {
				item.SetActive(isActive);	
			}
		}
	}
	
	public void showWindow() {
		isActive = false;
		changeStatusWindow();
		LeanTween.moveY(messageWindow, (0.5f), 1.0f).setEase(LeanTweenType.easeOutBounce);
	}
	
	void hideWindow() {
		LeanTween.moveY(messageWindow, 5f, 0.5f);
	}
} //end class
