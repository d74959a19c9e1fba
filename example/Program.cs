// Does Unity's part and no more: builds the scene, starts it, steps frames, taps buttons whose collider is
// on, and prints what the game's code computed. It never sets billing to pay.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Kept static so that Find, Label and Print can reach the scene's objects without taking it as
	/// an argument.
	/// </summary>
	private static Scene s_Scene;

	public static void Main()
	{
		// Building the scene runs no game code. FrontEnd only starts when the first Frames call
		// steps the engine.
		Scene scene = s_Scene = new Scene();
		Console.WriteLine("== The start: FrontEnd loads the game data, starts the store and Play Games, enters the first screen");
		Scene.Frames(1);
		Print("entered");
		// Twenty frames of 1/30 s come to about 0.67 s. That is longer than the 0.5 s fade Scene
		// gives each screen's faders, so the fade has finished by the next print.
		Scene.Frames(20);
		Print("after its fade");

		Console.WriteLine("== Glow pulse and inherited colour");
		// Four samples taken 4 frames apart, so each reading comes about 0.13 s after the one
		// before.
		for (int i = 0; i < 4; i++)
		{
			Scene.Frames(4);
			Console.WriteLine("glow alpha at " + Time.realtimeSinceStartup.ToString("0.00") + "s: " + scene.Glow.alpha.ToString("0.00"));
		}
		scene.Panel.color = new Color(1f, 0.5f, 0.25f);
		// One step lets the components on Glow and Tint, which point at Panel, see the new colour
		// before Tint is read.
		Scene.Frames(1);
		Console.WriteLine("panel " + scene.Panel.color + " -> tint " + scene.Tint.color);

		Console.WriteLine("== Content set by the screen");
		Console.WriteLine("title '" + Label("Label_Title").text + "' " + Label("Label_Title").color + ", icon '" + Find("Sprite_Icon").GetComponent<UISprite>().spriteName
			+ "', badge active " + Find("Badge").activeInHierarchy + ", score '" + Label("Label_Value").text + "', upgrade pulse " + Label("Label_Upgrade").color);

		Console.WriteLine("== Screen button");
		// Click returns false, and sends no OnClick, while the button's collider is off. The click
		// count is read after the tap.
		Console.WriteLine("tap Play: delivered " + Scene.Click(scene.PlayButton) + ", clicks " + scene.Main.m_iClicks);
		scene.PlayButton.isEnabled = false;
		// Ten frames, a third of a second, run before the colour is read, so a colour change
		// started by disabling has time to play out.
		Scene.Frames(10);
		Console.WriteLine("Play disabled: colour " + scene.PlayButton.GetComponent<UISprite>().color + ", tap delivered " + Scene.Click(scene.PlayButton));
		scene.PlayButton.isEnabled = true;
		Scene.Frames(10);

		Console.WriteLine("== Modal dialog");
		// Main stays the current screen. The dialog is only tracked as the modal one and entered
		// over it.
		UIScreenManager.GetInstance().ShowModalDialog(scene.Dialog);
		Scene.Frames(20);
		Print("dialog shown");
		// Both taps are evaluated left to right, so Play is tapped before OK.
		Console.WriteLine("tap Play: delivered " + Scene.Click(scene.PlayButton) + "; tap OK: delivered " + Scene.Click(scene.OkButton) + ", dialog clicks " + scene.Dialog.m_iClicks);
		// Closing only begins the dialog's exit. The manager's Update finishes it once the dialog
		// stops fading, which is why frames are stepped before the next print.
		UIScreenManager.GetInstance().CloseModalDialog();
		Scene.Frames(20);
		Print("dialog closed");

		Console.WriteLine("== Switch to Shop (waits for its own fade-in cue)");
		// Shop's DelayFadeIn returns true, so its fade waits for the StartFadeIn call further down
		// while Main fades out.
		UIScreenManager.GetInstance().ActivateScreen(scene.Shop);
		Scene.Frames(1);
		Print("switching");
		Scene.Frames(20);
		Print("Main faded out");
		// Find searches Main recursively, inactive children included. Effect was registered by
		// Main's Enter to be destroyed on exit.
		Console.WriteLine("  Main's Effect objects left: " + (Find("Effect") != null) + ", its ButtonBar back under it: " + (Find("ButtonBar") != null));
		scene.Shop.StartFadeIn();
		Scene.Frames(20);
		Print("Shop faded in");
		// No frames are stepped, so the print shows the state right after the call. SkipFadeIn is
		// passed both to Shop's exit and to Main's enter.
		UIScreenManager.GetInstance().ActivateScreen(scene.Main, EUIScreenActivate.SkipFadeIn);
		Print("back to Main, skipping the fade");

		Console.WriteLine("== Store product data");
		// The store manager only exists after FrontEnd's start has called
		// PTInAppPurchasing.Initialise. Before that it is null.
		PTStoreManager store = PTInAppPurchasing.GetStoreManager();
		Console.WriteLine("can purchase " + store.CanPurchase() + ", currency code " + store.GetProductCurrencyCode("gold_small"));
		// Walks the four catalogue items. Titles and prices come from the listing Scene gave to
		// GoogleIAB.
		foreach (IAPItem item in PTInAppPurchasing.GetIAPItems())
			Console.WriteLine(item.GameID + ": '" + store.GetProductTitle(item.StoreConnectID) + "' " + store.GetProductPrice(item.StoreConnectID)
				+ " (symbol " + store.GetProductCurrencySymbol(item.StoreConnectID) + "), owned " + store.IsOwned(item.StoreConnectID));

		Console.WriteLine("== Buying the starter pack without paying");
		// GoogleIAB.PaysPurchases is never set, so a purchase that reaches billing is declined.
		// The pack and gold printed next show whether anything was granted anyway.
		store.purchaseProduct("pack_starter", 1);
		// Looked up by game ID, not store ID. The as cast gives null if the item has another type,
		// and the next line would then throw.
		IAPCurrencyPackItem pack = PTInAppPurchasing.GetIAPItem("Pack_Starter") as IAPCurrencyPackItem;
		Console.WriteLine("pack owned " + pack.IsOwned() + ", gold " + Gold());

		Console.WriteLine("== Restore");
		store.RestoreCompletedTransactions(() => Console.WriteLine("restore succeeded"), () => Console.WriteLine("restore failed"));

		Console.WriteLine("== The deal");
		IAPDealItem deal = PTInAppPurchasing.GetIAPItem("Deal_Blaster") as IAPDealItem;
		Console.WriteLine("before unlock: available " + deal.IsAvailableToPurchase());
		deal.Unlock();
		DateTime expiry;
		// GetExpiryTime returning false prints a dash instead of a time.
		Console.WriteLine("unlocked: available " + deal.IsAvailableToPurchase() + ", expires " + (deal.GetExpiryTime(out expiry) ? expiry.ToString("u") : "-"));
		for (int i = 1; i <= 5; i++)
			Console.WriteLine("element " + i + ": '" + deal.GetElementText(i) + "'");
		// Writes player, store and deal state to PlayerPrefs and flushes it, so the item loaded
		// next reads what the unlocked deal left.
		GameData.GetInstance().Save();
		// A fresh item with the same IDs but a duration of 1 instead of the catalogue's 24, so the
		// load shows how the saved unlock reads under a shorter duration.
		IAPDealItem loaded = new IAPDealItem(deal.GameID, deal.StoreConnectID, null, null, null, null, null, 1, false);
		loaded.Load();
		Console.WriteLine("loaded with 1 hour: unlocked " + loaded.HasBeenUnlocked() + ", available " + loaded.IsAvailableToPurchase()
			+ ", expires " + (loaded.GetExpiryTime(out expiry) ? expiry.ToString("u") : "-"));

		Console.WriteLine("== Play Games");
		Console.WriteLine("signed in " + PTGPGServicesManager.GetInstance().IsAuthenticated() + ", immersive mode " + EtceteraAndroid.ImmersiveMode);
		PTGPGServicesManager.GetInstance().Authenticate(true);
	}

	/// <summary>
	/// Reads gold from the singleton player data, which purchases and Load change.
	/// </summary>
	private static int Gold()
	{
		return GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Gold);
	}

	/// <summary>
	/// Always searches under Main, recursively and including inactive objects. It gives null when
	/// nothing has that name.
	/// </summary>
	private static GameObject Find(string strName)
	{
		return SceneUtil.FindChildGameObject(s_Scene.Main.gameObject, strName, true);
	}

	/// <summary>
	/// A missing object makes Find return null, so the GetComponent call throws.
	/// </summary>
	private static UILabel Label(string strName)
	{
		return Find(strName).GetComponent<UILabel>();
	}

	/// <summary>
	/// Prints two lines: each screen's state with the current screen and modal dialog, then the
	/// global bars and the Play button.
	/// </summary>
	private static void Print(string strWhen)
	{
		Scene scene = s_Scene;
		UIScreenManager manager = UIScreenManager.GetInstance();
		// GetCurrentScreen is null until the first activation, so this is only called after the
		// start has run.
		Console.WriteLine(strWhen + ": " + Screen(scene.Main) + ", " + Screen(scene.Shop) + ", " + Screen(scene.Dialog)
			+ "; current " + manager.GetCurrentScreen().GetName() + ", modal " + (manager.GetCurrentModalDialog() == null ? "none" : manager.GetCurrentModalDialog().GetName()));
		// The Play button sits under Main's ButtonBar child, so its grandparent equals the global
		// bar's transform only while that child has been moved under the global bar.
		Console.WriteLine("  button bar shown " + scene.ButtonBar.gameObject.activeInHierarchy + " holding Main's bar " + (scene.PlayButton.transform.parent.parent == scene.ButtonBar.transform)
			+ ", info bar shown " + scene.InfoBar.gameObject.activeInHierarchy + " (back " + scene.InfoBar.BackButton.activeInHierarchy + ", buy " + scene.InfoBar.BuyButton.activeInHierarchy + ")"
			+ ", Play enabled " + scene.PlayButton.isEnabled + " collider " + scene.PlayButton.collider.enabled);
	}

	private static string Screen(DemoScreen screen)
	{
		// For example "Main Active (input)", or a bare name and state followed by "(hidden)" when
		// the object is inactive.
		return screen.GetName() + " " + screen.GetState() + (screen.CanProcessInput() ? " (input)" : "") + (screen.gameObject.activeInHierarchy ? "" : " (hidden)");
	}
}
