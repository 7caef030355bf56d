/*
 * Short message popup with a goal icon chosen from the puzzle mode; it either hides itself after
 * 1.5 seconds or waits for its close button.
 */
using UnityEngine;

public class InfoAlert : AbstractAlertMessage {

	private tk2dSprite slotPanel;
	private tk2dSprite slotIcon;
	private GameObject closeButton;
	private tk2dTextMesh messageText;

	/// <summary>
	/// Icon scales: fixRuleScale for mode-specific goal icons and fixGeneralScale for the MATCH
	/// settings icon.
	/// </summary>
	private Vector3 fixRuleScale = new Vector3(3f, 3f, 0.1f);
	private Vector3 fixGeneralScale = new Vector3(5f, 5f, 0.1f);

	public InfoAlert ()
	{
	}

	public override Alert_MessageType MessageType
	{
		get { return Alert_MessageType.INFO; }
	}

	protected override void SetupAlert ()
	{
		slotPanel = transform.FindChild ("SlotPanel").GetComponent<tk2dSprite> ();
		slotIcon = transform.FindChild ("SlotPanel").FindChild ("IconAvatar").GetComponent<tk2dSprite> ();
		closeButton = transform.FindChild ("CloseButton").gameObject;
		closeButton.SetActive (true);
		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem>());
		messageText = transform.FindChild ("TextMessage").GetComponent<tk2dTextMesh> ();

		// Integer division truncates first: 768 by 1024 gives 76800 / 1024 = 75 and then 0.75, so
		// the exact comparison below succeeds; 1080 by 1920 gives 56, which becomes 0.56.
		float ratio = Screen.width * 100 / Screen.height / 100f;
		if (ratio == 0.75f) {
			transform.localScale = new Vector3 (1.15f, 1.15f, 1f);
		}
	}

	public void ShowInfoWindow(string msg, Sys_PuzzleMode pMode = Sys_PuzzleMode.MATCH, bool isCloseAutomatically = true, GameObject target = null, string eventClick = ""){
		if (!this.IsShow) {
			messageText.text = msg;

			if (pMode == Sys_PuzzleMode.MATCH) {
				slotIcon.SetSprite ("ICON_Settings_HowToPlay(SETTING)");
				slotIcon.scale = fixGeneralScale;
				slotPanel.SetSprite ("ICON_Goals_BASE-bw");
			} else {
				// The sprite name uses the enum member name of pMode.
				slotIcon.SetSprite ("ICON_Goals_" + pMode);
				slotIcon.scale = fixRuleScale;
				slotPanel.SetSprite ("ICON_Goals_BASE-color");
			}

			// While auto-closing, the button's collider is off so it cannot be clicked.
			closeButton.GetComponent<BoxCollider2D> ().enabled = !isCloseAutomatically;

			// Without a target, the close button uses the default close event; with one, it sends
			// eventClick to that target.
			if (target == null) {
				AddCloseEventToObject(closeButton.GetComponent<tk2dUIItem> ());
			} else {
				closeButton.GetComponent<tk2dUIItem> ().sendMessageTarget = target;
				closeButton.GetComponent<tk2dUIItem> ().SendMessageOnClickMethodName = eventClick;
			}

			if (isCloseAutomatically) {
				Invoke ("HideMe",1.5f);
				this.durationTime = 1f;
			} else {
				this.durationTime = 1.5f;
			}
			ShowMe ();
		}
	}

}
