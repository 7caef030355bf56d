/*
 * Drives one currency bundle row in a buy list. Init caches the labels and icons of the row's left
 * and right panels, and ReloadData fills them from a bundle. OnBuyClick decides how a purchase
 * proceeds: gem-priced bundles check the gem balance and ask for confirmation, while other bundles
 * go to the store on mobile when payment is ready and to the same confirmation otherwise. A
 * confirmed purchase runs buyCurrency, which posts the transaction notifications, refreshes the
 * status panel and reopens the parent list; cancelEvent reopens the list as well.
 */
using UnityEngine;

public class BuyList : MonoBehaviour
{
		BuyListAlert parentBuyList;
		tk2dSprite getValueCurrencyIcon;
		tk2dTextMesh getValueText;
		tk2dSprite currencyIcon;
		tk2dTextMesh valueText;
		tk2dTextMesh titleText;
		tk2dTextMesh descriptionText;
		CurrencyBuyData buyData;
		bool init = false;
		/// <summary>
		/// Icon scales chosen per currency in ReloadData for the left, received icon and the right,
		/// price icon.
		/// </summary>
		Vector3 fixLeftCoinsScale = new Vector3 (4, 4, 0.1f);
		Vector3 fixRightCoinsScale = new Vector3 (5, 5, 0.1f);
		Vector3 fixLeftGemsScale = new Vector3 (4f, 4f, 0.1f);
		Vector3 fixRightGemsScale = new Vector3 (3f, 3f, 0.1f);
		/// <summary>
		/// Groups thousands with no decimals, e.g. 1234567 becomes "1,234,567" under an English
		/// culture.
		/// </summary>
		string formatString = "{0:#,##0}";

		public void Init (BuyListAlert alertBuyList)
		{
				// Requires LeftPanel and RightPanel children with the named sub-objects;
				// ReloadData writes to every field found here.
				if (!init) {
						parentBuyList = alertBuyList;
	
						Transform leftPanel = transform.FindChild ("LeftPanel");
						Transform rightPanel = transform.FindChild ("RightPanel");
						getValueCurrencyIcon = leftPanel.FindChild ("BuyValueCurrency").GetComponent<tk2dSprite> ();
						getValueText = leftPanel.FindChild ("BuyValuePrice").GetComponent<tk2dTextMesh> ();
						titleText = leftPanel.FindChild ("TitleText").GetComponent<tk2dTextMesh> ();
						descriptionText = leftPanel.FindChild ("DescriptionText").GetComponent<tk2dTextMesh> ();
	
						currencyIcon = rightPanel.FindChild ("BuyCurrency").GetComponent<tk2dSprite> ();
						valueText = rightPanel.FindChild ("BuyPrice").GetComponent<tk2dTextMesh> ();
				}
		}

		public void ReloadData (CurrencyBuyData pBuyData, int index)
		{
				buyData = pBuyData;
				// The received icon varies with the row index, while the price icon always uses
				// variant 1.
				getValueCurrencyIcon.SetSprite ("ICON_CURRENCY_" + pBuyData.ValueCurrency.ToString () + index);
				currencyIcon.SetSprite ("ICON_CURRENCY_" + pBuyData.BuyCurrency.ToString () + "1");

				if (pBuyData.BuyCurrency == Currency.Money) {
						// Store details may be null; the branch below then falls back to the
						// bundle's own prices.
						PurchaseDetail details = ZenvirixNaitoManager.Instance.paymentManager.getSKUDdetailsByProductId (buyData.ProductId);
						getValueCurrencyIcon.scale = fixLeftGemsScale;
						currencyIcon.scale = fixRightGemsScale;
					
						// Store text is used only when a details record exists and payment
						// finished setting up without error.
						if ((details != null) && (SceneProperties.isInitPayment) && !SceneProperties.isErrorPayment) {
								descriptionText.text = details.Description;
								valueText.text = details.Price;
								titleText.text = details.Title;
						} else {
								descriptionText.text = "Pay $" + buyData.BuyPrice + " for " + buyData.ValuePrice + " Coins";
								valueText.text = "$" + string.Format (formatString, pBuyData.BuyPrice);
								titleText.text = "Bundle Gems " + index;
						}

						// Reads the gem amount out of the store description by stripping the
						// surrounding words, e.g. "Buy 500 Gems" yields 500. Any failure,
						// including null details, falls through to the catch.
						try {
								string gemsStrip = details.Description;
								gemsStrip = gemsStrip.Replace ("Buy ", string.Empty).Replace (" Gems", string.Empty);
								int refToReal = int.Parse (gemsStrip);
								getValueText.text = string.Format (formatString, refToReal);
						} catch {
								// Fixed amounts per product id; an id not listed here leaves the
								// earlier text in place.
								if (buyData.ProductId == "com.torvatra.naitobattleclash.bundlegems1") {
										getValueText.text = "10";
								} else if (buyData.ProductId == "com.torvatra.naitobattleclash.bundlegems2") {
										getValueText.text = "52";
								} else if (buyData.ProductId == "com.torvatra.naitobattleclash.bundlegems3") {
										getValueText.text = "105";
								} else if (buyData.ProductId == "com.torvatra.naitobattleclash.bundlegems4") {
										getValueText.text = "556";
								} else if (buyData.ProductId == "com.torvatra.naitobattleclash.bundlegems6") {
										getValueText.text = "1257";
								}
						}

	
				} else {
						// Bundles priced in gems take every text from the bundle data.
						getValueText.text = string.Format (formatString, buyData.ValuePrice);
						valueText.text = string.Format (formatString, pBuyData.BuyPrice);
						descriptionText.text = "Pay " + buyData.BuyPrice + " Gems for " + buyData.ValuePrice + " Coins";
						titleText.text = "Bundle Coins " + index;
						getValueCurrencyIcon.scale = fixLeftCoinsScale;
						currencyIcon.scale = fixRightCoinsScale;

				}
		}

		private void OnBuyClick ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();

				if (buyData.BuyCurrency == Currency.Gems) {
						// The balance is checked before any confirmation is shown.
						if (ZenvirixNaitoManager.Instance.dataManager.CurrentGems < buyData.BuyPrice) {
								ZenvirixNaitoManager.Instance.eventManager.NotEnoughAlert.ShowAlertNotEnough (Attribute_Type.GEMS);
						} else {

								// The caret codes are inline formatting tags; the two name strings
								// passed next match buyCurrency and cancelEvent below.
								string pDescription = "Spend ^cf00f" + string.Format (formatString, buyData.BuyPrice) + " Gems ^cfffffor ^c0f0f" + string.Format (formatString, buyData.ValuePrice) + " Coins";
								ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow (Confirmation_Type.Confirmation, gameObject, "buyCurrency", pDescription, false, "cancelEvent");
						}
				} else {
	
						// Only Android and iPhone builds reach the store. Other platforms, and
						// mobile without ready payment, show a confirmation that leads straight to
						// buyCurrency.
						if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
								if ((SceneProperties.isInitPayment) && !SceneProperties.isErrorPayment) {
										ZenvirixNaitoManager.Instance.paymentManager.PurchaseProduct (buyData.ProductId);
								} else {

										string pDescription = "Purchase " + buyData.ValuePrice + " Gems?";
										ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow (Confirmation_Type.Confirmation, gameObject, "buyCurrency", pDescription, false, "cancelEvent");
								}
						} else {
								string pDescription = "Purchase " + buyData.ValuePrice + " Gems?";
								ZenvirixNaitoManager.Instance.eventManager.ConfirmAlert.ShowConfirmationWindow (Confirmation_Type.Confirmation, gameObject, "buyCurrency", pDescription, false, "cancelEvent");
						}
				}
		}

		private void cancelEvent ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.CLICK);
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
				// Asks the parent list by message name to show itself again.
				parentBuyList.SendMessage ("ShowMe");
		}

		private void buyCurrency ()
		{
				ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound (PlayFx.BUY_SUCCESS);
				if (buyData.BuyCurrency == Currency.Gems) {
						// Posts two notifications: the gem price with flag true, and the coin
						// amount with flag false.
						NotificationCenter.DefaultCenter ().PostNotification (gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Gems, true, buyData.BuyPrice, System.DateTime.Now));		
						NotificationCenter.DefaultCenter ().PostNotification (gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Coins, false, buyData.ValuePrice, System.DateTime.Now));		
				} else {

						// The gem amount is posted first, and the store product is consumed only
						// when payment is ready.
						NotificationCenter.DefaultCenter ().PostNotification (gameObject, "TransactionPurchase", new CurrentDataTransactions (Currency.Gems, false, buyData.ValuePrice, System.DateTime.Now));					
		
						if ((SceneProperties.isInitPayment) && !SceneProperties.isErrorPayment) {
								ZenvirixNaitoManager.Instance.paymentManager.ConsumeProduct (buyData.ProductId);
						}
				}
	
				ZenvirixNaitoManager.Instance.eventManager.HideAllAlert ();
				// Runs after the notifications, so the status panel is refreshed once they are
				// posted.
				ZenvirixNaitoManager.Instance.eventManager.HUDCamera.refreshDataStatusPanel ();
				parentBuyList.SendMessage ("ShowMe");
		}
}
