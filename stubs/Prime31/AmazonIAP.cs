// Stand-in for Prime31's Amazon in-app purchasing plug-in (AmazonIAP): a store that takes no payment. The SDK
// reports itself available once the plug-in is first touched, an item data request returns the skus asked for,
// and every purchase ends in AmazonIAPManager.purchaseFailedEvent.
using UnityEngine;

public static class AmazonIAP
{
	static AmazonIAP()
	{
		AmazonIAPManager.ReplySdkAvailable();
	}

	public static void Log(string message)
	{
		Debug.Log("AmazonIAP: " + message);
	}

	public static void initiateItemDataRequest(string[] skus)
	{
		Debug.Log("AmazonIAP.initiateItemDataRequest: " + string.Join(", ", skus));
		AmazonIAPManager.ReplyItemData(skus);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP.initiatePurchaseRequest: " + sku + " (unpaid: the purchase fails)");
		AmazonIAPManager.ReplyPurchaseFailed();
	}
}
