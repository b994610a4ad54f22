// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB): a store that takes no payment. Billing is
// reported supported, an inventory query returns the skus asked for, and every purchase ends in
// GoogleIABManager.purchaseFailedEvent. The public key is not used: no signature is checked or made.
using UnityEngine;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
		GoogleIABManager.ReplyBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB.queryInventory: " + string.Join(", ", skus));
		GoogleIABManager.ReplyInventory(skus);
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB.purchaseProduct: " + sku + " (unpaid: the purchase fails)");
		GoogleIABManager.ReplyPurchaseFailed(sku);
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB.consumeProduct: " + sku);
		GoogleIABManager.ReplyConsume(sku);
	}
}
