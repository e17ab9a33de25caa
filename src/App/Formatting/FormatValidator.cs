namespace App.Formatting
{
	/// <summary>
	/// Checks on values before they are formatted.
	/// </summary>
	internal class FormatValidator
	{
		/// <summary>
		/// Empty text shows as nothing whatever section the format has for text.
		/// </summary>
		internal static bool IsPlainText(string text)
		{
			return text.Length == 0;
		}
	}
}
