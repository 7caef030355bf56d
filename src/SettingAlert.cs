/*
 * Shows the settings alert and routes its buttons to the general settings, voucher and help alerts
 * through the shared event manager, hiding every alert first. Each sub-alert receives this object
 * and the name of CancelEvent, which hides all alerts and reopens this one after 0.3 seconds.
 */
using UnityEngine;
using Fungus;

public class SettingAlert : AbstractAlertMessage 
{
	
	private GameObject closeButton;
	
			public override Alert_MessageType MessageType
	{
		get
		{
			return Alert_MessageType.SETTINGS;
		}
		
	}
	protected override void SetupAlert()
	{
		this.closeButton = transform.FindChild("CloseButton").gameObject;
		AddCloseEventToObject( closeButton.GetComponent<tk2dUIItem>() );
	}
	
	
	
	/// <summary> this alert is for user to set some parameter </summary>
	/// <param name="isClosable"> whether this alert can be closed or not </param>
	public void ShowSettingsWindow( bool isClosable ) 
	{
			if ( !IsShow )
			{
				// Swipe is turned off only when a Fungus game exists, its active room is named
				// R_LevelStage and its command queue is empty; otherwise the window opens without
				// that call.
				if(Fungus.Game.GetInstance()!=null&&Fungus.Game.GetInstance().activeRoom.name=="R_LevelStage"&&Fungus.Game.GetInstance().commandQueue.CommandSize==0)
				{
					Fungus.Game.GetInstance().commandQueue.CallCommandMethod(Fungus.Game.GetInstance().activeRoom.gameObject,"DisableSwipe");
				}
                this.closeButton.SetActive ( isClosable );
				ShowMe();
			}
	}
	
	private void OnGeneralSettingsClick()
	{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound ( PlayFx.CLICK );
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			// The general settings window opens half a second later through Invoke by method name,
			// rather than at once after HideAllAlert.
			Invoke("ShowGeneralSettings", 0.5f);
							
	}
			
	private void ShowGeneralSettings()
	{
			ZenvirixNaitoManager.Instance.eventManager.GeneralSettingAlert.ShowSettingsWindow( gameObject, "CancelEvent" );				
	}
	
	private void OnRestorePurchaseSettingsClick()
	{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound ( PlayFx.CLICK );
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			
			// Unlike the other buttons, the voucher window opens at once with no delay.
			ZenvirixNaitoManager.Instance.eventManager.VoucherAlert.ShowVoucherWindow( gameObject, "CancelEvent" );
	}
	
	private void CancelEvent()
	{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound ( PlayFx.CLICK );
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
			// Other alerts call this method by the name string they were given, so renaming it
			// breaks the path back to this window.
			Invoke("ShowMe", 0.3f);
	}
	
	private void OnHelpSettingsAlert()
	{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound ( PlayFx.CLICK );
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			
			Invoke("ShowHowToPlayWindow", 0.5f);
	}
	
	private void ShowHowToPlayWindow()
	{
			ZenvirixNaitoManager.Instance.eventManager.HelpSettingAlert.ShowHelpSettingsWindow( gameObject, "CancelEvent" );
	}
	

}
