/*
 * Drives one row of the generals list. It fills the row's labels from the SlotGeneralData it
 * holds. When the buy button is pressed it checks the player's gems or coins and hands a
 * confirmation request to the buy-warning alert, naming UnlockGeneral or UpgradeGeneral. Those two
 * methods post a TransactionPurchase notification, store a new CurrentDataGeneral record under
 * "General_" plus the general's id, attach that record to the general data and redraw the row.
 * Upgrading the generals with id 11, 12 or 99 also unlocks one item, attacker or defender slot
 * through OpenSlot. SpecificSetup must run before specificRefresh, because the refresh writes to
 * the quantity panel and text that SpecificSetup looks up.
 */
using System;

public class GeneralDataPanel : AbstractDataPanel{
	/// <summary>
	/// Child "SlotQty" found in SpecificSetup; specificRefresh shows or hides it depending on
	/// ShowStat.
	/// </summary>
	private UnityEngine.GameObject qtyPanel;
	private tk2dTextMesh qtyText;

	//Change Scale For Text
	private UnityEngine.Vector3 scaleTextBooster = new UnityEngine.Vector3(0.4f, 0.4f, 0.1f);
	/// <summary>
	/// The quantity text uses scaleTextBooster for the BOOSTER avatar and this scale for every
	/// other stat row, as set in specificRefresh.
	/// </summary>
	private UnityEngine.Vector3 scaleTextOther = new UnityEngine.Vector3(0.65f, 0.65f, 0.1f);

	/// <summary>
	/// Typed view of the inherited slotData; the cast throws InvalidCastException if the panel was
	/// set up with another slot type.
	/// </summary>
	public SlotGeneralData SlotGeneral{
		get{
			return (SlotGeneralData)this.slotData;
		}
	}

	/// <summary>
	/// Plays a click, then opens the castle status window for the SLOT_GENERAL_CASTLE_NAITO avatar,
	/// or else the general-info help keyed by the avatar name.
	/// </summary>
	private void ShowHelp(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
		if (SlotGeneral.Avatar == "SLOT_GENERAL_CASTLE_NAITO") {
			ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowStatusCastleWindow (SlotGeneral);
		} else {
			ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowInfoWindow (Help_Type.GENERAL_INFO, SlotGeneral.Avatar);
		}
	}

	/// <summary>
	/// A locked general is paid in gems against BuyData.UnlockPrice, an unlocked one in coins
	/// against GeneralBuyData.BuyPriceFix. The test is a strict less-than, so a balance equal to
	/// the price goes on: 100 coins against a price of 100 opens the confirmation. Nothing is spent
	/// here. The last argument equals the name of the private method, UnlockGeneral or
	/// UpgradeGeneral, that records the purchase; no other shown code calls those methods.
	/// </summary>
	protected override void OnBuyAction(AbstractDataPanel data){
		// action for upgrade general

		if (slotData.AttributeLocked) {
			if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < slotData.BuyData.UnlockPrice) {
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.GEMS);
			} else {
				string sMessage = "Unlock \"" + SlotGeneral.GeneralData.Title + "\"";
				ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning (SlotGeneral.GeneralData
					                                                                  , Currency.Gems
					                                                                  , sMessage
					                                                                  , this.gameObject
					                                                                  , "UnlockGeneral");
			}
		} else {
			// The cast assumes BuyData is a GeneralBuyData; any other type throws here.
			if (ZenvirixNaitoManager.Instance.dataManager.CurrentCoins < ((GeneralBuyData)slotData.BuyData).BuyPriceFix) {
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.COINS);
			} else {
				string sMessage = "Purchase \"" + SlotGeneral.GeneralData.Title + "\"";
				ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning (SlotGeneral.GeneralData
					                                                                  , Currency.Coins
					                                                                  , sMessage
					                                                                  , this.gameObject
					                                                                  , "UpgradeGeneral");
			}
		}
	}

	/// <summary>
	/// Posts the gem cost as a TransactionPurchase, then stores a fresh record at level 0 with
	/// IsLocked false, replacing any record under the same key. Refresh and AvatarMarking run after
	/// the record is attached to GeneralData, so they draw the unlocked state.
	/// </summary>
	private void UnlockGeneral(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);// play sound button

		//handle on parse Database
		NotificationCenter.DefaultCenter().PostNotification (this.gameObject,"TransactionPurchase", 
			new CurrentDataTransactions(Currency.Gems
				, true
				, ((GeneralBuyData)slotData.BuyData).UnlockPrice
				, DateTime.Now));

		CurrentDataGeneral cdg = new CurrentDataGeneral (SlotGeneral.GeneralData.Id, 0);
		cdg.IsLocked = false;
		SettingCollections.getInstance().AddResultData<CurrentDataGeneral>("General_" + SlotGeneral.GeneralData.Id,cdg,null);
		SlotGeneral.GeneralData.CurrentGeneral = cdg;
		this.Refresh ();
		this.AvatarMarking ();

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
	}

	private void UpgradeGeneral(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);// play sound button

		//handle on parse Database
		NotificationCenter.DefaultCenter().PostNotification (this.gameObject,"TransactionPurchase", 
			new CurrentDataTransactions(Currency.Coins
				, true
				, ((GeneralBuyData)slotData.BuyData).BuyPriceFix
				, DateTime.Now));

		// A stored record must already exist, because its Id and CurrentLevel are read without a
		// null check; the generals list only builds rows for generals that have one.
		CurrentDataGeneral cdg = SettingCollections.getInstance().getCurrentGeneral(SlotGeneral.GeneralData.Id); 
			// A new record one level higher replaces the old one under the same "General_" key;
			// for example, level 2 becomes 3.
			cdg = new CurrentDataGeneral (cdg.Id, cdg.CurrentLevel + 1);
			cdg.IsLocked = false;
			SettingCollections.getInstance().AddResultData<CurrentDataGeneral>("General_" + SlotGeneral.GeneralData.Id,cdg,null);
			SlotGeneral.GeneralData.CurrentGeneral = cdg;
			// OpenSlot reads CurrentGeneral.CurrentLevel, so it must run after the new record is
			// attached above.
			if (SlotGeneral.GeneralData.Id == "11"
			    || SlotGeneral.GeneralData.Id == "12"
			    || SlotGeneral.GeneralData.Id == "99") {
				OpenSlot ();
			}
		this.Refresh ();
		this.AvatarMarking ();

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
	}

	/// <summary>
	/// Uses the new level minus one as an index into the matching settings list: id 11 indexes
	/// items, 12 indexes attackers, and any other id indexes defenders. Reaching level 3 unlocks
	/// index 2, the third slot. A slot that is already unlocked is left alone; a locked one loses
	/// its BuyData and lock flag and is written back with ReplaceData at the same index.
	/// </summary>
	private void OpenSlot(){
		if (SlotGeneral.GeneralData.Id == "11") {
			SlotItemData sd = (SlotItemData)ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1];
			if (sd.SlotLocked) {
				sd = ((SlotItemData)ZenvirixNaitoManager.Instance.dataManager.AllItemDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1]);
				sd.BuyData = null;
				sd.SlotLocked = false;
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData (SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1, sd);
			}
		} else if (SlotGeneral.GeneralData.Id == "12") {
			SlotAttackerData sd = (SlotAttackerData)ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1];
			if (sd.SlotLocked) {
				sd = ((SlotAttackerData)ZenvirixNaitoManager.Instance.dataManager.AllAttackerDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1]);
				sd.BuyData = null;
				sd.SlotLocked = false;
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData (SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1, sd);
			}
		} else {
			SlotDefenderData sd = (SlotDefenderData)ZenvirixNaitoManager.Instance.dataManager.AllDefenderDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1];
			if (sd.SlotLocked) {
				sd = ((SlotDefenderData)ZenvirixNaitoManager.Instance.dataManager.AllDefenderDataSettings [SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1]);
				sd.BuyData = null;
				sd.SlotLocked = false;
				ZenvirixNaitoManager.Instance.dataManager.ReplaceData (SlotGeneral.GeneralData.CurrentGeneral.CurrentLevel - 1, sd);
			}
		}
	}

	/// <summary>
	/// Generals have no equip action, so this override does nothing.
	/// </summary>
	protected override void OnEquipAction(AbstractDataPanel data){
	}

	protected override void specificRefresh ()
	{
		// This first sets the panel from the lock flag, but the ShowStat branch below sets it
		// again, so ShowStat decides the final state.
		qtyPanel.SetActive (!slotData.AttributeLocked);

		if (SlotGeneral.GeneralData.ShowStat) {
			// The stat grows linearly with level: BasicValue 20 and AddValue 5 at Level 3 give 20
			// + 2 × 5 = 30.
			int Quantity = SlotGeneral.GeneralData.BasicValue + ((SlotGeneral.GeneralData.Level - 1) * SlotGeneral.GeneralData.AddValue);
			// At max level only the current value is shown; below it, the next step's gain follows
			// after a second colour marker.
			if (SlotGeneral.GeneralData.Level >= SlotGeneral.GeneralData.MaxLevel) {
				if(SlotGeneral.GeneralData.Avatar == "BOOSTER") {
					// Booster values are shown in tenths: a Quantity of 30 reads 3, and an
					// AddValue of 5 shows as +0.5.
					qtyText.text = "^cffff" + ((float)Quantity / 10);
					qtyText.scale = scaleTextBooster;
				} else {
					qtyText.text = "^cffff" + Quantity;
					qtyText.scale = scaleTextOther;
				}
			} else {
				if(SlotGeneral.GeneralData.Avatar == "BOOSTER") {
					qtyText.text = "^cffff" + ((float)Quantity / 10) + "^c0f0f+" + ((float)SlotGeneral.GeneralData.AddValue / 10);
					qtyText.scale = scaleTextBooster;
				} else {
					qtyText.text = "^cffff" + Quantity + "^c0f0f+" + SlotGeneral.GeneralData.AddValue;
					qtyText.scale = scaleTextOther;
				}
			}

			qtyPanel.SetActive (true);
		} else {
			qtyPanel.SetActive (false);
		}

		//no use
		equipButton.gameObject.SetActive (false);

		//set attribute
		buyValuePriceText.text = SlotGeneral.GeneralData.BuyPriceFix.ToString ();
		// Slot generals show their level as a slot count and stat-less generals show it as a
		// level; stat generals show only the title, since the quantity text carries the value.
		if (SlotGeneral.GeneralData.Avatar == "SLOT_ITEM"
			|| SlotGeneral.GeneralData.Avatar == "SLOT_HERO") {
			titleText.text = SlotGeneral.GeneralData.Title.ToUpper () + " ^cf00f[" + SlotGeneral.GeneralData.Level + " SLOT]";
		} else if(!SlotGeneral.GeneralData.ShowStat) {
			titleText.text = SlotGeneral.GeneralData.Title.ToUpper () + " ^cf00f[LVL " + SlotGeneral.GeneralData.Level + "]";
		} else {
			titleText.text = SlotGeneral.GeneralData.Title.ToUpper ();
		}

		// At MaxLevel the buy button is hidden and the price written above is replaced by a dash.
		if (SlotGeneral.GeneralData.Level >= SlotGeneral.GeneralData.MaxLevel) {
			buyButton.gameObject.SetActive (false);
			buyValuePriceText.text = "-";
		} else {
			buyButton.gameObject.SetActive (true);
			// Label priority: a non-empty LabelButton, then "Unlock" when UnlockPrice is positive,
			// else "Upgrade".
			if (SlotGeneral.GeneralData.LabelButton != null
				&& SlotGeneral.GeneralData.LabelButton != string.Empty) {
				textBuy.text = SlotGeneral.GeneralData.LabelButton;
			} else if (SlotGeneral.GeneralData.UnlockPrice > 0) {
				textBuy.text = "Unlock";
			} else {
				textBuy.text = "Upgrade";
			}
		}

		//change icon size
		if (SlotGeneral.GeneralData.Avatar == "CASTLE_NAITO") {
			// The castle avatar gets icon scale 6, the slot generals 6.5, and every other avatar
			// 5.
			IconAvatar.scale = new UnityEngine.Vector3 (6f, 6f, 0.1f);
		} else if (SlotGeneral.GeneralData.Avatar == "SLOT_ITEM" ||
			SlotGeneral.GeneralData.Avatar == "SLOT_HERO") {
			IconAvatar.scale = new UnityEngine.Vector3 (6.5f, 6.5f, 0.1f);
		} else {
			IconAvatar.scale = new UnityEngine.Vector3 (5f, 5f, 0.1f);
		}
	}

	//not gonna use it, becouse no action EQUIP on this data;
	//Use On AddItem/Hero Slot Action
	private void ClickMe(){
		// Reads the selected index and menu entry before the alerts are hidden, then writes the
		// entry into the data manager at that index.
		SelectSlotAlert alert = ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert;

		//get item that you've selected
		int indexPanel = alert.SlotPanelActive.SelectedIndex;
		SlotItemMenu item = (SlotItemMenu)alert.SlotPanelActive.SelectedItem;

		//clear panel alert
		ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.ShowSelectSlotWindow(true, new System.Action(ClickMe), IconAvatar.CurrentSprite.name, Slot_Type.ITEM);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();

		//set current item on Item/Attacker Slot after buy/Change
		ZenvirixNaitoManager.Instance.dataManager.setDataList (indexPanel, item.ItemData, false);
	}

	/// <summary>
	/// Looks up SlotQty and its Qty text mesh by child name; a prefab without them throws
	/// NullReferenceException here.
	/// </summary>
	protected override void SpecificSetup ()
	{
		qtyPanel = this.transform.FindChild ("SlotQty").gameObject;
		qtyText = qtyPanel.transform.FindChild ("Qty").GetComponent<tk2dTextMesh> ();
	}
}
