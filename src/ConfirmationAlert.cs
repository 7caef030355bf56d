/*
 * Yes/No confirmation dialog. SetupAlert wires No and Close to hide the dialog.
 * ShowConfirmationWindow points Yes at the caller's target and method, optionally points No at a
 * caller method, sets the title by confirmation type and shows the dialog.
 */
using UnityEngine;

public class ConfirmationAlert : AbstractAlertMessage {

	Confirmation_Type confirmType;
	tk2dUIItem okButton;
	tk2dUIItem cancelButton;
	GameObject closeButton;
	tk2dTextMesh messageText;
	tk2dTextMesh titleImage;

	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.CONFIRMATION;
		}
	}


	protected override void SetupAlert() {
		okButton = transform.FindChild ("YesButton").GetComponent<tk2dUIItem> ();
		cancelButton = transform.FindChild ("NoButton").GetComponent<tk2dUIItem> ();
		AddCloseEventToObject (cancelButton);
		closeButton = transform.FindChild ("CloseButton").gameObject;
		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
		messageText = transform.FindChild ("TextMessage").GetComponent<tk2dTextMesh> ();
		titleImage = transform.FindChild ("TextImage").GetComponent<tk2dTextMesh> ();
	}

	public void ShowConfirmationWindow(Confirmation_Type pType, GameObject target,string eventDelegation, string message = "", bool isClosable = false, string cancelEvent = "")
	{
		if (!IsShow) {
				// Close appears only when isClosable is true, and it always just hides the dialog.
				closeButton.SetActive (isClosable);
				messageText.text = message;
				okButton.sendMessageTarget = target;
				okButton.SendMessageOnClickMethodName = eventDelegation;
				// An empty cancel event resets No to the default hide, so a custom cancel from an
				// earlier call does not linger.
				if (cancelEvent != string.Empty) {
						cancelButton.sendMessageTarget = target;
						cancelButton.SendMessageOnClickMethodName = cancelEvent;
				} else {
						AddCloseEventToObject (cancelButton);
				}
				// Confirmation and Upgrade share a title; any other type keeps whatever title was
				// shown last.
				if (pType == Confirmation_Type.Quit) {
						titleImage.text = "DO YOU WANT TO QUIT?";
				} else if (pType == Confirmation_Type.Confirmation) {
						titleImage.text = "ARE YOU SURE?";
				} else if (pType == Confirmation_Type.Upgrade) {
						titleImage.text = "ARE YOU SURE?";
				}
				this.ShowMe ();
		}

	}
	
}
