/*
 * Keeps the player's currencies and active weapon and the store's weapon ownership in one lazily
 * created instance, and writes them to PlayerPrefs. Load reads the store before the player,
 * because the player's active weapon is looked up by game ID among the store's weapons, and then
 * loads every deal in the catalogue. PurchaseMade turns a granted game ID into a pack, deal or
 * currency change.
 */
using UnityEngine;

public enum ECurrencyType
{
	Invalid,
	Gold,
	Cash
}

public class GameData
{
	/// <summary>
	/// Created on the first GetInstance call and shared from then on.
	/// </summary>
	private static GameData s_Instance = null;

	private PlayerData m_PlayerData = new PlayerData();
	private StoreData m_StoreData = new StoreData();

	public static GameData GetInstance()
	{
		if (s_Instance == null)
			s_Instance = new GameData();
		return s_Instance;
	}

	public PlayerData GetPlayerData()
	{
		return m_PlayerData;
	}

	public StoreData GetStoreData()
	{
		return m_StoreData;
	}

	public static void SaveBool(string strKey, bool bValue)
	{
		// Stored as 1 or 0. LoadBool counts only 1 as true and returns the default when the key is
		// missing.
		PlayerPrefs.SetInt(strKey, bValue ? 1 : 0);
	}

	public static bool LoadBool(string strKey, bool bDefault)
	{
		return PlayerPrefs.GetInt(strKey, bDefault ? 1 : 0) == 1;
	}

	public static void SaveString(string strKey, string strValue)
	{
		PlayerPrefs.SetString(strKey, strValue);
	}

	public static string LoadString(string strKey, string strDefault)
	{
		return PlayerPrefs.GetString(strKey, strDefault);
	}

	// Grants the catalogue item with this game ID: packs and deals are bought, a plain item adds its currency.
	public void PurchaseMade(string strGameID, bool bRestored)
	{
		// An unknown game ID gives a null item and grants nothing. A plain item adds its Type and
		// Value to the player's currency.
		IAPItem item = PTInAppPurchasing.GetIAPItem(strGameID);
		if (item is IAPCurrencyPackItem pack)
			pack.Buy();
		else if (item is IAPDealItem deal)
			deal.Buy();
		else if (item != null)
			m_PlayerData.AddCurrency(item.Type, item.Value, false);
	}

	public void Save()
	{
		// PlayerPrefs.Save comes last, after every part has set its keys.
		m_PlayerData.Save();
		m_StoreData.Save();
		foreach (IAPItem item in PTInAppPurchasing.GetIAPItems())
			(item as IAPDealItem)?.Save();
		PlayerPrefs.Save();
	}

	public void Load()
	{
		// Must come before the player load, which resolves the saved active weapon through the
		// store data.
		m_StoreData.Load();
		m_PlayerData.Load(m_StoreData);
		foreach (IAPItem item in PTInAppPurchasing.GetIAPItems())
			(item as IAPDealItem)?.Load();
	}
}

public class PlayerData
{
	/// <summary>
	/// Indexed by the enum's value (Invalid 0, Gold 1, Cash 2), hence three slots. A value outside
	/// 0 to 2 throws IndexOutOfRangeException.
	/// </summary>
	private int[] m_Currency = new int[3];
	private GameDataStoreWeaponItem m_ActiveWeapon;

	public void AddCurrency(ECurrencyType eType, int iAmount, bool bShowEffect)
	{
		m_Currency[(int)eType] += iAmount;
	}

	public int GetCurrency(ECurrencyType eType)
	{
		return m_Currency[(int)eType];
	}

	public void SetActiveWeapon(GameDataStoreWeaponItem weapon)
	{
		m_ActiveWeapon = weapon;
	}

	public GameDataStoreWeaponItem GetActiveWeapon()
	{
		return m_ActiveWeapon;
	}

	public void Save()
	{
		PlayerPrefs.SetInt("Player.Gold", m_Currency[(int)ECurrencyType.Gold]);
		PlayerPrefs.SetInt("Player.Cash", m_Currency[(int)ECurrencyType.Cash]);
		GameData.SaveString("Player.ActiveWeapon", m_ActiveWeapon == null ? null : m_ActiveWeapon.GetGameID());
	}

	public void Load(StoreData storeData)
	{
		m_Currency[(int)ECurrencyType.Gold] = PlayerPrefs.GetInt("Player.Gold", 0);
		m_Currency[(int)ECurrencyType.Cash] = PlayerPrefs.GetInt("Player.Cash", 0);
		// A missing key gives null, and GetWeapon(null) matches no weapon, so the active weapon
		// ends up null.
		m_ActiveWeapon = storeData.GetWeapon(GameData.LoadString("Player.ActiveWeapon", null));
	}
}

public class StoreData
{
	/// <summary>
	/// Only one weapon, "Weapon_Blaster", exists.
	/// </summary>
	private GameDataStoreWeaponItem[] m_Weapons = { new GameDataStoreWeaponItem("Weapon_Blaster", "Blaster") };

	// Null when the game ID names no weapon.
	public GameDataStoreWeaponItem GetWeapon(string strGameID)
	{
		return System.Array.Find(m_Weapons, weapon => weapon.GetGameID() == strGameID);
	}

	public void Save()
	{
		foreach (GameDataStoreWeaponItem weapon in m_Weapons)
			GameData.SaveBool("Store." + weapon.GetGameID() + ".Owned", weapon.IsOwned());
	}

	public void Load()
	{
		foreach (GameDataStoreWeaponItem weapon in m_Weapons)
			if (GameData.LoadBool("Store." + weapon.GetGameID() + ".Owned", false))
				weapon.Buy();
	}
}

public class GameDataStoreWeaponItem
{
	private string m_strGameID;
	private string m_strName;
	private bool m_bOwned;

	public GameDataStoreWeaponItem(string strGameID, string strName)
	{
		m_strGameID = strGameID;
		m_strName = strName;
	}

	public string GetGameID()
	{
		return m_strGameID;
	}

	public string GetName()
	{
		return m_strName;
	}

	public bool IsOwned()
	{
		return m_bOwned;
	}

	public void Buy()
	{
		m_bOwned = true;
	}
}
