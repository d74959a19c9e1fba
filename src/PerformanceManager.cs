public class PerformanceManager
{
	// Devices with less memory than this (in megabytes) don't start the online services.
	private const int MIN_MEMORY_SIZE = 1024;

	public static bool DeviceIsCompatible()
	{
		return UnityEngine.SystemInfo.systemMemorySize >= MIN_MEMORY_SIZE;
	}
}
