// Stand-in for the OpenIAB in-app billing plug-in (OnePF), see README.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_SKIP
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Purchase
	{
		public string Sku { get; private set; }
	}

	public class SkuDetails
	{
		public string Sku { get; private set; }
		public string Title { get; private set; }
		public string Price { get; private set; }
		public string Description { get; private set; }
	}

	// The stand-in store has no catalogue: no product details, and no purchase is ever owned.
	public class Inventory
	{
		/// <summary>
		/// Gives null for every sku, so no product ever shows as owned. OpenIAB returns the
		/// purchase the store reported.
		/// </summary>
		public Purchase GetPurchase(string sku)
		{
			return null;
		}

		public SkuDetails GetSkuDetails(string sku)
		{
			return null;
		}
	}

	public class OpenIABEventManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void InventoryReady(Inventory inventory)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(inventory);
		}

		internal static void PurchaseFailed(int code, string message)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(code, message);
		}

		internal static void Consumed(Purchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}
	}

	// A store with no catalogue that takes no payment: every purchase fails (unpaid). Events are raised at
	// once, on the caller's (main) thread.
	public class OpenIAB
	{
		/// <summary>
		/// Does nothing here, while OpenIAB records the store's own sku for the game's sku.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		public static void init(Options options)
		{
			OpenIABEventManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			OpenIABEventManager.InventoryReady(new Inventory());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Debug.Log("OpenIAB: " + sku + " not bought, nothing was paid");
			OpenIABEventManager.PurchaseFailed(6, "Purchase failed: nothing was paid");
		}

		public static void consumeProduct(Purchase purchase)
		{
			// Reports success at once with no store behind it, unlike OpenIAB, which consumes
			// through the store and can fail.
			OpenIABEventManager.Consumed(purchase);
		}

		public static void unbindService()
		{
		}
	}
}
