// Small working replacement for the NGUI widget library: widgets keep their colour, text and sprite,
// tweeners move their factor each frame, button colours tween and sounds are logged (no audio device).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text;
}

// Moves tweenFactor from 0 (start) to 1 (end) over duration, or back, and stops at the end.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	private bool m_bForward = true;

	public void Play(bool forward)
	{
		m_bForward = forward;
		enabled = true;
	}

	public void Skip()
	{
		Sample(m_bForward ? 1f : 0f);
	}

	public void Reset()
	{
		Sample(m_bForward ? 0f : 1f);
	}

	private void Update()
	{
		// This stub advances by Time.deltaTime and plays only once, whereas NGUI's tweeners also
		// have loop and ping-pong styles, a start delay and unscaled time.
		Sample(Mathf.Clamp01(tweenFactor + (m_bForward ? 1f : -1f) * Time.deltaTime / duration));
		if (tweenFactor == (m_bForward ? 1f : 0f))
			enabled = false;
	}

	private void Sample(float fFactor)
	{
		tweenFactor = fFactor;
		OnUpdate(fFactor);
	}

	protected abstract void OnUpdate(float fFactor);
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get { return GetComponent<UIWidget>().color; }
		set { GetComponent<UIWidget>().color = value; }
	}

	protected override void OnUpdate(float fFactor)
	{
		color = Color.Lerp(from, to, fFactor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
		tween.from = tween.color;
		tween.to = color;
		tween.duration = duration;
		tween.tweenFactor = 0f;
		tween.Play(true);
		return tween;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = new Color(1f, 1f, 0.6f);
	public Color pressed = Color.grey;

	protected virtual void OnEnable()
	{
		if (tweenTarget)
			TweenColor.Begin(tweenTarget, 0.15f, defaultColor);
	}

	public virtual void OnHover(bool isOver)
	{
		if (tweenTarget)
			TweenColor.Begin(tweenTarget, 0.15f, isOver ? hover : defaultColor);
	}

	public virtual void OnPress(bool isPressed)
	{
		if (tweenTarget)
			TweenColor.Begin(tweenTarget, 0.15f, isPressed ? pressed : defaultColor);
	}
}

public static class NGUITools
{
	public static void PlaySound(AudioClip clip)
	{
		// A null clip throws here, whereas NGUI's PlaySound skips it.
		Debug.Log("NGUITools: sound " + clip.name);
	}
}
