/// <summary>
/// A failed assertion only logs the message with an ASSERT prefix, and execution carries on.
/// </summary>
public class DebugUtil
{
	public static void Assert(bool bCondition, string strMessage)
	{
		if (!bCondition)
			UnityEngine.Debug.Log("ASSERT: " + strMessage);
	}
}
