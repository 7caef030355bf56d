using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OnePF;

public class ZenvirixPaymentManagerAndroid : ZenvirixPaymentAbstract
{

	private Action successEvt;
    public override void InitPayment()
    {
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    
    public override void DestroyPayment()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        OpenIAB.unbindService ();
	}

	public override IEnumerator SetupPayment(Action successEvent = null) {
		if (!SceneProperties.isInitPayment) {
			this.successEvt = successEvent;
			List<CurrencyBuyData> listGems = DataBuyCollections.getInstance ().ALLGems ();
			if (listGems != null && listGems.Count > 0) {
				foreach(CurrencyBuyData buyData in listGems) {
					if (!SceneProperties.listSKU.Contains(buyData.ProductId)) {
						SceneProperties.listSKU.Add(buyData.ProductId);
						OpenIAB.mapSku (buyData.ProductId, OpenIAB_Android.STORE_GOOGLE, buyData.ProductId);
					}
					
					yield return null;
				}
				
				string public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
				
				Options options = new Options{
					verifyMode = OptionsVerifyMode.VERIFY_SKIP, 
					storeKeys = new Dictionary<string, string>
					{
						{OpenIAB_Android.STORE_GOOGLE, public_key}
					}};
				
				yield return new WaitForSeconds(0.5f);
				OpenIAB.init(options);
			}
		} else {
			if (successEvent != null) {
				successEvent.Invoke();
			}
		}
		yield return null;
	}
    
    public Purchase getPurchaseByProductId(string productId) {
        if (SceneProperties.listPurchaseProduct.ContainsKey (productId)) {
            return SceneProperties.listPurchaseProduct [productId];
        }
        return null;
    }

    public override void PurchaseProduct(string productId)
    {
		OpenIAB.purchaseProduct(productId, string.Empty);
    }
    
    public override void ConsumeProduct(string productId)
    {
        OpenIAB.consumeProduct(SceneProperties.listPurchaseProduct[productId]);
    }
    
    private void ConsumeAllProduct(){
        foreach (string productId in SceneProperties.listPurchaseProduct.Keys) {
            OpenIAB.consumeProduct(SceneProperties.listPurchaseProduct[productId]);
        }
    }
    
    private void QueryInventory(Action eventSuccess = null, Action eventFailure = null){
        OpenIAB.queryInventory(SceneProperties.listSKU.ToArray());
    }
    
    private void billingSupportedEvent()
    {
        SceneProperties.isInitPayment = true;
		SceneProperties.isErrorPayment = false;
        QueryInventory();
    }
    
    private void billingNotSupportedEvent(string error)
    {
        SceneProperties.isInitPayment = true;
		SceneProperties.isErrorPayment = true;
    }

    private void queryInventorySucceededEvent(Inventory inventory)
    {

        foreach (string productId in SceneProperties.listSKU) {
            Purchase purchaseData = inventory.GetPurchase (productId);
            if (purchaseData != null) {
                if (SceneProperties.listPurchaseProduct.ContainsKey (productId)) {
                    SceneProperties.listPurchaseProduct [productId] = purchaseData;
                } else {
                    SceneProperties.listPurchaseProduct.Add (productId, purchaseData);
                }
                #if UNITY_ANDROID
                OpenIAB.consumeProduct(SceneProperties.listPurchaseProduct[productId]);
                #endif
            }
		}

        foreach (string productId in SceneProperties.listSKU)
        {
            SkuDetails skuDetail = inventory.GetSkuDetails (productId);
            if (skuDetail != null) {
                PurchaseDetail purchaseDetail = new PurchaseDetail(skuDetail.Sku, skuDetail.Title, skuDetail.Price, skuDetail.Description);
                if (SceneProperties.listSKUDetails.ContainsKey (productId)) {
                    SceneProperties.listSKUDetails [productId] = purchaseDetail;
                } else {
                    SceneProperties.listSKUDetails.Add (productId, purchaseDetail);
                }
            }
        }

        if (this.successEvt != null) {
			this.successEvt();
			this.successEvt = null;
		}
    }
    
    private void queryInventoryFailedEvent(string error)
    {
		SceneProperties.isErrorPayment = true;
    }
    
    private void purchaseSucceededEvent(Purchase purchase)
    {
        if (SceneProperties.listPurchaseProduct.ContainsKey (purchase.Sku)) {
			SceneProperties.listPurchaseProduct [purchase.Sku] = purchase;
        } else {
			SceneProperties.listPurchaseProduct.Add (purchase.Sku, purchase);
        }
        
		try {
			// Purchase 10 Gems
			string description = SceneProperties.listSKUDetails [purchase.Sku].Description;
			int IAPGemsValue = int.Parse (description.Replace ("Purchase ", string.Empty).Replace (" Gems", string.Empty));
			BuyItem (purchase.Sku, IAPGemsValue);
		} catch {
			if (purchase.Sku == "com.torvatra.naitobattleclash.bundlegems1") {
				BuyItem (purchase.Sku, 10);
			} else if (purchase.Sku == "com.torvatra.naitobattleclash.bundlegems2") {
				BuyItem (purchase.Sku, 52);
			} else if (purchase.Sku == "com.torvatra.naitobattleclash.bundlegems3") {
				BuyItem (purchase.Sku, 105);
			} else if (purchase.Sku == "com.torvatra.naitobattleclash.bundlegems4") {
				BuyItem (purchase.Sku, 556);
			} else if (purchase.Sku == "com.torvatra.naitobattleclash.bundlegems6") {
				BuyItem (purchase.Sku, 1257);
			}
		}

    }
    
    private void purchaseFailedEvent(int errorCode, string errorMessage)
    {
    }
    
    private void consumePurchaseSucceededEvent(Purchase purchase)
    {
        SceneProperties.listPurchaseProduct.Remove (purchase.Sku);
    }

    
    private void consumePurchaseFailedEvent(string error)
    {
    }

}
