using System;
using System.Globalization;
using System.Text;
using App.Formatting.Tokens;

namespace App.Formatting
{
	/// <summary>
	/// Parse state of one format section: the options it formats under, and the locale id
	/// read from a "[$-409]" bracket.
	/// </summary>
	internal class FormatContext
	{
		private readonly CalculationOptions settings;

		private int cultureId;

		internal FormatContext(CalculationOptions settings)
		{
			this.settings = settings;
		}

		internal CalculationOptions GetSettings()
		{
			return this.settings;
		}

		/// <summary>
		/// The locale id given by a "[$-xxx]" bracket, or 0 when the section names none.
		/// </summary>
		internal int GetCultureId()
		{
			return this.cultureId;
		}

		/// <summary>
		/// Reads the bracket that starts at start and returns the index after its closing ']'. A
		/// currency bracket "[$sym-lcid]" appends sym to buffer as literal text, in double quotes
		/// when quoted is set and else one backslash escape per character, and records lcid.
		/// Any other bracket, such as a color, is skipped.
		/// </summary>
		internal int ReadBracket(char[] format, int start, int end, StringBuilder buffer, bool quoted)
		{
			int close = start + 1;
			while (close < end && format[close] != ']')
			{
				close++;
			}
			string content = new string(format, start + 1, Math.Max(0, close - start - 1));
			if (content.Length > 0 && content[0] == '$')
			{
				int dash = content.IndexOf('-');
				string symbol = dash < 0 ? content.Substring(1) : content.Substring(1, dash - 1);
				if (dash >= 0)
				{
					int id;
					string hex = content.Substring(dash + 1);
					// Only the low 16 bits name the language; higher digits carry calendar and
					// number-system options.
					if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id))
					{
						this.cultureId = id & 0xFFFF;
					}
				}
				if (symbol.Length > 0)
				{
					if (quoted)
					{
						buffer.Append('"').Append(symbol).Append('"');
					}
					else
					{
						foreach (char c in symbol)
						{
							buffer.Append('\\').Append(c);
						}
					}
				}
			}
			return close < end ? close + 1 : end;
		}
	}
}
