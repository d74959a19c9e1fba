using System;
using Xunit;

public class IAPItemTests : GameTest
{
	private static IAPDealItem Deal(string strGameID, int iHours, string strE1 = null, string strE2 = null, string strE3 = null)
	{
		return new IAPDealItem(strGameID, strGameID.ToLower(), strE1, strE2, strE3, null, null, iHours, false);
	}

	[Fact]
	public void CurrencyPackAddsItsGoldAndCashOnceUntilCleared()
	{
		IAPCurrencyPackItem pack = new IAPCurrencyPackItem("Pack", "pack", 200, 1000, null, null, false);
		pack.Buy();
		pack.Buy();
		Assert.True(pack.IsOwned());
		Assert.Equal(200, Player().GetCurrency(ECurrencyType.Gold));
		Assert.Equal(1000, Player().GetCurrency(ECurrencyType.Cash));

		pack.ClearSave();
		Assert.False(pack.IsOwned());
		pack.Buy();
		Assert.Equal(400, Player().GetCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void UnlockedDealIsPurchasableUntilBoughtAndBuyGivesItsWeaponAndCurrency()
	{
		IAPDealItem deal = Deal("Deal", 24, "Weapon_Blaster", "Cash_Small");
		Assert.False(deal.IsAvailableToPurchase());

		deal.Unlock();
		DateTime expiry;
		Assert.True(deal.GetExpiryTime(out expiry));
		Assert.InRange(expiry, DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24));

		deal.Buy();
		GameDataStoreWeaponItem weapon = GameData.GetInstance().GetStoreData().GetWeapon("Weapon_Blaster");
		Assert.True(weapon.IsOwned());
		Assert.Same(weapon, Player().GetActiveWeapon());
		Assert.True(PTAchievements.GetInstance().GetAchievement("Achievement_NewToys").IsUnlocked());
		Assert.Equal(500, Player().GetCurrency(ECurrencyType.Cash));
		Assert.True(deal.IsOwned());
		Assert.False(deal.IsAvailableToPurchase());
	}

	[Fact]
	public void DealLeavesAWeaponAlreadyOwnedAlone()
	{
		GameData.GetInstance().GetStoreData().GetWeapon("Weapon_Blaster").Buy();
		Deal("Deal", 24, "Weapon_Blaster").Buy();
		Assert.Null(Player().GetActiveWeapon());
		Assert.False(PTAchievements.GetInstance().GetAchievement("Achievement_NewToys").IsUnlocked());
	}

	[Fact]
	public void DealExpiresAfterItsHoursOrWhenExpired()
	{
		IAPDealItem brief = Deal("Brief", 0);
		brief.Unlock();
		DateTime expiry;
		Assert.True(brief.IsExpired());
		Assert.False(brief.GetExpiryTime(out expiry));

		IAPDealItem deal = Deal("Deal", 24);
		deal.Unlock();
		deal.Expire();
		Assert.False(deal.IsAvailableToPurchase());
		deal.ClearSave();
		Assert.False(deal.HasBeenUnlocked());
	}

	[Fact]
	public void SavedDealLoadsAsItWasWithItsExpiryClampedToItsHours()
	{
		IAPDealItem open = Deal("Deal_Open", 24);
		open.Unlock();
		open.Save();
		IAPDealItem bought = Deal("Deal_Bought", 24);
		bought.Unlock();
		bought.Buy();
		bought.Save();
		IAPDealItem brief = Deal("Deal_Brief", 0);
		brief.Unlock();
		brief.Save();

		IAPDealItem loaded = Deal("Deal_Open", 1);
		loaded.Load();
		DateTime expiry;
		Assert.True(loaded.HasBeenUnlocked());
		Assert.True(loaded.GetExpiryTime(out expiry));
		Assert.InRange(expiry, DateTime.Now.AddHours(0.9), DateTime.Now.AddHours(1));

		loaded = Deal("Deal_Bought", 24);
		loaded.Load();
		Assert.True(loaded.IsOwned());
		Assert.False(loaded.IsAvailableToPurchase());

		loaded = Deal("Deal_Brief", 24);
		loaded.Load();
		Assert.True(loaded.IsExpired());
	}

	[Fact]
	public void DealElementTextNamesWeaponsAndCurrencyItems()
	{
		IAPDealItem deal = Deal("Deal", 24, "Weapon_Blaster", "Cash_Small", "Unknown");
		Assert.Equal("BLASTER", deal.GetElementText(1));
		Assert.Equal("+500 Cash", deal.GetElementText(2));
		Assert.Equal(string.Empty, deal.GetElementText(3));
		Assert.Equal(string.Empty, deal.GetElementText(0));
		Assert.Equal(string.Empty, deal.GetElementText(6));
	}
}
