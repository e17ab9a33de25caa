namespace Markup
{
	/// <summary>
	/// Value of one hexadecimal digit.
	/// </summary>
	internal class HexDigits
	{
		/// <summary>
		/// 0 to 15 for '0'-'9', 'a'-'f' and 'A'-'F'; -1 for any other char.
		/// </summary>
		public static int GetDigitValue(char c)
		{
			if (c >= '0' && c <= '9')
			{
				return c - '0';
			}
			if (c >= 'a' && c <= 'f')
			{
				return c - 'a' + 10;
			}
			if (c >= 'A' && c <= 'F')
			{
				return c - 'A' + 10;
			}
			return -1;
		}
	}
}
