namespace Markup
{
	/// <summary>
	/// Character classes used by XmlWriter.
	/// </summary>
	internal class XmlCharClass
	{
		public static bool IsHexDigit(char c)
		{
			return HexDigits.GetDigitValue(c) >= 0;
		}
	}
}
