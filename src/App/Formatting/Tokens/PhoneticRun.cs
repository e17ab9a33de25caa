namespace App.Formatting.Tokens
{
	/// <summary>
	/// One phonetic run: its text over the base characters from int_0, int_1 long.
	/// </summary>
	internal class PhoneticRun
	{
		internal int int_0;

		internal int int_1;

		internal string string_0;
	}
}
