using UnityEngine;
using Xunit;

public class SignInTests : GameTest
{
	[Fact]
	public void StartSignsInOnceLogsTheConnectionAndLoadsTheAvatar()
	{
		int iSignIns = 0;
		GPGManager.authenticationSucceededEvent += strUserID => iSignIns++;
		Start();
		Assert.Equal(1, iSignIns);
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Contains("PTAnalytics: S_Connection Service=GPGServices Action=Authenticate Result=Success UIScreen=Null", m_Log.ToString());
		Assert.Contains("profilePhotoLoaded() Path: local-player.png", m_Log.ToString());

		PTGPGServicesManager.GetInstance().Authenticate(true);
		Assert.Contains("Result=Success UIScreen=Main", m_Log.ToString());
	}

	[Fact]
	public void CancelledSignInIsRememberedSoTheNextStartWaitsForTheUser()
	{
		PlayGameServices.NextSignInError = "Network error";
		Start();
		Assert.False(GameData.LoadBool("PlayGameServices.HasEverCancelledLogIn", false));

		Restart();
		PlayGameServices.NextSignInError = "Sign in cancelled";
		Start();
		Assert.False(PlayGameServices.isSignedIn());
		Assert.True(GameData.LoadBool("PlayGameServices.HasEverCancelledLogIn", false));

		Restart();
		Start();
		Assert.False(PlayGameServices.isSignedIn());
		PTGPGServicesManager.GetInstance().Authenticate(true);
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void IncompatibleDeviceStartsNoSignIn()
	{
		SystemInfo.systemMemorySize = 256;
		Start();
		Assert.False(PTGPGServicesManager.GetInstance().IsInitialized());
		Assert.False(PlayGameServices.isSignedIn());
	}
}
