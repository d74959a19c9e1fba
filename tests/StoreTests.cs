using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	private static PTStoreManager Store()
	{
		return PTInAppPurchasing.GetStoreManager();
	}

	[Fact]
	public void StoreStartsWithTheListedProductData()
	{
		Start(scene => GoogleIAB.Listing.Clear());
		Assert.False(Store().CanPurchase());
		Assert.Null(Store().GetProductPrice("cash_small"));

		Restart();
		Start();
		Assert.True(Store().CanPurchase());
		Assert.Equal("Cash Stack", Store().GetProductTitle("cash_small"));
		Assert.Equal("$1.99", Store().GetProductPrice("cash_small"));
		Assert.Equal("$", Store().GetProductCurrencySymbol("cash_small"));
		Assert.Null(Store().GetProductTitle("unknown"));
	}

	[Fact]
	public void PaidConsumableIsReportedGrantedSavedAndConsumed()
	{
		Start();
		GoogleIAB.PaysPurchases = true;
		Store().purchaseProduct("gold_small", 1);
		Assert.Contains("purchase awaiting confirmation", m_Log.ToString());
		Assert.Contains("purchase complete: Gold_Small", m_Log.ToString());
		Assert.Equal(100, Player().GetCurrency(ECurrencyType.Gold));
		Assert.Equal(100, PlayerPrefs.GetInt("Player.Gold", 0));
		Assert.Empty(GoogleIAB.Owned);
	}

	[Fact]
	public void FailedPurchaseIsReportedWithItsError()
	{
		Start();
		Store().purchaseProduct("gold_small", 1);
		Assert.Contains("purchase failed: Unable to buy item (response: 6:Payment declined)", m_Log.ToString());
		Assert.Equal(0, Player().GetCurrency(ECurrencyType.Gold));

		GoogleIABManager.purchaseFailedEvent("Purchase failed: User canceled", 1);
		Assert.Contains("purchase failed: User Cancelled", m_Log.ToString());
	}

	[Fact]
	public void ConsumableAlreadyOwnedIsConsumedAndBoughtAgain()
	{
		Start();
		GoogleIAB.Owned.Add(new GooglePurchase { productId = "cash_small" });
		GoogleIAB.PaysPurchases = true;
		Store().purchaseProduct("cash_small", 1);
		Assert.Contains("purchase complete: Cash_Small", m_Log.ToString());
		Assert.Equal(500, Player().GetCurrency(ECurrencyType.Cash));
		Assert.Empty(GoogleIAB.Owned);
	}

	[Fact]
	public void OwnedConsumableFoundAtStartIsConsumedGrantedAndKeptForTheNextStart()
	{
		GoogleIAB.Owned.Add(new GooglePurchase { productId = "gold_small" });
		Start();
		Assert.Equal(100, Player().GetCurrency(ECurrencyType.Gold));
		Assert.Empty(GoogleIAB.Owned);

		Restart();
		Start();
		Assert.Equal(100, Player().GetCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void RestoreGrantsOwnedNonConsumablesAgainAndFailsOnUnknownOnes()
	{
		string strResult = null;
		GoogleIAB.Owned.Add(new GooglePurchase { productId = "pack_starter" });
		Start();
		Assert.True(Store().IsOwned("pack_starter"));
		Store().RestoreCompletedTransactions(() => strResult = "success", () => strResult = "failure");
		Assert.Equal("success", strResult);
		Assert.Equal(200, Player().GetCurrency(ECurrencyType.Gold));
		Assert.Equal(1000, Player().GetCurrency(ECurrencyType.Cash));

		Restart();
		GoogleIAB.Owned.Add(new GooglePurchase { productId = "retired_item" });
		Start();
		Store().RestoreCompletedTransactions(() => strResult = "success", () => strResult = "failure");
		Assert.Equal("failure", strResult);
	}
}
