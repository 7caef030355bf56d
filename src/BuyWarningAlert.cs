/*
 * Purchase confirmation panel with two modes. Given buy data, RefreshBuyData picks the sprite
 * collection and price from the data's subtype and currency, then points the OK button at a target
 * and method the caller supplies. Given no data, it becomes an extra-lives offer: missing hearts
 * are 5 minus the current count, and OK leads through OnBuyClick to a gem check, a confirmation
 * alert and finally BuyHeart. ShowBuySuggestionsWarning reuses the same fill but adds a
 * special-offer title, an item heading, discount text and a cancel route from the caller.
 */
using System;
using UnityEngine;

public class BuyWarningAlert : AbstractAlertMessage 
{

	GameObject bgAward;
	GameObject closeButton;
	GameObject buyButton;
	tk2dSprite avatarIcon;
	tk2dSprite currency;
	tk2dTextMesh value;
	tk2dTextMesh titleImage;
	tk2dTextMesh itemTitleImage;
	tk2dTextMesh message;
	tk2dTextMesh price;
	tk2dTextMesh discount;
	ItemBuyData data;

	public tk2dSpriteCollectionData heroCollectionData;
	public tk2dSpriteCollectionData generalCollectionData;
	public tk2dSpriteCollectionData itemCollectionData;
	public tk2dSpriteCollectionData defenderCollectionData;

	public override Alert_MessageType MessageType {
		get {
			return Alert_MessageType.BUYWARNING;
		}
	}

	/// <summary>
	/// Price label positions: centred when no currency icon is shown, and shifted left when the
	/// icon sits beside the price.
	/// </summary>
	Vector3 generalPosition = Vector3.zero;
	Vector3 buyPosition = new Vector3(-0.35f,0.0f,0.0f);

	protected override void SetupAlert()
	{
		closeButton = transform.FindChild ("CloseButton").gameObject;
		AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
		avatarIcon = transform.FindChild ("AvatarIcon").GetComponent<tk2dSprite> ();
		bgAward = avatarIcon.transform.FindChild("BgAward").gameObject;
		message = transform.FindChild("Message").GetComponent<tk2dTextMesh>();
		buyButton = transform.FindChild("OkButton").gameObject;
		currency = buyButton.transform.FindChild("Currency").GetComponent<tk2dSprite>();
		price = buyButton.transform.FindChild("Price").GetComponent<tk2dTextMesh> ();
		value = transform.FindChild("Value").GetComponent<tk2dTextMesh>();
		titleImage = transform.FindChild ("TitleImage").GetComponent<tk2dTextMesh> ();
		itemTitleImage = transform.FindChild ("ItemTitleImage").GetComponent<tk2dTextMesh> ();
		discount = transform.FindChild("Discount").GetComponent<tk2dTextMesh> ();
	}

	public void ShowBuyWarning(BaseBuyData pData = null,Currency curr = Currency.Gems, string confirmMsg = "", GameObject target = null, string eventName = "") {
		if (!IsShow) {
				
				// Hidden here, but RefreshBuyData sets the close button again: active for data
				// purchases and for a heart offer, inactive when hearts are full.
				closeButton.SetActive (false);
				AddCloseEventToObject (closeButton.GetComponent<tk2dUIItem> ());
				// Clears text left over from an earlier special-offer display.
				discount.text = string.Empty;
				itemTitleImage.gameObject.SetActive(false);
				RefreshBuyData (pData, curr, confirmMsg, target, eventName);			
			this.ShowMe ();
		}
	}

	public void ShowBuySuggestionsWarning(BaseBuyData pData, Currency curr, string confirmMsg, string pdiscount, GameObject target, string eventName, GameObject targetCancel, string closeEvent) {
		if (!IsShow) {
				// The fill runs first, so the title and close routing set below replace what
				// RefreshBuyData wrote.
				itemTitleImage.gameObject.SetActive (true);
				RefreshBuyData (pData, curr, confirmMsg, target, eventName);			

				closeButton.SetActive (true);
				closeButton.GetComponent<tk2dUIItem>().sendMessageTarget = targetCancel;
				closeButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = closeEvent;
				titleImage.text = "SPECIAL OFFER";
				// pData must be non-null on this path, because its Title and Group are read.
				itemTitleImage.text = pData.Title+ " ^c082f[" + pData.Group + "]";
				discount.text = pdiscount;
			this.ShowMe ();
		}
	}

	/** Refresh the Data **/
	private void RefreshBuyData(BaseBuyData pData = null, Currency curr = Currency.Gems, string confirmMsg = "", GameObject target = null, string eventName = "")
	{
		if (pData != null) {
				// The subtype decides the sprite collection and name prefix, and which price field
				// is shown for non-gem currency; gem prices always use UnlockPrice. Only general
				// data shows the +AddValue label.
				if (pData is ItemBuyData) {
						avatarIcon.SetSprite (itemCollectionData, "SLOT_ITEM_" + pData.Avatar);
						if (curr ==  Currency.Gems)
						{
							price.text = pData.UnlockPrice.ToString();
						}
						else
						{
							price.text = ((ItemBuyData)pData).BuyPrice.ToString();
						}
						value.gameObject.SetActive (false);
						avatarIcon.scale = new Vector3 (8.0f, 8.0f, 0.1f);
				} else if (pData is GeneralBuyData) {
						avatarIcon.SetSprite (generalCollectionData, "SLOT_GENERAL_" + pData.Avatar);
						if (curr ==  Currency.Gems)
						{
							price.text = pData.UnlockPrice.ToString();
						}
						else
						{
							price.text = ((GeneralBuyData)pData).BuyPriceFix.ToString();
						}
						value.gameObject.SetActive (true);
						value.text = "+" + ((GeneralBuyData)pData).AddValue;
						avatarIcon.scale = new Vector3 (8.0f, 8.0f, 0.1f);
				} else if (pData is HeroBuyData) {
						avatarIcon.SetSprite (heroCollectionData, "SLOT_ATTACKER_" + pData.Avatar);
						if (curr ==  Currency.Gems)
						{
							price.text = pData.UnlockPrice.ToString();
						}
						else
						{
							price.text = ((HeroBuyData)pData).UpgradePrice.ToString();
						}
						value.gameObject.SetActive (false);
						avatarIcon.scale = new Vector3 (8.0f, 8.0f, 0.1f);
				} else if(pData is DefenderBuyData) {
						if (curr ==  Currency.Gems)
						{
							price.text = pData.UnlockPrice.ToString();
						}
						else
						{
							price.text = ((DefenderBuyData)pData).UpgradePrice.ToString();
						}
						value.gameObject.SetActive (false);
						avatarIcon.scale = new Vector3 (8.0f, 8.0f, 0.1f);

				}


				avatarIcon.Build ();

				titleImage.text = "ARE YOU SURE?";
				price.transform.localPosition = buyPosition;
				currency.gameObject.SetActive (true);
				message.text = confirmMsg;
				closeButton.SetActive (true);
				buyButton.GetComponent<tk2dUIItem>().sendMessageTarget = target;
				buyButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = eventName;
		} else {
				// Missing hearts assume a maximum of five: with 2 hearts pos is 3 and the label
				// reads +3, while 0 or less means the hearts are full.
				int pos = 5 - ZenvirixNaitoManager.Instance.dataManager.CurrentHearts;
				titleImage.text = "BUY EXTRA LIVES";
				value.gameObject.SetActive(true);
				// With full hearts, the OK button becomes a Close button routed to OnCloseClick,
				// and the currency icon is hidden.
				if (pos <= 0) {
						
						message.text = "Your Life is full";
						price.text = "Close";
						price.transform.localPosition = generalPosition;
						closeButton.SetActive (false);
						currency.gameObject.SetActive (false);
						buyButton.GetComponent<tk2dUIItem>().sendMessageTarget = this.gameObject;
						buyButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "OnCloseClick";
						value.gameObject.SetActive(false);
						avatarIcon.SetSprite (itemCollectionData, "General-ICON-Health");
						avatarIcon.scale = new Vector3(20.0f,20.0f,0.1f);
				} else {
						value.gameObject.SetActive(true);
						value.text = "+"+pos;
						closeButton.SetActive (true);
						// The shown price comes from BuyFullHearts, which is queried again for the
						// message text and in OnBuyClick and BuyHeart.
						price.text = string.Empty + ZenvirixNaitoManager.Instance.paymentManager.BuyFullHearts ();
						price.transform.localPosition = buyPosition;
						currency.gameObject.SetActive (true);
						buyButton.GetComponent<tk2dUIItem>().sendMessageTarget = this.gameObject;
						buyButton.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "OnBuyClick";
						avatarIcon.SetSprite (itemCollectionData, "General-ICON-Health");
						avatarIcon.scale = new Vector3 (20.0f, 20.0f, 0.1f);
						message.text = "Use " + ZenvirixNaitoManager.Instance.paymentManager.BuyFullHearts ().ToString () + " gems for " + pos.ToString () + " Heart";
				}

		}
		// The icon name is the enum name plus 1, so Gems gives ICON_CURRENCY_Gems1; in the
		// full-hearts case it is set while the icon is hidden.
		currency.SetSprite ("ICON_CURRENCY_" + curr + "1");
	}



	/// <summary>
	/// Reached by SendMessage from the OK button of the heart offer. It hides every alert first,
	/// then either shows the not-enough-gems alert or asks for confirmation, with BuyHeart as OK
	/// and eventCancel as cancel, both on this object.
	/// </summary>
	private void OnBuyClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		//Check the gems
		if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < ZenvirixNaitoManager.Instance.paymentManager.BuyFullHearts ()) {
				ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.GEMS, null, string.Empty, string.Empty);
		} else {
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);

				ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow (Confirmation_Type.Upgrade, gameObject, "BuyHeart", "Are you sure want to full your heart?", false, "eventCancel");
		} 

	}

	private void BuyHeart()
	{
			ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);
			discount.text = string.Empty;
			// Counted before adding, because each AddOneHeart changes CurrentHearts.
			int positionMissHearts = 5 - ZenvirixNaitoManager.Instance.dataManager.CurrentHearts;
			for (int i = 0;i < positionMissHearts; i++) {
					ZenvirixNaitoManager.Instance.dataManager.AddOneHeart ();
			}
			int gems =  ZenvirixNaitoManager.Instance.paymentManager.BuyFullHearts ();

			// The gem cost is passed in a TransactionPurchase notification rather than subtracted
			// in this method.
			NotificationCenter.DefaultCenter ().PostNotification (this.gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Gems, true, gems, DateTime.Now));
			ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
	}

	
	private void OnCloseClick()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
	}
	/// <summary>
	/// Cancel from the heart confirmation: it hides all alerts and reopens this panel one second
	/// later through Invoke, reusing the content already filled in.
	/// </summary>
	void eventCancel()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.CLICK);
		ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
		this.Invoke ("ShowMe", 1f);
	}
	protected override void OnPostShowAlert ()
	{
		// The guard keeps a second looping rotation and scale from stacking on the award
		// background each time the panel shows; both loops ping-pong without end.
		if (!LeanTween.isTweening (bgAward)) {
			LeanTween.rotateZ (bgAward, 180.0f, 3.0f).setLoopPingPong ();
			LeanTween.scale(bgAward,new Vector3(0.8f,0.8f,0.1f),0.5f).setLoopPingPong();
		}
	}

}
