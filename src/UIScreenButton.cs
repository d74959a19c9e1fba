/*
 * A button whose collider, and so whether it can be clicked, follows both its own enabled flag and
 * whether its screen can accept input. The screen is the nearest UIScreen found up the hierarchy.
 * Clicks are ignored while that screen fades; otherwise an optional sound plays and a named
 * message is sent to a target object. Changing the enabled flag tweens the colour between
 * defaultColor and disabledColor.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIScreenButton : UIButtonColor
{
	public AudioClip pressedSound;
	public GameObject onClickTarget;
	public string onClickFunctionName;
	public bool m_bForceEnable;

	protected UIScreen m_Screen;

	public Color disabledColor = Color.grey;

	protected bool m_bIsEnabled = true;

	public static void Log(string strString = "")
	{
	}

	/// <summary>
	/// Awake runs first and copies a disabled collider into m_bIsEnabled, so a button disabled in
	/// the editor shows disabledColor straight away.
	/// </summary>
	protected override void OnEnable()
	{
		Log(gameObject.name + " collider state " + (collider != null && collider.enabled));

		if(isEnabled == true)
			base.OnEnable();
		else
			UpdateColor(false, true);
	}
	
	public void Awake()
	{
		m_Screen = FindScreen(gameObject);

		Log(gameObject.name + " collider state " + (collider != null && collider.enabled));

		// in case button is disabled through editor, store enabled state
		if(collider != null && !collider.enabled)
			m_bIsEnabled = false;
	}

	public override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }

	public override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	/// <summary>
	/// Walks up the parents recursively and returns null at the top of the hierarchy.
	/// </summary>
	private UIScreen FindScreen(GameObject go)
	{
		UIScreen screen = go.GetComponent<UIScreen>();
		if(screen != null)
			return screen;
		else if(go.transform.parent != null)
			return FindScreen(go.transform.parent.gameObject);
		else
			return null;
	}

	/// <summary>
	/// With no owning screen, the check falls back to the manager's current screen. With neither,
	/// input is allowed.
	/// </summary>
	protected bool CanScreenProcessInput()
	{
		if(m_Screen == null)
			m_Screen = FindScreen(gameObject);

		UIScreen screen = (m_Screen == null)? UIScreenManager.GetInstance().GetCurrentScreen() : m_Screen;
		
		if(screen == null)
			return true;
		else
			return screen.CanProcessInput();
	}

	/// <summary>
	/// Outside play mode the screen state is ignored. m_bForceEnable turns the collider on for one
	/// check and then clears itself.
	/// </summary>
	public virtual void Update()
	{
		Collider col = collider;
		if (col)
		{
			bool bCanEnableCollider = m_bIsEnabled && (CanScreenProcessInput() || !Application.isPlaying);
			if(m_bForceEnable)
			{
				bCanEnableCollider = true;
				m_bForceEnable = false;
			}

			if(bCanEnableCollider != col.enabled)
			{
				Log("UIScreenButton " + gameObject.name + " setting collider to " + bCanEnableCollider + " m_bIsEnabled " + m_bIsEnabled + " canprocess " + CanScreenProcessInput());
				col.enabled = bCanEnableCollider;
			}
			
		}
	}

	public bool isEnabled
	{
		get { return m_bIsEnabled; }
		// The colour tween starts only when the value actually changes.
		set
		{
			if (m_bIsEnabled != value)
			{
				m_bIsEnabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public virtual void OnClick ()
	{
		if(m_Screen != null && m_Screen.IsFading())
			return;

		if(!CanScreenProcessInput())
		{
			Log("Button '" + base.name + "' disabled due to screen state");
			return;	// Screen is not in a valid state to process input
		}

		Log("Button '" + base.name + "' active, calling '" + onClickFunctionName + "'");
		if (pressedSound != null) NGUITools.PlaySound(pressedSound);

		if(string.IsNullOrEmpty(onClickFunctionName))
			return;

		// With no target set, the message goes to the button itself, and this object is kept as
		// the target from then on.
		if (onClickTarget == null)
			onClickTarget = gameObject;

		// The clicked button's object is passed as the message argument, and a missing receiver
		// raises no error.
		onClickTarget.SendMessage(onClickFunctionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Log("gameObject " + gameObject.name + " shouldBeEnabled " + shouldBeEnabled + " immediate " + immediate + " tweentarget " + tweenTarget.name);

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			// Immediate mode snaps straight to the target colour and stops the 0.15 s tween.
			if (immediate && tc != null)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
