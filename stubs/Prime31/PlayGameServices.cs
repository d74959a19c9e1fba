// Plain stand-in for the Play Games sign-in plugin (PlayGameServices and the GPGManager events): a
// local player signs in at once; a test's own call may make the next sign-in fail with an error.
using System;

public enum GPGToastPlacement
{
	TOP
}

public class GPGPlayerInfo
{
	public string avatarUri;
}

public static class GPGManager
{
	public static Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
	public static Action<string> authenticationSucceededEvent;
	public static Action<string> authenticationFailedEvent;
	public static Action userSignedOutEvent;
	public static Action<string> profileImageLoadedAtPathEvent;
}

public static class PlayGameServices
{
	public static string NextSignInError;
	private static bool s_bSignedIn;

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
	}

	public static void enableDebugLog(bool shouldEnable)
	{
	}

	public static void authenticate()
	{
		string strError = NextSignInError;
		NextSignInError = null;
		s_bSignedIn = strError == null;
		if (s_bSignedIn)
			GPGManager.authenticationSucceededEvent?.Invoke("local-player");
		else
			GPGManager.authenticationFailedEvent?.Invoke(strError);
	}

	public static bool isSignedIn()
	{
		return s_bSignedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo { avatarUri = "content://avatars/local-player" };
	}

	public static void loadProfileImageForUri(string uri)
	{
		GPGManager.profileImageLoadedAtPathEvent?.Invoke(uri.Substring(uri.LastIndexOf('/') + 1) + ".png");
	}
}
