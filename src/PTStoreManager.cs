/*
 * Base class for a store back end. Subclasses implement product queries, purchasing and restore,
 * and keep the callbacks and product-data state in the protected fields. When a purchase succeeds
 * they call purchaseSuccessful, which maps the message to a store ID and then to a game ID, grants
 * it through GameData, saves, and reports the game ID. Other outcomes go to purchaseFailed with
 * the error.
 */
using System;

public abstract class PTStoreManager
{
	// Success carries the game ID granted, failure the store's error.
	public delegate void PurchaseEndedDelegate(bool bSuccess, string strMessage);
	public delegate void SimplePurchaseDelegate();

	public enum EProductDataState
	{
		Unavailable,
		Requested,
		Updating,
		Available
	}

	protected bool m_Initialised;
	protected PurchaseEndedDelegate m_PurchaseResult;
	protected SimplePurchaseDelegate m_PurchaseAwaitingConfirmation;
	protected EProductDataState m_ProductDataState;
	protected DateTime m_ProductDataTime;
	protected SimplePurchaseDelegate m_RestoreSuccess;
	protected SimplePurchaseDelegate m_RestoreFailure;

	public abstract void Initialise(PurchaseEndedDelegate purchaseEnded, SimplePurchaseDelegate purchaseInProg = null);
	public abstract bool IsOwned(string purchaseID);
	public abstract bool CanPurchase();
	public abstract void RequestStoreProductData(string[] productIds);
	public abstract string GetProductTitle(string strID);
	public abstract string GetProductDescription(string strID);
	public abstract string GetProductPrice(string strID);
	public abstract string GetProductFormattedPrice(string strID);
	public abstract string GetProductCurrencyCode(string strID);
	public abstract string GetProductCurrencySymbol(string strID);
	public abstract void RestoreCompletedTransactions(SimplePurchaseDelegate restoreSuccess, SimplePurchaseDelegate restoreFailed);
	public abstract void productListReceivedEvent(object productList_);
	public abstract void purchaseProduct(string PurchaseID, int quantity);
	public abstract string ExtractStrStoreConnectID(string strMessage);

	protected void purchaseSuccessful(string strMessage)
	{
		string strGameID;
		// For example a message the subclass maps to "cash_small" becomes "Cash_Small", and
		// PurchaseMade adds its cash. A store ID missing from the catalogue becomes a failure.
		if (PTInAppPurchasing.GetGameID(ExtractStrStoreConnectID(strMessage), out strGameID))
		{
			GameData.GetInstance().PurchaseMade(strGameID, false);
			// Saving before reporting means the grant is already stored when the result callback
			// runs.
			GameData.GetInstance().Save();
			m_PurchaseResult(true, strGameID);
		}
		else
			purchaseFailed("Unknown product: " + strMessage);
	}

	protected void purchaseFailed(string strError)
	{
		m_PurchaseResult(false, strError);
	}

	public static void Log(string strMessage)
	{
		UnityEngine.Debug.Log(strMessage);
	}
}
