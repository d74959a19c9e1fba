/// <summary>
/// Formats an amount as the number and the enum name, so 100 and Gold give "100 Gold".
/// </summary>
public class Text
{
	public static string Currency(int iValue, ECurrencyType eType, bool bShort)
	{
		return iValue + " " + eType;
	}
}
