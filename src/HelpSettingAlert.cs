/*
 * Menu popup that routes to the general settings window and the four help documents. Each option
 * click plays a click sound, hides all alerts and, after a 0.5-second Invoke, opens the chosen
 * window. It passes this object and the method name CancelEvent, so that window's close button
 * calls CancelEvent here. CancelEvent hides everything again and shows this menu once more after
 * 0.3 seconds.
 */
using UnityEngine;

public class HelpSettingAlert : AbstractAlertMessage {

	private GameObject closeButton;

	public HelpSettingAlert ()
	{
	}

	public override Alert_MessageType MessageType {
		get { return Alert_MessageType.HELPSETTINGS; }
	}

	protected override void SetupAlert ()
	{
		closeButton = transform.FindChild ("CloseButton").gameObject;
		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem>());
	}

	public void ShowHelpSettingsWindow(GameObject target, string eventName){
		if (!this.IsShow) {
			// In the R_LevelStage room with no queued commands, swiping is disabled through the
			// room's DisableSwipe command before the menu opens.
			if (Fungus.Game.GetInstance () != null && Fungus.Game.GetInstance().activeRoom.name == "R_LevelStage" && Fungus.Game.GetInstance().commandQueue.CommandSize == 0) {
				Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject, "DisableSwipe");
			}
			closeButton.SetActive (true);
			// Clicking close sends eventName to target, so the caller decides what happens when
			// this menu closes.
			closeButton.GetComponent<tk2dUIItem> ().sendMessageTarget = target;
			closeButton.GetComponent<tk2dUIItem> ().SendMessageOnClickMethodName = eventName;
			ShowMe ();
		}
	}
		
	private void OnGeneralSettingsClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		// Invoke finds the method by its name string, so renaming ShowGeneralSettings breaks this
		// without a compile error.
		Invoke ("ShowGeneralSettings", 0.5f);
	}

	private void ShowGeneralSettings(){
		ZenvirixNaitoManager.Instance.eventManager.GeneralSettingAlert.ShowSettingsWindow (base.gameObject, "CancelEvent");
	}

	private void CancelEvent(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		// Shows this menu again after the window that was opened from it has been hidden.
		Invoke ("ShowMe", 0.3f);
	}

	private void OnHowToPlaySettingsClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		Invoke ("ShowHowToPlayWindow", 0.5f);
	}

	private void OnFAQSettingsClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		Invoke ("ShowFAQWindow", 0.5f);
	}

	private void OnPrivacyPolicySettingsClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		Invoke ("ShowPrivacyPolicyWindow", 0.5f);
	}

	private void OnTOSSettingsClick(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		Invoke ("ShowTOSWindow", 0.5f);
	}
		
	private void ShowHowToPlayWindow(){
		ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowHelpWindow (Help_Type.HOW_TO_PLAY, true, base.gameObject, "CancelEvent");
	}

	private void ShowFAQWindow(){
		ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowHelpWindow (Help_Type.FAQ, true, base.gameObject, "CancelEvent");
	}

	private void ShowPrivacyPolicyWindow(){
		ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowHelpWindow (Help_Type.PRIVACY_POLICY, true, base.gameObject, "CancelEvent");
	}

	private void ShowTOSWindow(){
		ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowHelpWindow (Help_Type.TERM_OF_SERVICE, true, base.gameObject, "CancelEvent");
	}

}
