// The example's scene, built as the Unity editor would hold it: the UI root with the start, the global
// bars, three screens and their content, made of the engine stand-in's objects and the project's components.
// It also gives the billing stand-in the store's product listing.
using System.Collections.Generic;
using UnityEngine;

// A screen as the game's screens are written: it fills its content with UIScreen's helpers and takes clicks.
public class DemoScreen : UIScreen
{
	public bool m_bDelayFadeIn;
	public int m_iClicks;
	public GameObject m_LastClicked;

	public override bool DelayFadeIn()
	{
		return m_bDelayFadeIn;
	}

	public void StartFadeIn()
	{
		FadeIn();
	}

	public override void Enter()
	{
		base.Enter();
		SetUILabelText("Label_Title", ScreenName.ToUpper());
		SetUILabelColor("Label_Title", Color.grey);
		SetUISprite("Sprite_Icon", "icon_" + ScreenName.ToLower());
		SetUIObjectActive("Badge", false);
		ResetUILabelValue("Score", true);
		SetUILabelValueText("Score", Text.Currency(GameData.GetInstance().GetPlayerData().GetCurrency(ECurrencyType.Gold), ECurrencyType.Gold, false));
		PlayUITweeners("Sprite_Icon", false);
		AddDestroyOnExit(Scene.Child(gameObject, "Effect"));
	}

	public override void Process(float fTimeStep)
	{
		SetUILabelColor("Label_Upgrade", GetGreenUpgradeSegmentPulse());
	}

	private void OnClicked(GameObject button)
	{
		m_iClicks++;
		m_LastClicked = button;
	}
}

public class Scene
{
	public GameObject Root;
	public PTGlobalButtonBar ButtonBar;
	public PTGlobalInfoBar InfoBar;
	public DemoScreen Main, Shop, Dialog;
	public UIScreenButton PlayButton, OkButton;
	public UISprite Panel, Glow, Tint;

	public Scene()
	{
		GoogleIAB.Listing = new List<GoogleSkuInfo>
		{
			new GoogleSkuInfo { productId = "gold_small", title = "Gold Pile", price = "$0.99" },
			new GoogleSkuInfo { productId = "cash_small", title = "Cash Stack", price = "$1.99" },
			new GoogleSkuInfo { productId = "pack_starter", title = "Starter Pack", price = "$4.99" },
			new GoogleSkuInfo { productId = "deal_blaster", title = "Blaster Deal", price = "$2.99" }
		};

		Root = new GameObject("UI Root");
		Root.AddComponent<UIScreenManager>();
		FrontEnd frontEnd = Root.AddComponent<FrontEnd>();

		ButtonBar = Add<PTGlobalButtonBar>(Root, "GlobalButtonBar");
		InfoBar = Add<PTGlobalInfoBar>(Root, "GlobalInfoBar");
		InfoBar.BackButton = Button(InfoBar.gameObject, "Button_Back", null).gameObject;
		InfoBar.BuyButton = Button(InfoBar.gameObject, "Button_Buy", null).gameObject;

		Main = Screen("Main");
		Main.UsesInfoBar = true;
		Main.InfoBuyButton = true;
		PlayButton = Button(Child(Main.gameObject, "ButtonBar"), "Button_Play", Main.gameObject);
		Panel = Main.ScreenTweeners[0].GetComponent<UISprite>();
		Glow = Add<UISprite>(Main.gameObject, "Glow");
		Glow.gameObject.AddComponent<UIGlowPulse>().ParentWidget = Panel;
		Tint = Add<UISprite>(Main.gameObject, "Tint");
		Tint.gameObject.AddComponent<UIInheritColor>().ParentWidget = Panel;

		Shop = Screen("Shop");
		Shop.m_bDelayFadeIn = true;

		Dialog = Screen("Dialog");
		OkButton = Button(Dialog.gameObject, "Button_OK", Dialog.gameObject);

		frontEnd.FirstScreen = Main;
	}

	private DemoScreen Screen(string strName)
	{
		DemoScreen screen = Add<DemoScreen>(Root, strName);
		screen.ScreenName = strName;
		screen.ScreenTweeners = new GameObject[] { Fader(Add<UISprite>(screen.gameObject, "Panel").gameObject) };
		Add<UILabel>(screen.gameObject, "Label_Title");
		Fader(Add<UISprite>(screen.gameObject, "Sprite_Icon").gameObject);
		Child(screen.gameObject, "Badge");
		GameObject score = Child(screen.gameObject, "Score");
		Fader(Add<UILabel>(score, "Label").gameObject);
		Add<UILabel>(score, "Label_Value");
		Add<ParticleSystem>(score, "Particles");
		Add<UILabel>(screen.gameObject, "Label_Upgrade");
		return screen;
	}

	// Fades the object's widget in from transparent over half a second.
	private static GameObject Fader(GameObject go)
	{
		TweenColor fade = go.AddComponent<TweenColor>();
		fade.from = new Color(1f, 1f, 1f, 0f);
		fade.duration = 0.5f;
		return go;
	}

	private static UIScreenButton Button(GameObject parent, string strName, GameObject target)
	{
		UIScreenButton button = Add<UIScreenButton>(parent, strName);
		button.gameObject.AddComponent<UISprite>();
		button.gameObject.AddComponent<Collider>();
		button.tweenTarget = button.gameObject;
		button.onClickTarget = target;
		button.onClickFunctionName = "OnClicked";
		return button;
	}

	public static GameObject Child(GameObject parent, string strName)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject parent, string strName) where T : Component, new()
	{
		return Child(parent, strName).AddComponent<T>();
	}

	// Steps the engine by whole frames of a thirtieth of a second.
	public static void Frames(int iFrames)
	{
		for (int i = 0; i < iFrames; i++)
			Host.Step(1f / 30f);
	}

	// What the input system does with a tap: the button gets OnClick only while its collider is on.
	public static bool Click(UIScreenButton button)
	{
		if (!button.collider.enabled)
			return false;
		button.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
