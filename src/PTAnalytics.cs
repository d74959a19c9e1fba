/*
 * Logs an analytics event as a single line: the event name, then key=value pairs in the
 * dictionary's enumeration order.
 */
using System.Collections.Generic;

public class PTAnalytics
{
	public static void LogEventWithParameters(string strEvent, Dictionary<string, string> parameters)
	{
		string strLine = "PTAnalytics: " + strEvent;
		foreach (KeyValuePair<string, string> parameter in parameters)
			strLine += " " + parameter.Key + "=" + parameter.Value;
		UnityEngine.Debug.Log(strLine);
	}
}
