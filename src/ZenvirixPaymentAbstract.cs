/*
 * Declares the operations a platform payment backend must supply, plus a shared BuyItem step that
 * subclasses call after a store purchase succeeds.
 */
using System.Collections;
using System;

public abstract class ZenvirixPaymentAbstract
{
    public abstract void InitPayment();
    public abstract void DestroyPayment();
    public abstract IEnumerator SetupPayment(Action successEvent = null);
    public abstract void PurchaseProduct(string productId);
    public abstract void ConsumeProduct(string productId);

    /// <summary>
    /// Posts a gems transaction notification for pValue, which the payment manager's
    /// TransactionPurchase handler turns into a gem balance change.
    /// </summary>
    protected void BuyItem(string productId, int pValue)
    {
        ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.BUY_SUCCESS);

        NotificationCenter.DefaultCenter().PostNotification(ZenvirixNaitoManager.Instance.eventManager.gameObject, "TransactionPurchase",
                                                            new CurrentDataTransactions(Currency.Gems, false, pValue, DateTime.Now));
		// Consuming waits until billing has answered; after an unsupported or failed billing
		// setup, the purchase stays unconsumed.
		if (SceneProperties.isInitPayment && !SceneProperties.isErrorPayment) {
			ZenvirixNaitoManager.Instance.paymentManager.ConsumeProduct(productId);
		}

        ZenvirixNaitoManager.Instance.eventManager.HideAllAlert();
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.refreshDataStatusPanel ();
        ZenvirixNaitoManager.Instance.eventManager.BuyListAlert.ShowBuyList (BuyList_Type.BUYGEMS, null, string.Empty);
    }
}
