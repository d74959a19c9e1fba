/*
 * Holds the fixed four-item catalogue and the single store manager. Initialise builds the Google
 * Play store, gives it two callbacks that only log, and requests product data for every item by
 * store ID. Items are found by game ID, or a store ID is mapped back to its game ID.
 */
using System;

public enum EIAPSubType
{
	Normal,
	CurrencyPack,
	Deal
}

public class PTInAppPurchasing
{
	// The catalogue: game IDs and the store's product IDs.
	private static IAPItem[] s_Items =
	{
		new IAPItem("Gold_Small", "gold_small", ECurrencyType.Gold, 100, null, null, true),
		new IAPItem("Cash_Small", "cash_small", ECurrencyType.Cash, 500, null, null, true),
		new IAPCurrencyPackItem("Pack_Starter", "pack_starter", 200, 1000, null, null, false),
		new IAPDealItem("Deal_Blaster", "deal_blaster", "Weapon_Blaster", "Cash_Small", null, null, null, 24, false)
	};

	private static PTStoreManager s_StoreManager = null;

	// The start creates the store and asks it for every catalogue item's product data.
	public static void Initialise()
	{
		// Until Initialise runs, GetStoreManager returns null.
		s_StoreManager = new PTGooglePlayStore();
		s_StoreManager.Initialise(PurchaseEnded, PurchaseAwaitingConfirmation);
		s_StoreManager.RequestStoreProductData(Array.ConvertAll(s_Items, item => item.StoreConnectID));
	}

	public static PTStoreManager GetStoreManager()
	{
		return s_StoreManager;
	}

	public static IAPItem[] GetIAPItems()
	{
		return s_Items;
	}

	public static IAPItem GetIAPItem(string strGameID)
	{
		// Gives null for an unknown game ID.
		return Array.Find(s_Items, item => item.GameID == strGameID);
	}

	public static bool GetGameID(string strStoreConnectID, out string strGameID)
	{
		// For example "cash_small" yields "Cash_Small" and true. An unknown ID yields null and
		// false, which makes purchaseSuccessful report a failure.
		IAPItem found = Array.Find(s_Items, item => item.StoreConnectID == strStoreConnectID);
		strGameID = (found == null) ? null : found.GameID;
		return found != null;
	}

	public static void Log(string strMessage)
	{
		UnityEngine.Debug.Log("PTInAppPurchasing: " + strMessage);
	}

	private static void PurchaseEnded(bool bSuccess, string strMessage)
	{
		Log((bSuccess ? "purchase complete: " : "purchase failed: ") + strMessage);
	}

	private static void PurchaseAwaitingConfirmation()
	{
		Log("purchase awaiting confirmation");
	}
}
