/*
 * Turns a value into display text: null gives an empty string, an empty format counts as none, and
 * options.Format builds the text.
 */
using App.Formatting;
using App.Formatting.Tokens;

namespace App.Rendering
{
	internal struct DisplayFormatter
	{
		internal static string FormatValue(CalculationOptions options, object value, string format)
		{
			if (value == null)
			{
				return "";
			}
			if ((object)format != null && format == "")
			{
				format = null;
			}
			FormatResult result = options.Format(format, value, false);
			return result.GetFilledText(0, true);
		}
	}
}
