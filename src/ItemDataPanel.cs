/*
 * Drives one row of the item shop list, showing the item's title, group, owned quantity and price.
 * It turns the player's gem or coin check into a buy-warning request naming UnlockItem or BuyItem.
 * BuyItem adds one to the quantity stored under "Item_" plus the item id and reloads the item menu
 * panel, while UnlockItem stores a record at quantity 0. Equipping opens the slot selection alert
 * with ClickMe as its callback. ClickMe copies the chosen entry into the item menu panel and the
 * data manager at the selected index.
 */
using System;

public class ItemDataPanel : AbstractDataPanel
{
	/// <summary>
	/// Found in SpecificSetup by walking five parents up; BuyItem and ClickMe reload it.
	/// </summary>
	private ItemMenuPanel itemPanel;
	private UnityEngine.GameObject qtyPanel;
	private tk2dTextMesh qtyText;

	public SlotItemData SlotItem{
		get{
			return (SlotItemData)this.slotData;
		}
	}

	private void ShowHelp(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HelpAlert.ShowInfoWindow (Help_Type.ITEM_INFO, SlotItem.Avatar);
	}

	/// <summary>
	/// Gems are checked against UnlockPrice when the item is locked, and coins against
	/// ItemBuyData.BuyPrice otherwise; a balance equal to the price is allowed. The last argument
	/// equals the name of UnlockItem or BuyItem.
	/// </summary>
	protected override void OnBuyAction(AbstractDataPanel data){
		if (slotData.AttributeLocked) {
			if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < slotData.BuyData.UnlockPrice) {
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.GEMS);
			} else {
				string sMessage = "Unlock \"" + SlotItem.ItemData.Title + "\"";
				ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning (SlotItem.ItemData
					                                                                  , Currency.Gems
					                                                                  , sMessage
					                                                                  , this.gameObject
					                                                                  , "UnlockItem");
			}
		} else {
			if (ZenvirixNaitoManager.Instance.dataManager.CurrentCoins < ((ItemBuyData)slotData.BuyData).BuyPrice) {
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.COINS);
			} else {
				string sMessage = "Buy \"" + SlotItem.ItemData.Title + "\"";
				ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning (SlotItem.ItemData
					                                                                  , Currency.Coins
					                                                                  , sMessage
					                                                                  , this.gameObject
					                                                                  , "BuyItem");
			}
		}
	}

	/// <summary>
	/// Posts the gem cost, then stores an unlocked record with quantity 0, replacing any existing
	/// record under the same key.
	/// </summary>
	private void UnlockItem(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);// play sound button

		//handle on parse Database
		NotificationCenter.DefaultCenter().PostNotification (this.gameObject,"TransactionPurchase", 
			new CurrentDataTransactions(Currency.Gems
				, true
				, ((ItemBuyData)slotData.BuyData).UnlockPrice
				, DateTime.Now));

		CurrentDataItem cdg = new CurrentDataItem (SlotItem.ItemData.Id, 0);
		cdg.IsLocked = false;
		SettingCollections.getInstance().AddResultData<CurrentDataItem>("Item_" + SlotItem.ItemData.Id,cdg,null);
		SlotItem.ItemData.CurrentItem = cdg;
		this.Refresh ();
		this.AvatarMarking ();

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
	}

	private void BuyItem(){
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);// play sound button

		//handle on parse Database
		NotificationCenter.DefaultCenter().PostNotification (this.gameObject,"TransactionPurchase", 
			new CurrentDataTransactions(Currency.Coins
				, true
				, ((ItemBuyData)slotData.BuyData).BuyPrice
				, DateTime.Now));

		// With no stored record yet the count starts from 0.
		CurrentDataItem cdg = SettingCollections.getInstance().getCurrentItem(SlotItem.ItemData.Id); 
		// Owning 2 gives a new record holding 3; the item menu panel is then reloaded so its
		// entries see the new count.
		cdg = new CurrentDataItem (SlotItem.ItemData.Id, (cdg == null ? 0 : cdg.Quantity) + 1);
		cdg.IsLocked = false;
		SettingCollections.getInstance().AddResultData<CurrentDataItem>("Item_" + SlotItem.ItemData.Id,cdg,null);
		SlotItem.ItemData.CurrentItem = cdg;
		itemPanel.ReloadAllData<SlotItemMenu>(Slot_Type.ITEM);
		this.Refresh ();
		this.AvatarMarking ();

		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
	}

	/// <summary>
	/// Equipping requires at least one owned item; otherwise an info window opens and no slot
	/// window is shown.
	/// </summary>
	protected override void OnEquipAction(AbstractDataPanel data){
		if(SlotItem.Quantity <= 0){
			ZenvirixNaitoManager.Instance.eventManager.InfoAlert.ShowInfoWindow("You don't have this item.", Sys_PuzzleMode.None, true);
		}else{
			ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.ShowSelectSlotWindow(true, new System.Action(ClickMe), IconAvatar.CurrentSprite.name, Slot_Type.ITEM);
		}
	}

	protected override void specificRefresh ()
	{
		titleText.text = SlotItem.ItemData.Title.ToUpper ()  + " ^c082f[" + SlotItem.ItemData.Group + "]";
		qtyPanel.SetActive (!slotData.AttributeLocked);
		qtyText.text = SlotItem.Quantity.ToString ();
		buyValuePriceText.text = SlotItem.ItemData.BuyPrice.ToString ();
		// The equip button is enabled and white only for a positive quantity; at 0 or below it is
		// disabled and gray.
		if (SlotItem.Quantity > 0) {
			equipButton.enabled = true;
			equipButtonSprite.color = UnityEngine.Color.white;
		} else {
			equipButton.enabled = false;
			equipButtonSprite.color = UnityEngine.Color.gray;
		}
	}

	//Use On AddItem/Hero Slot Action
	private void ClickMe(){
		// The selected index and entry are read before the alerts are hidden. The entry then
		// receives this panel's BuyData and is written to both the item menu panel and the data
		// manager at that index.
		SelectSlotAlert alert = ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert;

		//get item that you've selected
		int indexPanel = alert.SlotPanelActive.SelectedIndex;
		SlotItemMenu item = (SlotItemMenu)alert.SlotPanelActive.SelectedItem;

		//clear panel alert
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		

		//set current item on Item/Attacker Slot after buy/Change
		item.ItemData.BuyData = SlotItem.BuyData;
		itemPanel.ReloadData<SlotItemMenu>(indexPanel, item.ItemData, false);
		ZenvirixNaitoManager.Instance.dataManager.setDataList (indexPanel, item.ItemData, false);
	}

	protected override void SpecificSetup ()
	{
		qtyPanel = this.transform.FindChild ("SlotQty").gameObject;
		qtyText = qtyPanel.transform.FindChild ("Qty").GetComponent<tk2dTextMesh> ();
		
		// Depends on the panel sitting exactly five levels below the object holding
		// BottomAnchor/PanelMenuActive/ItemPanel; moving it in the hierarchy breaks this lookup.
		itemPanel = this.transform.parent.parent.parent.parent.parent.FindChild ("BottomAnchor").FindChild ("PanelMenuActive").FindChild ("ItemPanel").GetComponent<ItemMenuPanel>();
	}
}
