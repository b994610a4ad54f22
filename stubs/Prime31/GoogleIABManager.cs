// Stand-in for Prime31's GoogleIABManager: the billing events the scripts subscribe to. They are raised on a
// later frame, as the plug-in's native answers arrive. Only a test's own call to SimulatePurchaseSucceeded
// (stand-in only; no game code calls it) makes a purchase succeed.
using System;
using System.Collections.Generic;
using Prime31;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// Products bought through SimulatePurchaseSucceeded and not consumed yet.
	static readonly List<string> owned = new List<string>();

	// Google Play's response code for a purchase the user did not complete.
	const int RESPONSE_USER_CANCELED = 1;

	/// <summary>Stand-in only, for tests: the purchase of productId succeeds now (purchaseSucceededEvent),
	/// and the product is owned until consumed.</summary>
	public static void SimulatePurchaseSucceeded(string productId)
	{
		owned.Add(productId);
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(new GooglePurchase(productId));
	}

	internal static void ReplyBillingSupported()
	{
		P31Reply.Send(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
	}

	internal static void ReplyInventory(string[] skus)
	{
		List<GooglePurchase> purchases = owned.ConvertAll(id => new GooglePurchase(id));
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
			infos.Add(new GoogleSkuInfo(sku));
		P31Reply.Send(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, infos); });
	}

	internal static void ReplyPurchaseFailed(string sku)
	{
		P31Reply.Send(() => { if (purchaseFailedEvent != null) purchaseFailedEvent("Purchase of " + sku + " not completed: no payment was made", RESPONSE_USER_CANCELED); });
	}

	internal static void ReplyConsume(string sku)
	{
		if (owned.Remove(sku))
			P31Reply.Send(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(new GooglePurchase(sku)); });
		else
			P31Reply.Send(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("Item not owned: " + sku); });
	}
}
