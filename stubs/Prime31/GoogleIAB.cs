// Plain stand-in for the Google Play billing plugin (GoogleIAB and the GoogleIABManager events): one
// in-memory account. Whoever plays the store's console gives it Listing (and what the account Owned);
// a purchase answers unpaid unless a test's own call sets PaysPurchases. As on the device, an event that
// a handler's own call causes arrives after that handler returns.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
}

public static class GoogleIABManager
{
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
	public static List<GoogleSkuInfo> Listing = new List<GoogleSkuInfo>();
	public static List<GooglePurchase> Owned = new List<GooglePurchase>();
	public static bool PaysPurchases;
	private static Queue<Action> s_Events = new Queue<Action>();
	private static bool s_bDelivering;

	public static void init(string publicKey)
	{
		Raise(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(Owned);
		List<GoogleSkuInfo> products = Listing.FindAll(sku => Array.IndexOf(skus, sku.productId) >= 0);
		Raise(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, products));
	}

	public static void purchaseProduct(string sku)
	{
		if (Find(sku) != null)
			Raise(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Unable to buy item (response: 7:Item Already Owned)", 7));
		else if (!PaysPurchases)
			Raise(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Unable to buy item (response: 6:Payment declined)", 6));
		else
		{
			GooglePurchase purchase = new GooglePurchase { productId = sku };
			Owned.Add(purchase);
			Raise(() => GoogleIABManager.purchaseCompleteAwaitingVerificationEvent?.Invoke(sku, string.Empty));
			Raise(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
		}
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = Find(sku);
		if (Owned.Remove(purchase))
			Raise(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
		else
			Raise(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku));
	}

	/// <summary>
	/// Unlike the device plugin, whose events come back later through its manager object, this
	/// delivers each event before the call that raised it returns, unless delivery is already under
	/// way.
	/// </summary>
	private static void Raise(Action raise)
	{
		s_Events.Enqueue(raise);
		if (s_bDelivering)
			return;
		s_bDelivering = true;
		try
		{
			while (s_Events.Count > 0)
				s_Events.Dequeue()();
		}
		finally
		{
			s_bDelivering = false;
			s_Events.Clear();
		}
	}

	private static GooglePurchase Find(string sku)
	{
		return Owned.Find(purchase => purchase.productId == sku);
	}
}
