namespace App.Formatting.Tokens
{
	/// <summary>
	/// One phonetic run: its text over the base characters from baseStart, baseLength long.
	/// </summary>
	internal class PhoneticRun
	{
		internal int baseStart;

		internal int baseLength;

		internal string text;
	}
}
