/*
 * Base class for a UI screen whose Internal* methods advance a state machine and call the virtual
 * hooks that subclasses override. Entering activates the root object and plays the collected
 * UITweeners forward, and beginning an exit plays them backward. IsFading reports when the
 * tweeners have settled, which lets InternalProcess promote FadingIn to Active. A child named
 * ButtonBar is lent to the global button bar while the screen is shown and is returned to its
 * original parent on exit. Protected helpers find named children under the screen root to set
 * sprites, label text, colours and active state.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScreen : MonoBehaviour
{
	public GameObject[] ScreenTweeners;

	public string ScreenName = "<Unnamed>";
	public EUIBackground BackgroundType;

	public bool UsesInfoBar;
	public bool InfoBackButton;
	public bool InfoBuyButton;

	/// <summary>
	/// CanProcessInput and IsFading read this state, and only Active lets input through.
	/// </summary>
	protected EUIScreenState m_eState;
	protected List<UITweener> m_Tweeners = new List<UITweener>();
	protected UIScreenManager m_ScreenManager;

	protected GameObject m_uiRoot;
	protected GameObject m_screenRoot;
	protected string m_strRootNodeName;

	protected GameObject m_ButtonBar;
	protected GameObject m_ButtonBarParent;

	/// <summary>
	/// Objects registered through AddDestroyOnExit, which InternalExit destroys and then clears.
	/// </summary>
	protected List<GameObject> m_OnExitDestroy = new List<GameObject>();

	/// <summary>
	/// Must run before InternalEnter, which asserts that m_screenRoot is set. Tweeners are gathered
	/// here even from disabled objects, and the root stays deactivated until entry.
	/// </summary>
	public virtual void InternalInit(GameObject uiRoot)
	{
		m_uiRoot = uiRoot;
		m_ScreenManager = UIScreenManager.GetInstance();

		m_screenRoot = gameObject;
		m_strRootNodeName = m_screenRoot.name;

		if (m_screenRoot)
		{
			// Clearing first keeps a repeated init from adding the same tweeners twice.
			m_Tweeners.Clear();

			for(int i = 0; i < ScreenTweeners.Length; i++)
			if(ScreenTweeners[i]!=null)
				AddTweenersFromObject(ScreenTweeners[i], true);

			m_screenRoot.SetActive(false);
		}

		m_ButtonBar = SceneUtil.FindChildGameObject(m_screenRoot, "ButtonBar", false);

		if (m_ButtonBar)
		{
			UISprite sprite = m_ButtonBar.GetComponent<UISprite>();
			if (sprite != null)
				sprite.enabled = false;

			// The original parent is recorded so InternalExit can put the bar back after it has
			// been reparented under the global button bar.
			m_ButtonBarParent = m_ButtonBar.transform.parent.gameObject;
		}

		// The subclass Init hook runs last, after the tweeners and the button bar are set up.
		Init();
	}

	/// <summary>
	/// Input is allowed only while Active and only when no other screen is the current modal
	/// dialog; a null screen manager also blocks input.
	/// </summary>
	public virtual bool CanProcessInput()
	{
		if(m_eState == EUIScreenState.Active && m_ScreenManager != null)
		{
			UIScreen dialog = m_ScreenManager.GetCurrentModalDialog();
			if(dialog != null && dialog != this)
				return false;
			else
				return true;
		}
		else
			return false;
	}

	public virtual void Init()
	{}

	void OnApplicationPause(bool bPaused)
	{
		EtceteraAndroid.enableImmersiveMode(true);
	}

	public virtual void Deinit()
	{}

	public virtual void Process(float fTimeStep)
	{}

	public virtual void Enter()
	{
		EtceteraAndroid.enableImmersiveMode(true);
	}

	public virtual void BeginExit(EUIScreenActivate eScreenActivate)
	{}

	public virtual void Exit()
	{}

	public virtual void ButtonPressed(string strButtonName)
	{}

	public virtual UIScreen RedirectOnEnter()
	{
		return null;
	}

	public virtual bool DelayFadeIn()
	{
		return false;
	}

	/// <summary>
	/// Promotes FadingIn to Active once no active tweener is still short of its end. PreFadingIn is
	/// not changed here and waits for FadeIn.
	/// </summary>
	public void InternalProcess(float fTimeStep)
	{
		if (m_eState == EUIScreenState.FadingIn && !IsFading())
			m_eState = EUIScreenState.Active;

		Process(fTimeStep);
	}

	public void InternalEnter(EUIScreenActivate eScreenActivate)
	{
		DebugUtil.Assert(m_screenRoot != null, "m_screenRoot==null!");

		m_screenRoot.SetActive(true);

		// SkipFadeIn makes the screen Active at once, then plays each tweener forward and calls
		// Skip on it.
		if (eScreenActivate == EUIScreenActivate.SkipFadeIn)
		{
			m_eState = EUIScreenState.Active;

			Enter();

			foreach (UITweener tweener in m_Tweeners)
			{
				tweener.Play(true);
				tweener.Skip();
				tweener.enabled = true;
			}
		}
		else if(DelayFadeIn())
		{
			// A delayed fade puts the tweeners at their start and leaves the screen in
			// PreFadingIn; FadeIn later plays them forward.
			foreach (UITweener tweener in m_Tweeners)
			{
				tweener.Play(false); //reset to start state only
			}
			m_eState = EUIScreenState.PreFadingIn;

			Enter();
		}
		else
		{
			m_eState = EUIScreenState.FadingIn;

			Enter();

			foreach (UITweener tweener in m_Tweeners)
			{
				tweener.Play(true);
			}
		}
		// Achievement pop-ups leave the global bars untouched.
		if (eScreenActivate != EUIScreenActivate.ActivateAchievementPopUp)
		{
			UpdateGlobalBarsOnFocus(eScreenActivate);
		}
	}

	/// <summary>
	/// Starts the fade held back by DelayFadeIn, after which InternalProcess turns FadingIn into
	/// Active.
	/// </summary>
	protected void FadeIn()
	{
		m_eState = EUIScreenState.FadingIn;

		foreach (UITweener tweener in m_Tweeners)
		{
			tweener.Play(true);
		}
	}

	public void InternalBeginExit(EUIScreenActivate eScreenActivate, UIScreen nextScreen)
	{
		// The state becomes FadingOut before the BeginExit hook runs, so CanProcessInput already
		// refuses input during that hook.
		m_eState = EUIScreenState.FadingOut;

		BeginExit(eScreenActivate);

		foreach (UITweener tweener in m_Tweeners)
		{
			tweener.Play(false);
		}
		if (eScreenActivate != EUIScreenActivate.ActivateAchievementPopUp)
		{
			UpdateGlobalBarsOnUnfocus(nextScreen);
		}
	}

	public void UpdateGlobalBarsOnFocus(EUIScreenActivate eScreenActivate)
	{
		// A screen that is itself the current modal dialog only disables the bars' controls. Any
		// other screen makes its ButtonBar, or null, the global bar content.
		bool bHasFocus = (this == m_ScreenManager.GetCurrentModalDialog());
		if (!bHasFocus)
		{
			if (m_ButtonBar)
			{
				SceneUtil.ParentPreservingLocalTransform(m_ButtonBar, PTGlobalButtonBar.GetInstance().GetRootTransform());

				PTGlobalButtonBar.GetInstance().SetContent(m_ButtonBar);
				PTGlobalButtonBar.GetInstance().Show(eScreenActivate == EUIScreenActivate.SkipFadeIn);
			}
			else
				PTGlobalButtonBar.GetInstance().SetContent(null);

			if(UsesInfoBar)
				PTGlobalInfoBar.GetInstance().Show(InfoBackButton, InfoBuyButton, eScreenActivate == EUIScreenActivate.SkipFadeIn);
		}
		else
		{
			PTGlobalButtonBar.GetInstance().DisableControls();
			PTGlobalInfoBar.GetInstance().DisableControls();
		}
	}

	public void UpdateGlobalBarsOnUnfocus(UIScreen nextScreen)
	{
		bool bHasFocus = (this == m_ScreenManager.GetCurrentModalDialog());
		bool bWillHaveFocus =(nextScreen != null && nextScreen == m_ScreenManager.GetCurrentModalDialog());

		if (!bWillHaveFocus && !bHasFocus)
		{
			if (m_ButtonBar)
			{
				// Bars are hidden only when the next screen will not use them itself.
				if (nextScreen == null || !nextScreen.HasButtonBar())
					PTGlobalButtonBar.GetInstance().Hide(false); // fading-in screen will call SetContent() to reset it
			}

			if (UsesInfoBar)
			{
				if (nextScreen == null || !nextScreen.UsesInfoBar)
					PTGlobalInfoBar.GetInstance().Hide(false); // fading-in screen will call SetContent() to reset it
			}
		}
		else if (bHasFocus)
		{
			// A modal dialog that is leaving re-enables the controls it disabled on focus.
			PTGlobalButtonBar.GetInstance().EnableControls();
			PTGlobalInfoBar.GetInstance().EnableControls();
		}
	}

	/// <summary>
	/// Destroys registered objects, hides the root and calls Exit while the state is still
	/// FadingOut. The state is then set to Inactive and the ButtonBar goes back to the parent
	/// recorded in InternalInit.
	/// </summary>
	public void InternalExit(EUIScreenActivate eScreenActivate)
	{
		foreach (GameObject child in m_OnExitDestroy)
		{
			Destroy(child);
		}
		m_OnExitDestroy.Clear();

		m_screenRoot.SetActive(false);

		Exit();

		m_eState = EUIScreenState.Inactive;

		if (m_ButtonBar)
			SceneUtil.ParentPreservingLocalTransform(m_ButtonBar, m_ButtonBarParent.transform);
	}

	/// <summary>
	/// Adds the UITweeners on obj itself, not on its children. Inactive objects are skipped unless
	/// bIncludeDisabledObjects is set.
	/// </summary>
	public void AddTweenersFromObject(GameObject obj, bool bIncludeDisabledObjects = false)
	{
		if (obj.activeInHierarchy || bIncludeDisabledObjects)
		{
			UITweener[] tweener = obj.GetComponents<UITweener>();

			foreach (UITweener t in tweener)
			{
				m_Tweeners.Add(t);
			}
		}
	}

	/// <summary>
	/// Searches below the root for the named child and resets each of its tweeners. With bReverse
	/// false they play forward, and with true they play backward.
	/// </summary>
	public void PlayUITweeners(string strObject, bool bReverse)
	{
		GameObject obj = SceneUtil.FindChildGameObject(m_screenRoot, strObject, true);

		if (obj != null)
		{
			UITweener[] tweener = obj.GetComponents<UITweener>();

			foreach (UITweener t in tweener)
			{
				t.Reset();
				t.Play(!bReverse);
			}
		}
	}

	/// <summary>
	/// Only tweeners on active objects count. During a fade-in, any tweenFactor below 1 means
	/// fading; during FadingOut or ExitPending, any value above 0 does. In other states, or with no
	/// tweeners, the result is false.
	/// </summary>
	public bool IsFading()
	{
		bool fading = false;
		bool fadingIn = (m_eState == EUIScreenState.FadingIn || m_eState == EUIScreenState.PreFadingIn);
		bool fadingOut = (m_eState == EUIScreenState.FadingOut || m_eState == EUIScreenState.ExitPending);

		foreach(UITweener tweener in m_Tweeners)
		if (tweener.gameObject.activeInHierarchy)
		{
			if (fadingOut && tweener.tweenFactor > 0f)
			{
				fading = true;
			}
			if (fadingIn && tweener.tweenFactor < 1f)
			{
				fading = true;
			}
		}

		return fading;
	}

	public string GetName()
	{
		return ScreenName;
	}

	public EUIScreenState GetState()
	{
		return m_eState;
	}
	public void SetState(EUIScreenState eState)
	{
		m_eState = eState;
	}

	public bool HasButtonBar()
	{
		return m_ButtonBar != null;
	}
	/// <summary>
	/// These helpers search below parent, or below the screen root when parent is null, and do
	/// nothing when the child or the component is missing.
	/// </summary>
	protected void SetUISprite(string strSpriteName, string strSprite, GameObject parent = null)
	{
		GameObject spriteGameObject = SceneUtil.FindChildGameObject(parent == null ? m_screenRoot : parent, strSpriteName, true);
		if(spriteGameObject != null)
		{
			UISprite sprite = spriteGameObject.GetComponent<UISprite>();
			if(sprite != null)
			{
				sprite.spriteName = strSprite;
			}
		}
	}

	protected void SetUILabelText(string strLabelName, string strText, GameObject parent = null)
	{
		GameObject gameObject = SceneUtil.FindChildGameObject(parent == null? m_screenRoot : parent, strLabelName, true);

		if (gameObject != null)
		{
			UILabel label = gameObject.GetComponent<UILabel>();
			if(label != null)
				label.text = strText;
		}
	}
	
	protected void SetUILabelColor(string strLabelName, Color col, GameObject parent = null)
	{
		GameObject gameObject = SceneUtil.FindChildGameObject(parent == null? m_screenRoot : parent, strLabelName, true);
		
		if (gameObject != null)
		{
			UILabel label = gameObject.GetComponent<UILabel>();
			if(label != null)
				label.color = col;
		}
	}

	protected void SetUIObjectActive(string strObject, bool bActive, GameObject parent = null)
	{
		GameObject gameObject = SceneUtil.FindChildGameObject(parent == null? m_screenRoot : parent, strObject, true);
		
		if (gameObject != null)
			gameObject.SetActive(bActive);
	}
	
	protected void AddDestroyOnExit(GameObject g)
	{
		m_OnExitDestroy.Add(g);
	}

	/// <summary>
	/// Looks for a child named Label_Value under the named parent.
	/// </summary>
	protected void SetUILabelValueText(string strParentName, string strText)
	{
		GameObject parent = SceneUtil.FindChildGameObject(m_screenRoot, strParentName, true);
		GameObject gameObject = SceneUtil.FindChildGameObject(parent, "Label_Value", true);
		
		if (gameObject != null)
		{
			UILabel label = gameObject.GetComponent<UILabel>();
			if(label != null)
				label.text = strText;
		}
	}

	/// <summary>
	/// The named parent must exist, because it is activated without a null check. Its Label and
	/// Label_Value children have their tweeners reset and enabled and are then shown or hidden by
	/// active, and particles on a Particles child are cleared first.
	/// </summary>
	protected void ResetUILabelValue(string strParentName, bool active)
	{
		GameObject parent = SceneUtil.FindChildGameObject(m_screenRoot, strParentName, true);
		parent.SetActive(true);

		GameObject labelGameObject = SceneUtil.FindChildGameObject(parent, "Label", true);
		if (labelGameObject != null)
		{
			UITweener[] tweener = labelGameObject.GetComponents<UITweener>();
			
			foreach (UITweener t in tweener)
			{
				t.Reset();
				t.enabled = true;
			}
			
			labelGameObject.SetActive(active);
		}

		labelGameObject = SceneUtil.FindChildGameObject(parent, "Label_Value", true);
		if (labelGameObject != null)
		{
			UITweener[] tweener = labelGameObject.GetComponents<UITweener>();
			
			foreach (UITweener t in tweener)
			{
				t.Reset();
				t.enabled = true;
			}
			
			labelGameObject.SetActive(active);
		}

		labelGameObject = SceneUtil.FindChildGameObject(parent, "Particles", true);
		if (labelGameObject != null)
		{
			ParticleSystem particles = labelGameObject.GetComponent<ParticleSystem>();
			if(particles != null)
				particles.Clear();
			labelGameObject.SetActive(active);
		}
	}
	/// <summary>
	/// Cycles once per second of scaled time with t = (sin + 1) / 2. At 0 s the colour is midway,
	/// at 0.25 s it is gray, and at 0.75 s it is white.
	/// </summary>
	public static Color GetGreenUpgradeSegmentPulse()
	{
		float fTimeScale = 1.0f;
		float fTime = Time.time*fTimeScale % 1.0f;
		float t = (Mathf.Sin(fTime * Mathf.PI * 2) + 1.0f) * 0.5f;
		return Color.Lerp(Color.white, Color.gray, t);
	}
}
