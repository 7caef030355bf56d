/*
 * Loading room: on entry it shows the current level's tooltips and an animated Loading label.
 * After waitInSecond seconds it stops the label and hands control to delegateEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fungus;

public class R_LoadingScreen : Room {
	/// <summary>
	/// Invoked once the wait ends, so it must be assigned before then.
	/// </summary>
	public System.Action delegateEvent;

	public tk2dTextMesh tooltipMessage;
	public tk2dTextMesh loadingMessage;

	public float waitInSecond = 3F;

	private bool isLoading = true;

	void OnEnter()
	{	
		StartCoroutine(AnimateText());
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HiddenALL();
		if(Application.platform == RuntimePlatform.Android) {
			ZenvirixNaitoManager.Instance.admobManager.ShowBannerLoadingScreen();
		} else {
			ZenvirixNaitoManager.Instance.admobManager.HideBannerALL();
		}
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideNaitopediaButton();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.HideFacebookLoginButton();

		tooltipMessage = transform.FindChild("Tooltip").FindChild("Panel").FindChild("Message").GetComponent<tk2dTextMesh>();

		PuzzleTooltip[] tooltip = SceneProperties.CurrentLevel.Tooltips;
		string tooltips = string.Empty;
		// Tooltips are joined one per line, each followed by a newline: A and B give "A\nB\n".
		foreach(PuzzleTooltip tool in tooltip) {
			tooltips += tool.tooltip + "\n";
		}
		tooltipMessage.text = tooltips;

		Invoke("transitionEvent",waitInSecond);
	}

	IEnumerator AnimateText() {
		// One cycle takes 1.7 s (0.4 + 0.5 + 0.4 + 0.4). isLoading is checked only at the top, so
		// a cycle already under way finishes after transitionEvent.
		while(isLoading) {
			loadingMessage.text = "Loading";
			yield return new WaitForSeconds(0.4F);
			loadingMessage.text = "Loading.";
			yield return new WaitForSeconds(0.5F);
			loadingMessage.text = "Loading..";
			yield return new WaitForSeconds(0.4F);
			loadingMessage.text = "Loading...";
			yield return new WaitForSeconds(0.4F);
		}
	}

	void transitionEvent() {
		isLoading = false;
		delegateEvent.Invoke();
	}
}
