using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
	[Fact]
	public void GlowPulsesAtItsRateScaledByItsParentAndNagPulseWaitsDark()
	{
		GameObject go = new GameObject("Glow");
		UISprite sprite = go.AddComponent<UISprite>();
		UIGlowPulse glow = go.AddComponent<UIGlowPulse>();
		Time.realtimeSinceStartup = 0f;

		Host.Step(0.5f);
		Assert.Equal(1f, sprite.alpha, 3);
		Host.Step(0.25f);
		Assert.Equal(0.5f, sprite.alpha, 3);

		glow.ParentWidget = new GameObject("Parent").AddComponent<UISprite>();
		glow.ParentWidget.alpha = 0.5f;
		Host.Step(0.25f);
		Assert.Equal(0f, sprite.alpha, 3);
		Host.Step(0.5f);
		Assert.Equal(0.5f, sprite.alpha, 3);

		glow.NagPulse = true;
		Host.Step(2f);
		Assert.Equal(0f, sprite.alpha, 3);
		Host.Step(2.5f);
		Assert.Equal(0.5f, sprite.alpha, 3);
	}

	[Fact]
	public void InheritColorTintsBaseColorOnlyWhenTheParentColourChanges()
	{
		UISprite parent = new GameObject("Parent").AddComponent<UISprite>();
		GameObject go = new GameObject("Tint");
		UISprite sprite = go.AddComponent<UISprite>();
		UIInheritColor inherit = go.AddComponent<UIInheritColor>();
		inherit.ParentWidget = parent;
		inherit.BaseColor = new Color(1f, 0.5f, 1f);
		inherit.m_fInheritPercent = 0.5f;
		parent.color = new Color(0f, 1f, 0.5f);

		Host.Step(0.1f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.75f), sprite.color);

		inherit.m_fInheritPercent = 0f;
		Host.Step(0.1f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.75f), sprite.color);

		parent.color = Color.black;
		Host.Step(0.1f);
		Assert.Equal(inherit.BaseColor, sprite.color);
	}
}
