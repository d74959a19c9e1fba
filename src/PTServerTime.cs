/*
 * Gives the device's local clock time.
 */
using System;

public class PTServerTime
{
	public static DateTime GetDeviceDateTime()
	{
		return DateTime.Now;
	}
}
