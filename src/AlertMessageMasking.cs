/*
 * Hides the linked alert window when this object is clicked, but only when it is flagged as a
 * close button.
 */
using UnityEngine;

public class AlertMessageMasking : MonoBehaviour {

	public bool isCloseButton;
	public NaitoAlertMessage alertMessage;


	void OnMouseDown(){

		if(isCloseButton){
			
			alertMessage.HideWindow();
		}
	}
}
