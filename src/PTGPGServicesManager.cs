/*
 * Lazily created singleton that connects the game to Google Play Game Services. Initialise runs
 * only on compatible devices. It sets the toast and debug options, subscribes handlers to
 * GPGManager events, and signs in unless the player has ever cancelled sign-in. The handlers log
 * the connection result to analytics, record that an attempt happened, load the avatar after
 * sign-in and turn immersive mode back on. s_LastAction carries the name of the action in flight
 * into those analytics events.
 */
using System;

public class PTGPGServicesManager
{
	private static PTGPGServicesManager s_Instance = null;
	private bool m_Initialised;
	/// <summary>
	/// Stops automatic sign-in after one attempt has started or finished; Authenticate(true)
	/// bypasses it.
	/// </summary>
	private bool m_bAuthenticationAttempted;
	
	/// <summary>
	/// Static, so the action label survives until the next event handler reads it; reset to
	/// LoadInfos after a successful sign-in.
	/// </summary>
	private static string s_LastAction;
	
	public static PTGPGServicesManager GetInstance()
	{
		if ( s_Instance == null )
		{
			s_Instance = new PTGPGServicesManager();
		}
		
		return s_Instance;
	}

	
	public void Initialise()
	{		
		// Runs at most once per instance. On an incompatible device nothing is set up, and each
		// later Authenticate call enters here again.
		if(!m_Initialised && PerformanceManager.DeviceIsCompatible())
		{
			PlayGameServices.setAchievementToastSettings(GPGToastPlacement.TOP, 10);
			PlayGameServices.enableDebugLog(true);
					
			EnableEventListeners();
			
			m_Initialised = true;	
			
			// This flag persists across sessions, so one cancelled sign-in turns off automatic
			// sign-in on later launches.
			if(!GameData.LoadBool("PlayGameServices.HasEverCancelledLogIn", false))
			{
				// m_Initialised is already true and the attempt flag is still false, so this call
				// passes Authenticate's checks and reaches the sign-in request.
				Authenticate();
				m_bAuthenticationAttempted = true;
			}
			else
			{
				UnityEngine.Debug.Log("PTGPGServicesManager.Initialise() NOT AUTHENTICATING (HasEverCancelledLogIn=true)");
				m_bAuthenticationAttempted = false;
			}
		}
	}
	
	private void EnableEventListeners() 
	{
		GPGManager.loadPlayerCompletedEvent += playerDataLoaded;
		GPGManager.authenticationSucceededEvent += playerAuthenticated;
		GPGManager.authenticationFailedEvent += playerFailedToAuthenticate; 
		GPGManager.userSignedOutEvent += playerLoggedOut;
		GPGManager.profileImageLoadedAtPathEvent += profilePhotoLoaded;
	}
	
	/// <summary>
	/// Must remove exactly the handlers added in EnableEventListeners.
	/// </summary>
	private void OnDestroy()
	{    
		GPGManager.loadPlayerCompletedEvent		-= playerDataLoaded;
		GPGManager.authenticationSucceededEvent -= playerAuthenticated;
		GPGManager.authenticationFailedEvent 	-= playerFailedToAuthenticate; 
		GPGManager.userSignedOutEvent 			-= playerLoggedOut;
		GPGManager.profileImageLoadedAtPathEvent -= profilePhotoLoaded;
	}
	
	/// <summary>
	/// Before initialisation, this call only runs Initialise, which decides on sign-in itself;
	/// force has no effect on that path.
	/// </summary>
	public void Authenticate(bool force = false)
	{
		if(!m_Initialised)
		{
			Initialise();
			return;
		}
		
		UnityEngine.Debug.Log("PTGPGServicesManager.Authenticate()");
		
		// Signs in when not signed in and no attempt has been made, or whenever force is true.
		if((!IsAuthenticated() && !m_bAuthenticationAttempted) || force == true)
		{
			UnityEngine.Debug.Log("PTGPGServicesManager.Authenticate() - not authenticated, trying to authenticate");
			s_LastAction = "Authenticate";
			FrontEnd.s_ReturningFromThirdParty = true;
			PlayGameServices.authenticate();
		}
	}
	
	public bool AuthenticationAttempted()
	{
		return m_bAuthenticationAttempted;
	}
	
	public bool IsAuthenticated()
	{
		return PlayGameServices.isSignedIn();
	}
	
	public bool IsInitialized()
	{
		return m_Initialised;
	}

	void playerAuthenticated(string userID)
	{
		System.Collections.Generic.Dictionary<string, string> evtParams = new System.Collections.Generic.Dictionary<string, string>();
		evtParams.Add("Service", "GPGServices");
		evtParams.Add("Action", s_LastAction);
		evtParams.Add("Result", "Success");
		UIScreen uiScreen = UIScreenManager.GetInstance().GetCurrentScreen();
		evtParams.Add("UIScreen", uiScreen != null ? uiScreen.GetName() : "Null");
		PTAnalytics.LogEventWithParameters("S_Connection", evtParams);
		
		s_LastAction = "LoadInfos";
		GPGPlayerInfo playerInfo = PlayGameServices.getLocalPlayerInfo();
		// The avatar is requested only on Android and only when a URI exists; the result arrives
		// in profilePhotoLoaded.
		if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && null != playerInfo.avatarUri)
		{
			PlayGameServices.loadProfileImageForUri(playerInfo.avatarUri);
		 }
		
		m_bAuthenticationAttempted = true;
		EtceteraAndroid.enableImmersiveMode(true);
	}

	void playerFailedToAuthenticate(string error)
	{
		// Only an error text containing 'cancelled' sets the persistent flag that Initialise
		// checks.
		if(error != null && error.Contains("cancelled"))
		{
			GameData.SaveBool("PlayGameServices.HasEverCancelledLogIn", true);
		}
		
		System.Collections.Generic.Dictionary<string, string> evtParams = new System.Collections.Generic.Dictionary<string, string>();
		evtParams.Add("Service", "GameCenter");
		evtParams.Add("Action", s_LastAction);
		evtParams.Add("Result", "Failed");
		UIScreen uiScreen = UIScreenManager.GetInstance().GetCurrentScreen();
		evtParams.Add("UIScreen", uiScreen != null ? uiScreen.GetName() : "Null");
		PTAnalytics.LogEventWithParameters("S_Connection", evtParams);

		// Set on failure too, so a failed attempt is not repeated automatically.
		m_bAuthenticationAttempted = true;
		EtceteraAndroid.enableImmersiveMode(true);
	}
	
	void playerLoggedOut()
	{
		UnityEngine.Debug.Log("PTGameCenterManager.playerLoggedOut()");
		
		EtceteraAndroid.enableImmersiveMode(true);
	}
	
	void playerDataLoaded( GPGPlayerInfo playerInfo, string errorString )
	{
		UnityEngine.Debug.Log("PTGPGServicesManager.playerDataLoaded");
		
		EtceteraAndroid.enableImmersiveMode(true);
	}
	void profilePhotoLoaded(string path)
	{
		UnityEngine.Debug.Log("PTGameCenterManager.profilePhotoLoaded() Path: " + path);
	}
}
