// Stand-in for Prime31's AmazonIAPManager: the Amazon billing events the scripts subscribe to, raised on a later
// frame as the SDK's answers arrive. Only a test's own call to SimulatePurchaseSucceeded (stand-in only; no game
// code calls it) makes a purchase succeed.
using System;
using System.Collections.Generic;
using Prime31;

public static class AmazonIAPManager
{
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<string> onGetUserIdResponseEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	/// <summary>Stand-in only, for tests: the purchase of sku succeeds now (purchaseSuccessfulEvent).</summary>
	public static void SimulatePurchaseSucceeded(string sku)
	{
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(new AmazonReceipt(sku));
	}

	internal static void ReplySdkAvailable()
	{
		// Sandbox mode: no real purchase is ever made here.
		P31Reply.Send(() => { if (onSdkAvailableEvent != null) onSdkAvailableEvent(true); });
	}

	internal static void ReplyItemData(string[] skus)
	{
		List<AmazonItem> items = new List<AmazonItem>();
		foreach (string sku in skus)
			items.Add(new AmazonItem(sku));
		P31Reply.Send(() => { if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(new List<string>(), items); });
	}

	internal static void ReplyPurchaseFailed()
	{
		P31Reply.Send(() => { if (purchaseFailedEvent != null) purchaseFailedEvent("FAILED"); });
	}
}
