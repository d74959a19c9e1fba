/*
 * Runs the screens under the UI root. Init collects every UIScreen below the manager, inactive
 * ones too, and until it runs Update processes none. Activating a screen or closing the dialog
 * starts the outgoing screen's exit and parks it in a pending set. Each Update first processes
 * every screen that is not inactive, then finishes the exit of pending screens that have stopped
 * fading, passing the mode each was given.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EUIScreenState
{
	Inactive,
	PreFadingIn,
	FadingIn,
	Active,
	FadingOut,
	ExitPending
}

public enum EUIScreenActivate
{
	Normal,
	SkipFadeIn,
	ActivateAchievementPopUp
}

public enum EUIBackground
{
	None
}

// On the UI root: runs the screens under it, one current screen and at most one modal dialog over it.
public class UIScreenManager : MonoBehaviour
{
	private static UIScreenManager s_Instance = null;

	private UIScreen[] m_Screens = new UIScreen[0];
	private UIScreen m_CurrentScreen;
	private UIScreen m_ModalDialog;
	private EUIScreenActivate m_eModalActivate;
	private Dictionary<UIScreen, EUIScreenActivate> m_ExitingScreens = new Dictionary<UIScreen, EUIScreenActivate>();

	public static UIScreenManager GetInstance()
	{
		return s_Instance;
	}

	private void Awake()
	{
		s_Instance = this;
	}

	public void Init()
	{
		m_Screens = GetComponentsInChildren<UIScreen>(true);
		foreach (UIScreen screen in m_Screens)
			screen.InternalInit(gameObject);
	}

	public void ActivateScreen(UIScreen screen, EUIScreenActivate eScreenActivate = EUIScreenActivate.Normal)
	{
		// A screen may redirect to another. The redirect target becomes current and is the one
		// entered.
		UIScreen redirect = screen.RedirectOnEnter();
		if (redirect != null)
			screen = redirect;

		// The exit begins before the current screen is replaced, so the outgoing screen learns
		// which screen comes next.
		if (m_CurrentScreen != null)
			BeginExit(m_CurrentScreen, eScreenActivate, screen);

		m_CurrentScreen = screen;
		screen.InternalEnter(eScreenActivate);
	}

	public void ShowModalDialog(UIScreen dialog, EUIScreenActivate eScreenActivate = EUIScreenActivate.Normal)
	{
		// A second call replaces the tracked dialog, and the earlier one gets no exit from here.
		m_ModalDialog = dialog;
		m_eModalActivate = eScreenActivate;
		dialog.InternalEnter(eScreenActivate);
	}

	/// <summary>
	/// Called with no dialog open, it passes null to BeginExit, which then throws.
	/// </summary>
	public void CloseModalDialog()
	{
		// The dialog is still the modal one while it begins its exit, so it gives the bars back their controls.
		BeginExit(m_ModalDialog, m_eModalActivate, m_CurrentScreen);
		m_ModalDialog = null;
	}

	private void BeginExit(UIScreen screen, EUIScreenActivate eScreenActivate, UIScreen nextScreen)
	{
		screen.InternalBeginExit(eScreenActivate, nextScreen);
		// The state is set after the screen's own begin-exit work. Exiting a screen that is
		// already pending overwrites its recorded mode.
		screen.SetState(EUIScreenState.ExitPending);
		m_ExitingScreens[screen] = eScreenActivate;
	}

	public UIScreen GetCurrentScreen()
	{
		return m_CurrentScreen;
	}

	public UIScreen GetCurrentModalDialog()
	{
		return m_ModalDialog;
	}

	private void Update()
	{
		// Screens are processed in hierarchy order, as GetComponentsInChildren returned them.
		foreach (UIScreen screen in m_Screens)
			if (screen.GetState() != EUIScreenState.Inactive)
				screen.InternalProcess(Time.deltaTime);

		// Iterates over a copy of the keys, because removing from the dictionary while enumerating
		// it would throw.
		foreach (UIScreen screen in new List<UIScreen>(m_ExitingScreens.Keys))
			if (!screen.IsFading())
			{
				screen.InternalExit(m_ExitingScreens[screen]);
				m_ExitingScreens.Remove(screen);
			}
	}
}
