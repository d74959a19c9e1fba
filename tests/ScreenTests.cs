using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	private static UIScreenManager Manager()
	{
		return UIScreenManager.GetInstance();
	}

	private static GameObject Find(UIScreen screen, string strName)
	{
		return SceneUtil.FindChildGameObject(screen.gameObject, strName, true);
	}

	[Fact]
	public void ScreensFadeInAndOutAndAreHiddenAfterExit()
	{
		Scene scene = Start();
		Assert.False(scene.Shop.gameObject.activeInHierarchy);
		Scene.Frames(5);
		Assert.Equal(EUIScreenState.FadingIn, scene.Main.GetState());
		Scene.Frames(15);
		Assert.Equal(EUIScreenState.Active, scene.Main.GetState());

		GameObject effect = Find(scene.Main, "Effect");
		Manager().ActivateScreen(scene.Shop);
		Assert.Equal(EUIScreenState.ExitPending, scene.Main.GetState());
		Scene.Frames(20);
		Assert.Equal(EUIScreenState.Inactive, scene.Main.GetState());
		Assert.False(scene.Main.gameObject.activeInHierarchy);
		Assert.False(effect);
		Assert.NotNull(SceneUtil.FindChildGameObject(scene.Main.gameObject, "ButtonBar", false));

		Assert.Equal(EUIScreenState.PreFadingIn, scene.Shop.GetState());
		scene.Shop.StartFadeIn();
		Scene.Frames(20);
		Assert.Equal(EUIScreenState.Active, scene.Shop.GetState());

		Manager().ActivateScreen(scene.Main, EUIScreenActivate.SkipFadeIn);
		Assert.Equal(EUIScreenState.Active, scene.Main.GetState());
	}

	[Fact]
	public void GlobalBarsFollowTheScreenWithFocus()
	{
		Scene scene = Start();
		Scene.Frames(20);
		Assert.Same(scene.ButtonBar.transform, scene.PlayButton.transform.parent.parent);
		Assert.True(scene.PlayButton.gameObject.activeInHierarchy);
		Assert.True(scene.InfoBar.BuyButton.activeInHierarchy);
		Assert.False(scene.InfoBar.BackButton.activeInHierarchy);

		Manager().ShowModalDialog(scene.Dialog);
		Assert.False(scene.PlayButton.isEnabled);
		Assert.False(scene.InfoBar.BuyButton.GetComponent<UIScreenButton>().isEnabled);
		Manager().CloseModalDialog();
		Assert.True(scene.PlayButton.isEnabled);
		Scene.Frames(20);

		Manager().ShowModalDialog(scene.Dialog, EUIScreenActivate.ActivateAchievementPopUp);
		Assert.True(scene.PlayButton.isEnabled);
		Manager().CloseModalDialog();

		Manager().ActivateScreen(scene.Shop);
		Assert.False(scene.ButtonBar.gameObject.activeInHierarchy);
		Assert.False(scene.InfoBar.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ModalDialogAloneTakesInput()
	{
		Scene scene = Start();
		Scene.Frames(20);
		Assert.True(scene.Main.CanProcessInput());
		Manager().ShowModalDialog(scene.Dialog);
		Scene.Frames(20);
		Assert.False(scene.Main.CanProcessInput());
		Assert.True(scene.Dialog.CanProcessInput());
		Assert.False(scene.PlayButton.collider.enabled);
		Assert.True(Scene.Click(scene.OkButton));
		Assert.Equal(1, scene.Dialog.m_iClicks);
	}

	[Fact]
	public void ButtonClicksReachTheTargetOnlyWhenItsScreenTakesInput()
	{
		Scene scene = Start();
		scene.PlayButton.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(0, scene.Main.m_iClicks);
		Scene.Frames(20);
		Assert.True(Scene.Click(scene.PlayButton));
		Assert.Equal(1, scene.Main.m_iClicks);
		Assert.Same(scene.PlayButton.gameObject, scene.Main.m_LastClicked);
	}

	[Fact]
	public void DisabledButtonTurnsDisabledColourAndIgnoresHover()
	{
		Scene scene = Start();
		Scene.Frames(20);
		UISprite sprite = scene.PlayButton.GetComponent<UISprite>();
		scene.PlayButton.isEnabled = false;
		Scene.Frames(10);
		Assert.Equal(scene.PlayButton.disabledColor, sprite.color);
		Assert.False(scene.PlayButton.collider.enabled);
		scene.PlayButton.OnHover(true);
		Scene.Frames(10);
		Assert.Equal(scene.PlayButton.disabledColor, sprite.color);

		scene.PlayButton.m_bForceEnable = true;
		Scene.Frames(1);
		Assert.True(scene.PlayButton.collider.enabled);
		Scene.Frames(1);
		Assert.False(scene.PlayButton.collider.enabled);
	}

	[Fact]
	public void ButtonWithItsColliderOffAtAwakeStartsDisabled()
	{
		Scene scene = Start(s => s.OkButton.collider.enabled = false);
		Manager().ShowModalDialog(scene.Dialog);
		Scene.Frames(20);
		Assert.False(scene.OkButton.isEnabled);
		Assert.False(scene.OkButton.collider.enabled);
		Assert.Equal(scene.OkButton.disabledColor, scene.OkButton.GetComponent<UISprite>().color);
	}

	[Fact]
	public void ScreenContentHelpersSetItsWidgets()
	{
		Scene scene = Start();
		UILabel title = Find(scene.Main, "Label_Title").GetComponent<UILabel>();
		Assert.Equal("MAIN", title.text);
		Assert.Equal(Color.grey, title.color);
		Assert.Equal("icon_main", Find(scene.Main, "Sprite_Icon").GetComponent<UISprite>().spriteName);
		Assert.False(Find(scene.Main, "Badge").activeInHierarchy);
		Assert.Equal("0 Gold", Find(scene.Main, "Label_Value").GetComponent<UILabel>().text);

		Manager().ShowModalDialog(scene.Dialog);
		Scene.Frames(20);
		Manager().CloseModalDialog();
		Scene.Frames(20);
		Manager().ShowModalDialog(scene.Dialog);
		Assert.Equal(0f, Find(scene.Dialog, "Label").GetComponent<UITweener>().tweenFactor);
		Assert.Equal(0f, Find(scene.Dialog, "Sprite_Icon").GetComponent<UITweener>().tweenFactor);

		Time.time = 0f;
		Host.Step(0.25f);
		Assert.Equal(Color.grey, Find(scene.Main, "Label_Upgrade").GetComponent<UILabel>().color);
	}
}
