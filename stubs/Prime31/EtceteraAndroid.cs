// Plain stand-in for the EtceteraAndroid device plugin: it keeps the immersive mode asked for.
public static class EtceteraAndroid
{
	public static bool ImmersiveMode;

	public static void enableImmersiveMode(bool shouldEnable)
	{
		ImmersiveMode = shouldEnable;
	}
}
