/*
 * Connects one hero's shop row to its unlock, upgrade, evolve and equip actions, and holds a small
 * id-plus-payload event type. OnBuyAction picks a flow from the button label, the locked flag and
 * the player's balance, then opens an alert with this gameObject and the name of one of the
 * private methods below. Evolving is two-step: EvolveHeroValidate checks gems, then EvolveHero
 * does the swap. Each completed purchase posts TransactionPurchase, stores the hero record under a
 * "Hero_" key, rebinds the slot, refreshes and posts ProcessAchievement. specificRefresh picks
 * which button shows; equipping goes through the slot-select window back into ClickMe.
 */
using System;
using UnityEngine;

/// <summary>
/// Pairs an integer id with an untyped payload; nothing else in this document reads it.
/// </summary>
public class LTEvent
{
	public int id;
		public object data;

		public LTEvent(int id, object data)
		{
			this.id = id;
			this.data = data;
		}
}


public class AttackerDataPanel : AbstractDataPanel
	{
		private AttackerMenuPanel attackerPanel;
		private GameObject chargePointPanel;
		private tk2dTextMesh chargePointText;

		public AttackerDataPanel()
		{
		}

		/// <summary>
		/// The shared slotData cast to the attacker type; throws if this panel was set up with
		/// another slot data type.
		/// </summary>
		public SlotAttackerData SlotAttacker
		{
			get
			{
				return (SlotAttackerData)this.slotData;
			}
		}

		private void ShowHelp()
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowStatusWindow(this.SlotAttacker);
		}

		/// <summary>
		/// The first branch keys on the button text, which specificRefresh sets to "Evolve" only at
		/// level 10 or above when an evolved form exists. Locked heroes are priced in gems by
		/// UnlockPrice and unlocked ones in coins by UpgradePrice. The alert is only opened when
		/// the balance covers the price.
		/// </summary>
		protected override void OnBuyAction(AbstractDataPanel data)
		{
			if (this.textBuy.text == "Evolve")
			{
				ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowUpgradeWindow(false, this.SlotAttacker, base.gameObject, "EvolveHeroValidate", string.Empty);
			}
			else if (this.slotData.AttributeLocked)
			{
				if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < this.slotData.BuyData.UnlockPrice)
				{
					ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.GEMS, null, string.Empty, string.Empty);
				}
				else
				{
					string message = "Unlock \"" + this.SlotAttacker.AttackerData.Title + "\"";
					ZenvirixNaitoManager.Instance.eventManager.BuyWarningAlert.ShowBuyWarning(this.SlotAttacker.AttackerData, Currency.Gems, message, base.gameObject, "UnlockHero");
				}
			}
			else if (ZenvirixNaitoManager.Instance.dataManager.CurrentCoins < ((HeroBuyData)this.slotData.BuyData).UpgradePrice)
			{
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.COINS, null, string.Empty, string.Empty);
			}
			else
			{
				ZenvirixNaitoManager.Instance.eventManager.UpgradeAlert.ShowUpgradeWindow(false, this.SlotAttacker, base.gameObject, "UpgradeHero", string.Empty);
			}
		}

		/// <summary>
		/// Charges the gem unlock price and stores a fresh level-1 unlocked record keyed by the
		/// hero's sprite reference. The record is also assigned to the slot before Refresh so the
		/// redraw shows the unlocked state.
		/// </summary>
		private void UnlockHero()
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Gems, true, ((HeroBuyData)this.slotData.BuyData).UnlockPrice, DateTime.Now));
			CurrentDataHero dataHero = new CurrentDataHero(this.SlotAttacker.AttackerData.RefSprite, 1);
			dataHero.IsLocked = false;
			SettingCollections.getInstance().AddResultData<CurrentDataHero>("Hero_" + this.SlotAttacker.AttackerData.RefSprite, dataHero, null);
			this.SlotAttacker.AttackerData.CurrentHero = dataHero;
			this.Refresh();
			this.AvatarMarking();
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "ProcessAchievement");
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		}

		/// <summary>
		/// Looks up the evolved hero's buy data through EvolveReference and charges its UnlockPrice
		/// in gems, the same price EvolveHeroValidate checked.
		/// </summary>
		private void EvolveHero()
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
			HeroBuyData heroBuyDataByRefId = DataBuyCollections.getInstance().getHeroBuyDataByRefId(string.Empty + this.SlotAttacker.AttackerData.EvolveReference);
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Gems, true, heroBuyDataByRefId.UnlockPrice, DateTime.Now));
			CurrentDataHero dataHero = this.SlotAttacker.AttackerData.CurrentHero;
			// The old hero is kept but disabled and saved under its own Id; AttackerListData drops
			// heroes whose enableHero is false, so the old hero leaves the list.
			dataHero.enableHero = false;
			SettingCollections.getInstance().AddResultData<CurrentDataHero>("Hero_" + dataHero.Id, dataHero, null);
			CurrentDataHero dataHero2 = new CurrentDataHero(heroBuyDataByRefId.RefSprite, 1);
			dataHero2.IsLocked = false;
			SettingCollections.getInstance().AddResultData<CurrentDataHero>("Hero_" + heroBuyDataByRefId.RefSprite, dataHero2, null);
			// Rebinds this slot to the evolved hero's buy data and its new level-1 record before
			// Refresh, so the panel redraws as the new hero.
			this.SlotAttacker.BuyData = heroBuyDataByRefId;
			this.SlotAttacker.AttackerData.CurrentHero = dataHero2;
			this.Refresh();
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "ProcessAchievement");
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			// Makes AttackerListData reload its items, which brings in the evolved hero and
			// filters out the disabled one.
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "AttackerListLoadData");
		}

		/// <summary>
		/// Hides the upgrade window before either outcome, then opens the not-enough alert or a
		/// confirmation that names EvolveHero as the next step.
		/// </summary>
		private void EvolveHeroValidate()
		{
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			HeroBuyData heroBuyDataByRefId = DataBuyCollections.getInstance().getHeroBuyDataByRefId(string.Empty + this.SlotAttacker.AttackerData.EvolveReference);
			if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < heroBuyDataByRefId.UnlockPrice)
			{
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough(Attribute_Type.GEMS, null, string.Empty, string.Empty);
			}
			else
			{
				string message = "Evolve this Hero to\n ^c0f0f\"" + heroBuyDataByRefId.Title + "\"";
				ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow(Confirmation_Type.Upgrade, base.gameObject, "EvolveHero", message, false, string.Empty);
			}
		}

		/// <summary>
		/// Charges UpgradePrice in coins, reads the stored record and replaces it with a new one
		/// one level higher, for example level 3 becomes level 4.
		/// </summary>
		private void UpgradeHero()
		{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "TransactionPurchase", new CurrentDataTransactions(Currency.Coins, true, ((HeroBuyData)this.slotData.BuyData).UpgradePrice, DateTime.Now));
			CurrentDataHero currentHero = SettingCollections.getInstance().getCurrentHero(this.SlotAttacker.AttackerData.RefSprite);
			currentHero = new CurrentDataHero(currentHero.Id, currentHero.CurrentLevel + 1);
			currentHero.IsLocked = false;
			SettingCollections.getInstance().AddResultData<CurrentDataHero>("Hero_" + this.SlotAttacker.AttackerData.RefSprite, currentHero, null);
			this.SlotAttacker.AttackerData.CurrentHero = currentHero;
			this.Refresh();
			this.AvatarMarking();
			NotificationCenter.DefaultCenter().PostNotification(base.gameObject, "ProcessAchievement");
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		}

		/// <summary>
		/// Opens the attacker slot picker with this hero's avatar sprite name; ClickMe runs when a
		/// slot is chosen.
		/// </summary>
		protected override void OnEquipAction(AbstractDataPanel data)
		{
			ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.ShowSelectSlotWindow(true, new Action(this.ClickMe), this.IconAvatar.CurrentSprite.name, Slot_Type.ATTACKER);
		}

		protected override void specificRefresh()
		{
			this.titleText.text = this.SlotAttacker.AttackerData.Title.ToUpper() + " ^cf00f[LVL " + this.SlotAttacker.AttackerData.Level + "]";
			// Below level 10 the row offers upgrade or unlock. At 10 or above it offers Evolve
			// only if EvolveReference resolves to buy data; otherwise only the pick button, with
			// no price.
			if (this.SlotAttacker.Level >= 10)
			{
				HeroBuyData heroBuyDataByRefId = DataBuyCollections.getInstance().getHeroBuyDataByRefId(this.SlotAttacker.AttackerData.EvolveReference.ToString());
				if (heroBuyDataByRefId != null)
				{
					this.showButton(Buy_Type.BUTTON_UNLOCK_PICK, "Evolve", string.Empty);
					this.chargePointPanel.SetActive(false);
					this.unlockValuePriceText.text = heroBuyDataByRefId.UnlockPrice.ToString();
				}
				else
				{
					this.chargePointPanel.SetActive(!this.slotData.AttributeLocked);
					this.chargePointText.text = this.SlotAttacker.PointMax.ToString();
					this.showButton(Buy_Type.BUTTON_PICK, string.Empty, string.Empty);
				}
			}
			else
			{
				this.chargePointPanel.SetActive(!this.slotData.AttributeLocked);
				this.chargePointText.text = this.SlotAttacker.PointMax.ToString();
				this.buyValuePriceText.text = this.SlotAttacker.AttackerData.UpgradePrice.ToString();
				if (this.slotData.AttributeLocked)
				{
					this.showButton(Buy_Type.BUTTON_UNLOCK, "Unlock", string.Empty);
				}
				else
				{
					this.showButton(Buy_Type.BUTTON_BUY_PICK, string.Empty, string.Empty);
				}
			}
		}

		/// <summary>
		/// Reads the selected tile before HideAllAlert closes the picker.
		/// </summary>
		private void ClickMe()
		{
			SlotTileMenu slotTileMenu = (SlotTileMenu)ZenvirixNaitoManager.Instance.eventManager.SelectSlotAlert.SlotPanelActive.SelectedItem;
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
			int num = this.attackerPanel.IndexSequential(this.SlotAttacker.Avatar, slotTileMenu.Data.Avatar);
			this.SlotAttacker.Tiles = slotTileMenu.TileData.tileType;
			// Strips the "SLOT_ATTACKER_" prefix, so "SLOT_ATTACKER_A" becomes "A".
			this.SlotAttacker.AttackerData.Avatar = this.SlotAttacker.Avatar.Replace("SLOT_ATTACKER_", string.Empty);
			this.SlotAttacker.IndexSlotData = num;
			// The index from IndexSequential is used both as the slot's stored index and as the
			// data-list position it is written to.
			ZenvirixNaitoManager.Instance.dataManager.setDataList(num, this.SlotAttacker, true);
			this.attackerPanel.ReloadAllData<SlotAttackerMenu>(Slot_Type.ATTACKER);
			this.attackerPanel.PunchMenu(num);
			// Android saves all data, while other platforms save only the attacker slots.
			if (Application.platform == RuntimePlatform.Android)
			{
				ZenvirixNaitoManager.Instance.dataManager.SaveData();
			}
			else
			{
				ZenvirixNaitoManager.Instance.dataManager.SaveNaitoDataAttackerSlots();
			}
			this.attackerPanel.ValidateEvent();
		}

		/// <summary>
		/// Depends on the scene layout: SlotQty must be a direct child, and AttackerPanel is found
		/// five parents up under BottomAnchor/PanelMenuActive. chargePointPanel must be found first
		/// because chargePointText is looked up beneath it.
		/// </summary>
		protected override void SpecificSetup()
		{
			this.chargePointPanel = base.transform.FindChild("SlotQty").gameObject;
			this.attackerPanel = base.transform.parent.parent.parent.parent.parent.FindChild("BottomAnchor").FindChild("PanelMenuActive").FindChild("AttackerPanel").GetComponent<AttackerMenuPanel>();
			this.chargePointText = this.chargePointPanel.transform.FindChild("Qty").GetComponent<tk2dTextMesh>();
			this.attackerPanel.SetupDataPanel(this);
		}
	}
