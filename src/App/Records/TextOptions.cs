/*
 * Holds prefix, suffix, format and pattern strings, with the enabled state set by the constructor.
 */
namespace App.Records
{
	internal class TextOptions
	{
		internal string Prefix;

		internal string Suffix;

		internal string Format;

		internal string Pattern;

		internal bool IsEnabled;

		internal TextOptions(bool isEnabled)
		{
			this.IsEnabled = isEnabled;
		}
	}
}
