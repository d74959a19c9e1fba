/*
 * Google Play billing implementation of PTStoreManager, built on GoogleIAB calls and
 * GoogleIABManager events. Initialise stores the purchase callbacks, subscribes the handlers and
 * starts billing setup. RequestStoreProductData queries the inventory only after
 * billingSupportedEvent has arrived. The inventory result fills m_ProductList for titles and
 * prices, and it sorts existing purchases. Consumables are consumed and credited again through
 * GameData; the rest go to m_PurchasedProducts for IsOwned and restore. purchaseIDInProgress holds
 * the product being bought until a success, failure or consume event clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class PTGooglePlayStore : PTStoreManager
{	
	/// <summary>
	/// Null until the first non-empty inventory result; CanPurchase and the title and price getters
	/// treat null as meaning there is no product data.
	/// </summary>
	List<GoogleSkuInfo> m_ProductList = null;
	/// <summary>
	/// Holds non-consumable purchases only, because consumables found in the inventory are consumed
	/// instead of stored.
	/// </summary>
	List<GooglePurchase> m_PurchasedProducts = new List<GooglePurchase>();
	/// <summary>
	/// Set by the billing supported and not-supported events; gates the inventory query.
	/// </summary>
	bool billingSupportedFlag;
	
	/// <summary>
	/// Static, so it is shared by every instance of this class.
	/// </summary>
	static string purchaseIDInProgress = null;
	
	public override void Initialise(PurchaseEndedDelegate purchaseEnded, SimplePurchaseDelegate purchaseInProg = null)
	{
		if(!m_Initialised)
		{
			m_PurchaseResult = purchaseEnded;
			m_PurchaseAwaitingConfirmation = purchaseInProg;
			EnableEventListeners();		
			m_Initialised = true;
			billingSupportedFlag = false;
			// set up the store with your public key
			GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		}
	}
	
	/// <summary>
	/// Matches on the store product ID, so only non-consumables recorded from the inventory count
	/// as owned.
	/// </summary>
	public override bool IsOwned(string purchaseID)
	{
		if(m_PurchasedProducts.Count > 0)
		{
			foreach(GooglePurchase purchase in m_PurchasedProducts)
			{
				if(purchase.productId == purchaseID)
				{
					return true;
				}
			}
		}
		return false;
		
	}
	
	public override bool CanPurchase()
	{
		if(m_Initialised && m_ProductList != null)
		{
			return true;
		}
		else
		{
			return false ;
		}
	}
	
	public override void RequestStoreProductData(string[] productIds)
	{
		PTStoreManager.Log("PTStoreKitManager.RequestStoreProductData() - request product data " + DateTime.Now);
		
		// Available becomes Updating, and any other state becomes Requested. The state changes
		// even when billing is not yet supported and no query is sent.
		if(m_ProductDataState == EProductDataState.Available)
		{
			m_ProductDataState = EProductDataState.Updating;	
		}
		else
		{
			m_ProductDataState = EProductDataState.Requested;	
		}
		
		if(billingSupportedFlag)
		{
			GoogleIAB.queryInventory(productIds);
		}
	}
		
	private void EnableEventListeners() 
	{
		//Google Play Event Listeners
		GoogleIABManager.queryInventorySucceededEvent 		+= queryInventorySucceededEvent;
		GoogleIABManager.billingSupportedEvent 				+= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent 			+= billingNotSupportedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent 			+= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent 				+= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent 		+= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent 		+= consumePurchaseFailedEvent;
	}
	
	/// <summary>
	/// The title comes from GetProductDescription, which returns the SKU title with the tag
	/// removed.
	/// </summary>
	public override string GetProductTitle(string strID)
	{
		return GetProductDescription(strID);
	}
	
	public override string GetProductDescription(string strID)
	{
		if(m_ProductList == null) {
			UnityEngine.Debug.Log("REQUEST PRODUCT NAME: Product List Was Null");
			return null;
		}
        
		foreach(GoogleSkuInfo product in m_ProductList)
		{
			if(product.productId == strID) {
				string tag = "(GunFinger)";
				// Cuts at the last occurrence of the tag and keeps everything before it, including
				// any trailing space.
				if(product.title.Contains(tag))
				{
					string newTitle = product.title.Substring(0, product.title.LastIndexOf(tag));
					return (newTitle);
				}
				else
				{
					return (product.title);
				}
			}
		}
		
		UnityEngine.Debug.Log("REQUEST PRODUCT NAME: Didn't Find Product Name for: " + strID);
		return null;
	}
	
	public override string GetProductPrice(string strID)
	{
		return GetProductFormattedPrice (strID);
	}
	
	public override string GetProductFormattedPrice(string strID)
	{
		if(m_ProductList == null) {
			return null;
		}
		
		foreach(GoogleSkuInfo product in m_ProductList)
		{
			if(product.productId == strID) 
			{
				return product.price;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Maps the store ID to a game ID, then reads IsConsumable from that IAPItem. A product the
	/// game does not know counts as non-consumable.
	/// </summary>
	private bool IsProductConsumable(string productID)
	{
		string foundGameID = string.Empty;
		//Get our game ID
		PTInAppPurchasing.GetGameID(productID, out foundGameID);
		IAPItem item = PTInAppPurchasing.GetIAPItem(foundGameID);
		
		if(item != null)
		{
			return item.IsConsumable;
		}
		
		UnityEngine.Debug.Log("Product does not exist: " + productID);
		return false;
	}
	
		
	public override string GetProductCurrencyCode(string strID)
	{
		if(m_ProductList == null) {
			return null;
		}
		
		// The code comes from the device's current region; strID does not affect the result.
		RegionInfo localRegion = RegionInfo.CurrentRegion;
		
		return localRegion.ISOCurrencySymbol;
	}
	
	public override string GetProductCurrencySymbol(string strID)
	{		
		if(m_ProductList == null) {
			return null;
		}
		string formattedPrice = GetProductFormattedPrice(strID);
		// Returns only the first character of the store's formatted price, e.g. "$0.99" gives "$".
		return (formattedPrice == null) ? null : string.Empty +formattedPrice.ToCharArray()[0];
	}
	
	/// <summary>
	/// Credits each stored non-consumable purchase that maps to a game ID. One unmapped product
	/// makes the overall result a failure, but the others are still credited. If there are no
	/// stored purchases, success is reported.
	/// </summary>
	public override void RestoreCompletedTransactions(SimplePurchaseDelegate restoreSuccess, SimplePurchaseDelegate restoreFailed)
	{
		m_RestoreSuccess = restoreSuccess;
		m_RestoreFailure = restoreFailed;
		string foundGameID = string.Empty;
		bool didFail = false;
		
		if(m_PurchasedProducts != null)
		{
			foreach(GooglePurchase purchase in m_PurchasedProducts)
			{
				UnityEngine.Debug.Log("Attempting to complete transaction for: " + purchase.productId);
				if(!IsProductConsumable(purchase.productId))
				{
					if(PTInAppPurchasing.GetGameID(purchase.productId, out foundGameID))
					{
						purchaseSuccessful(purchase.productId);
					}
					else
					{
						didFail = true;
					}
				}
			}
		}
		
		if(!didFail)
		{
			m_RestoreSuccess();
		}
		else
		{
			m_RestoreFailure();
		}
	}
	
	/// <summary>
	/// Credits the purchase to the game under its game ID and saves straight away.
	/// </summary>
	void EnforcePurchase(string productID)
	{
		string foundGameID = null;
		//Get our game ID
		PTInAppPurchasing.GetGameID(productID, out foundGameID);
		GameData.GetInstance().PurchaseMade(foundGameID, false);
		GameData.GetInstance().Save();
	}
	
	//External Event Handlers
	public void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{	
		// An empty SKU list marks product data Unavailable but leaves any earlier list in place.
		if(skus.Count > 0) 
		{
			if(m_ProductList == null)
			{
				m_ProductList = new List<GoogleSkuInfo>(skus.Count);
			}
			
			UnityEngine.Debug.Log("products received: " + skus.Count + " " + System.DateTime.Now);
			foreach (GoogleSkuInfo product in skus)
			{
				UnityEngine.Debug.Log(product.ToString() + " Title " + product.productId + " Desc " + product.title + " fp " + product.price);
				m_ProductList.Add (product);												
			}
			
			m_ProductDataTime = System.DateTime.Now;
			m_ProductDataState = EProductDataState.Available;
		}
		else
		{
			UnityEngine.Debug.Log("The product list was null!");
			m_ProductDataState = EProductDataState.Unavailable;
		}
		
		
		if(purchases.Count > 0)
		{
			UnityEngine.Debug.Log("Found Products Purchased: " + purchases.Count.ToString());
			
			if(m_PurchasedProducts == null)
			{
				m_PurchasedProducts = new List<GooglePurchase>(purchases.Count);
			}
			
			//Check if purchase is consumable, if so, consume, else save.
			foreach (GooglePurchase purchase in purchases)
			{
				UnityEngine.Debug.Log(purchase.productId + " has been purchased");
				// An unconsumed consumable found here is consumed with the store and credited
				// again through EnforcePurchase.
				if(IsProductConsumable(purchase.productId))
				{
					UnityEngine.Debug.Log("Consumable Found: " + purchase.productId);
					GoogleIAB.consumeProduct(purchase.productId);
					EnforcePurchase(purchase.productId);
				}
				else
				{
					m_PurchasedProducts.Add(purchase);
				}
				
				
			}
		}
		else
		{
			UnityEngine.Debug.Log("No Purchases Found");
		}
	}
	
	public void billingSupportedEvent()
	{
		//Google play store billing enabled successfully;
		billingSupportedFlag = true; 
	}
	
	public void billingNotSupportedEvent(string errorMsg)
	{
		//Store billing failed to become supported.
		billingSupportedFlag = false;
	}
	
	/// <summary>
	/// Decides the state from the list already held; the argument is not read.
	/// </summary>
	public override void productListReceivedEvent(object productList_)
	{
		if(m_ProductList.Count > 0)
		{
			m_ProductDataTime = System.DateTime.Now;
			m_ProductDataState = EProductDataState.Available;
		}
		else
		{
			UnityEngine.Debug.Log("The product list was null!");
			m_ProductDataState = EProductDataState.Unavailable;
		}
	}
	
	void productListRequestFailed(string error)
	{
		PTStoreManager.Log(System.DateTime.Now + "Product List Request ERROR : " + error);
		m_ProductDataState = EProductDataState.Unavailable;
		m_ProductList = null;
		m_ProductDataTime = System.DateTime.Now;
	}
	
	/// <summary>
	/// quantity is not passed on; each request buys the single product.
	/// </summary>
	public override void purchaseProduct( string PurchaseID, int quantity )
	{	
		FrontEnd.s_ReturningFromThirdParty = true;
		purchaseIDInProgress = PurchaseID;
		GoogleIAB.purchaseProduct(PurchaseID);
	}
	
	public override string ExtractStrStoreConnectID( string strMessage )
	{
		return strMessage;
	}
	
	//------
	//Handlers--
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		UnityEngine.Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		
		//Yell at user to not leave the game yet. Validate now!
		if(m_PurchaseAwaitingConfirmation != null)
		{
			m_PurchaseAwaitingConfirmation();
		}
	}
	
	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		UnityEngine.Debug.Log("purchaseSucceededEvent: " + purchase);
		// The purchase is credited before the consume request is sent.
		purchaseSuccessful(purchase.productId);
		
		if(IsProductConsumable(purchase.productId))
		{
			//Consume the purchase.
			GoogleIAB.consumeProduct(purchase.productId);
		}
		EtceteraAndroid.enableImmersiveMode(true);
		
		purchaseIDInProgress = null;
	}
	
	private void purchaseFailedEvent(string error, int responseCode)
	{
		UnityEngine.Debug.Log("purchaseFailedEvent: " + error );
		// Replaces the store's cancel text with a fixed message before it reaches purchaseFailed.
		if(error.Contains("User canceled"))
		{
			error = "User Cancelled";
		}
		
		// For an 'owned' error on a consumable, it consumes the product and requests the purchase
		// again at once. It returns without reporting failure, and the product stays in progress.
		if(error.Contains("owned") || error.Contains("Owned"))
		{
			if (IsProductConsumable(purchaseIDInProgress))
			{
				UnityEngine.Debug.Log("Attempting To Rectify Purchase");
				GoogleIAB.consumeProduct (purchaseIDInProgress);
				GoogleIAB.purchaseProduct (purchaseIDInProgress);
				return;
			}
		}
		
		purchaseFailed(error);
		EtceteraAndroid.enableImmersiveMode(true);
		
		purchaseIDInProgress = null;
	}
	
	/// <summary>
	/// Clears the in-progress ID once the store confirms consumption.
	/// </summary>
	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		UnityEngine.Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		
		//Consumed successfully, enable purchase of the item again, etc.
		purchaseIDInProgress = null;
	}
	
	private void consumePurchaseFailedEvent(string error)
	{
		// A failed consume also clears the in-progress ID.
		UnityEngine.Debug.Log("consumePurchaseFailedEvent: " + error );
		//Consumption failed.
		purchaseIDInProgress = null;
	}
}
