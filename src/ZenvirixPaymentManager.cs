using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ZenvirixPaymentManager : AbstractZenvirixManager
{
    private ZenvirixPaymentManagerAndroid payment;

    protected override void OnEnableManager() {
        #if UNITY_ANDROID
        payment = new ZenvirixPaymentManagerAndroid();
        #endif

		InitPayment ();

        NotificationCenter.DefaultCenter().AddObserver(this.gameObject, "TransactionPurchase");
        NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Get Payment data information. [S]", 0.1f));
    }

    protected override void OnDisableManager() {
        DestroyPayment();
        NotificationCenter.DefaultCenter().RemoveObserver(this.gameObject, "TransactionPurchase");
		SceneProperties.isInitPayment = false;
    }

    private void TransactionPurchase(Notification data)
    {
        CurrentDataTransactions transactionData = (CurrentDataTransactions)data.data;

        if (transactionData.IsUsed)
        {
            if (transactionData.Currency == Currency.Coins)
            {
                ZenvirixNaitoManager.Instance.dataManager.SubstractCoin(transactionData.TotalValue);
            }
            else if (transactionData.Currency == Currency.Gems)
            {
                ZenvirixNaitoManager.Instance.dataManager.UseGems(transactionData.TotalValue);
            }
        }
        else
        {
            if (transactionData.Currency == Currency.Coins)
            {
                ZenvirixNaitoManager.Instance.dataManager.AddCoin(transactionData.TotalValue);
            }
            else if (transactionData.Currency == Currency.Gems)
            {
                ZenvirixNaitoManager.Instance.dataManager.AddGems(transactionData.TotalValue);
            }
        }

		SettingCollections.getInstance ().AddResultData<CurrentDataTransactions> ("Transaction_" + transactionData.Id, transactionData);
		ZenvirixNaitoManager.Instance.eventManager.HUDCamera.refreshDataStatusPanel ();
    }

    public int GemsPriceForContinue()
    {
        return 5;
    }

	public int BuyFullHearts () {
		return 3;
	}

    protected virtual void InitPayment()
    {
		if (payment != null) {
			payment.InitPayment ();
		}
    }

    protected virtual void DestroyPayment()
    {
		if (payment != null) {
			payment.DestroyPayment ();
		}
    }

    public virtual IEnumerator SetupPayment(Action successEvent = null) {
		if (payment != null) {
			StartCoroutine (payment.SetupPayment (successEvent));
		}
		yield return null;
    }

    public virtual void PurchaseProduct(string productId)
    {
		Debug.Log ("::: PurchaseProduct " + productId + " " + payment);
		if (payment != null) {
			payment.PurchaseProduct (productId);
		}
    }

    public virtual void ConsumeProduct(string productId)
    {
		if (payment != null) {
			payment.ConsumeProduct (productId);
		}
    }

	public PurchaseDetail getSKUDdetailsByProductId(string productId) {
		if (SceneProperties.listSKUDetails.ContainsKey (productId)) {
			return SceneProperties.listSKUDetails [productId];
		}
		return null;
	}
}
