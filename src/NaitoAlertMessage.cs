/*
 * Keeps one lazily created instance per alert type. AlertMessage<T> returns the cached instance
 * for a type. On a miss, InstantiateAlertMessage<T> clones the first prefab in alertMessages with
 * that MessageType, calls its Init with this transform, caches it and returns it. Callers record
 * the visible alert through SetActiveData, and IsShow and HideWindow act only on that recorded
 * alert. Cache lookups use exceptions: a missing key or a failed cast to T falls through to the
 * catch.
 */
using UnityEngine;
using System.Collections.Generic;

public class NaitoAlertMessage : MonoBehaviour {

	/// <summary>
	/// These stay null until SetActiveData is called. Until then IsShow returns false and
	/// HideWindow does nothing.
	/// </summary>
	private Alert_MessageType alertTypeActive;
	private AbstractAlertMessage alertMessageActive;

	/// <summary>
	/// Prefabs set in the inspector. They are searched in order, so the first entry with a given
	/// MessageType wins.
	/// </summary>
	public AbstractAlertMessage[] alertMessages;
	/// <summary>
	/// At most one instance per type. Entries are added only after a lookup for that key has
	/// failed.
	/// </summary>
	private Dictionary<Alert_MessageType,AbstractAlertMessage> dataAlertMessages = new Dictionary<Alert_MessageType,AbstractAlertMessage>();

	#region PROPERTIES
	public bool IsShow{
		get{
			if(alertMessageActive == null){
				return false;
			}else{
				return alertMessageActive.IsShow;
			}
		}
	}

	public Alert_MessageType AlertTypeActive{
		get{
			return alertTypeActive;
		}
	}
	#endregion

	/// <summary>
	/// Only records which alert counts as active; it shows or hides nothing itself.
	/// </summary>
	public void SetActiveData(Alert_MessageType pType, AbstractAlertMessage pAlert){
		alertTypeActive = pType;
		alertMessageActive = pAlert;
	}

	/// <summary>
	/// The catch runs on a cache miss. A prefab whose MessageType matches but whose exact runtime
	/// type is in none of the branches ends the search with null, so a subclass of a listed alert
	/// type is never created.
	/// </summary>
	private T InstantiateAlertMessage<T>(Alert_MessageType pType) where T : AbstractAlertMessage {
		try{
			T msgExist = (T) dataAlertMessages[pType];
			return msgExist; 
		}catch{
			foreach ( AbstractAlertMessage item in alertMessages){
				if(item.MessageType == pType){
					
					//START_CONFIRMATION
					if(item.GetType() == typeof(ConfirmationAlert) ){
						// Every branch repeats the same four steps: clone the prefab, call Init
						// with this manager's transform, cache the clone under pType, and return
						// it converted with "as T". If T differs from the prefab's type, the clone
						// stays cached but this call returns null.
						ConfirmationAlert dataconfirmation = Instantiate(item) as ConfirmationAlert;
						dataconfirmation.Init(this.transform);
						dataAlertMessages.Add(pType,dataconfirmation);
						return dataconfirmation as T;
					}
					//END_CONFIRMATION

					//START_REDEEM_VOUCHER
					else if(item.GetType() == typeof(RedeemVoucherAlert) ){
						RedeemVoucherAlert inputalert = Instantiate(item) as RedeemVoucherAlert;
						inputalert.Init(this.transform);
						dataAlertMessages.Add(pType,inputalert);
						return inputalert as T;
					}
					//END_REDEEM_VOUCHER

					//START_CHECK_CONNECTION
					else if(item.GetType() == typeof(CheckConnectionAlert) ){
						CheckConnectionAlert checkconnect = Instantiate(item) as CheckConnectionAlert;
						checkconnect.Init(this.transform);
						dataAlertMessages.Add(pType,checkconnect);
						return checkconnect as T;
					}
					//END_CHECK_CONNECTION

					//START_GENERALSETTING
					else if(item.GetType() == typeof(GeneralSettingAlert) ){
						GeneralSettingAlert generalSetting = Instantiate(item) as GeneralSettingAlert;
						generalSetting.Init(this.transform);
						dataAlertMessages.Add(pType,generalSetting);
						return generalSetting as T;
					}
					//END_GENERALSETTING

					//START_REWARD
					else if(item.GetType() == typeof(RewardAlert) ){
						RewardAlert rewardSetting = Instantiate(item) as RewardAlert;
						rewardSetting.Init(this.transform);
						dataAlertMessages.Add(pType,rewardSetting);
						return rewardSetting as T;
					}
					//END_REWARD

					//START_HELPSETTING
					else if(item.GetType() == typeof(HelpSettingAlert) ){
						HelpSettingAlert helpSetting = Instantiate(item) as HelpSettingAlert;
						helpSetting.Init(this.transform);
						dataAlertMessages.Add(pType,helpSetting);
						return helpSetting as T;
					}
					//END_HELPSETTING

					//START_BUYLISTALERT
					else if(item.GetType() == typeof(BuyListAlert) ){
						BuyListAlert buyList = Instantiate(item) as BuyListAlert;
						buyList.Init(this.transform);
						dataAlertMessages.Add(pType,buyList);
						return buyList as T;
					}
					//END_BUYLISTALERT

					//START_SELECTSLOT
					else if(item.GetType() == typeof(SelectSlotAlert) ){
						SelectSlotAlert slotSelect = Instantiate(item) as SelectSlotAlert;
						slotSelect.Init(this.transform);
						dataAlertMessages.Add(pType,slotSelect);
						return slotSelect as T;
					}
					//END_SELECTSLOT

					///START_UPGRADEALERT
					else if(item.GetType() == typeof(UpgradeAlert) ){
						UpgradeAlert upgradeSlot = Instantiate(item) as UpgradeAlert;
						upgradeSlot.Init(this.transform);
						dataAlertMessages.Add(pType,upgradeSlot);
						return upgradeSlot as T;
					}
					///END_UPGRADEALERT

					///START_NAITOPEDIAALERT
					else if(item.GetType() == typeof(NaitopediaAlert) ){
						NaitopediaAlert naitopediaSlot = Instantiate(item) as NaitopediaAlert;
						naitopediaSlot.Init(this.transform);
						dataAlertMessages.Add(pType,naitopediaSlot);
						return naitopediaSlot as T;
					}
					///END_NAITOPEDIAALERT

					///START_HELPALERT
					else if(item.GetType() == typeof(HelpAlert)){
						HelpAlert obj = Instantiate(item) as HelpAlert;
						obj.Init(this.transform);
						dataAlertMessages.Add(pType,obj);
						return obj as T;
					}
					///END_HELPALERT

					///START_INFO
					else if(item.GetType() == typeof(InfoAlert)){
						InfoAlert info = Instantiate(item) as InfoAlert;
						info.Init(this.transform);
						dataAlertMessages.Add(pType,info);
						return info as T;
					}
					///END_INFO

					///START_NOTENOUGH
					else if(item.GetType() == typeof(NotEnoughAlert)){
						NotEnoughAlert ne = Instantiate(item) as NotEnoughAlert;
						ne.Init(this.transform);
						dataAlertMessages.Add(pType,ne);
						return ne as T;
					}
					///END_NOTENOUGH

					///START_BUYWARNING
					else if(item.GetType() == typeof(BuyWarningAlert)){
						BuyWarningAlert bw = Instantiate(item) as BuyWarningAlert;
						bw.Init(this.transform);
						dataAlertMessages.Add(pType,bw);
						return bw as T;
					}
					///END_BUYWARNING

					///START_DAILYREWARD
					else if(item.GetType() == typeof(DailyRewardAlert)){
						DailyRewardAlert bw = Instantiate(item) as DailyRewardAlert;
						bw.Init(this.transform);
						dataAlertMessages.Add(pType,bw);
						return bw as T;
					}
					///END_DAILYREWARD

					///START_SETTING
					else if(item.GetType() == typeof(SettingAlert)){
						SettingAlert set = Instantiate(item) as SettingAlert;
						set.Init(this.transform);
						dataAlertMessages.Add(pType,set);
						return set as T;
					}
					///END_SETTING

					///START_MISSIONBRIEFING
					else if(item.GetType() == typeof(ShowMissionAlert)){
						ShowMissionAlert sma = Instantiate(item) as ShowMissionAlert;
						sma.Init(this.transform);
						dataAlertMessages.Add(pType,sma);
						return sma as T;
					}
					///END_MISSIONBRIEFING

					///START_MISSIONFACEBOOK
					else if(item.GetType() == typeof(MissionFacebookAlert)){
						MissionFacebookAlert mfa = Instantiate(item) as MissionFacebookAlert;
						mfa.Init(this.transform);
						dataAlertMessages.Add(pType,mfa);
						return mfa as T;
					}
					///END_MISSIONFACEBOOK

					///START_MISSIONFACEBOOKLIST
					else if(item.GetType() == typeof(MissionFacebookListAlert)){
						MissionFacebookListAlert mfa = Instantiate(item) as MissionFacebookListAlert;
						mfa.Init(this.transform);
						dataAlertMessages.Add(pType,mfa);
						return mfa as T;
					}
					///END_MISSIONFACEBOOKLIST

					return null;
				}
			}
			// No prefab in alertMessages has this MessageType, so nothing is cached and later
			// calls search again.
			return null;
		}
	}

	/// <summary>
	/// Main entry point. The first call for a type builds the alert, and later calls with the same
	/// type return that same cached instance.
	/// </summary>
	public T AlertMessage<T>(Alert_MessageType pType) where T : AbstractAlertMessage {
		try{
			T msgExist = (T) dataAlertMessages[pType];
			return msgExist; 
		}catch{
			return this.InstantiateAlertMessage<T>(pType);
		}
	}

	/// <summary>
	/// Hides only the recorded active alert and leaves every other cached alert as it is.
	/// </summary>
	public void HideWindow(){
		if(alertMessageActive != null){
			alertMessageActive.HideMe();
		}
	}
}
