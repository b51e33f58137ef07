// A stand-in for the Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): it answers unpaid; a purchase succeeds only when a test sets GoogleIAB.purchaseSucceedsForTest. Events are raised at once, inside the call.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string developerPayload;
	public long purchaseTime;
	public int purchaseState;
	public string purchaseToken;
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string description;
	public string productId;
}

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus); }
	internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void ConsumePurchaseSucceeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
	internal static void ConsumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public class GoogleIAB
{
	// Set by a test's own call to let purchases succeed; otherwise every purchase fails (unpaid).
	public static bool purchaseSucceedsForTest;

	// Purchases made and not yet consumed, by sku.
	static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
	static int orderCount;

	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	// Answers with the owned purchases and plain sku details made from each sku.
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			infos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, price = "0" });
		}
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(owned.Values), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!purchaseSucceedsForTest)
		{
			GoogleIABManager.PurchaseFailed("unpaid: no purchase can be made here");
			return;
		}
		orderCount++;
		GooglePurchase purchase = new GooglePurchase {
			packageName = "test",
			orderId = "test-order-" + orderCount,
			productId = sku,
			developerPayload = developerPayload,
			purchaseTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
			purchaseState = 0,
			purchaseToken = "test-token-" + orderCount,
		};
		owned[sku] = purchase;
		GoogleIABManager.PurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (!owned.TryGetValue(sku, out purchase))
		{
			GoogleIABManager.ConsumePurchaseFailed("unpaid: " + sku + " is not owned");
			return;
		}
		owned.Remove(sku);
		GoogleIABManager.ConsumePurchaseSucceeded(purchase);
	}

	public static void unbindService()
	{
	}
}
