using System;
using System.Drawing;

namespace App.Formatting
{
	/// <summary>
	/// A number-format section's code and the colour its brackets name ([Red], [Color10] ...);
	/// Color.Empty when it names none.
	/// </summary>
	internal class FormatInfo
	{
		private static readonly string[] ColorNames = new string[] { "Black", "White", "Red", "Green", "Blue", "Yellow", "Magenta", "Cyan" };

		internal string Pattern;

		internal Color Color;

		internal FormatInfo(string pattern)
		{
			this.Pattern = pattern == null ? "" : pattern;
			this.Color = ParseColor(this.Pattern);
		}

		/// <summary>
		/// The colour of the first bracket that names one: a name of the eight basic colours, or
		/// ColorN for entry N (1 to 56) of the default palette.
		/// </summary>
		private static Color ParseColor(string pattern)
		{
			for (int start = pattern.IndexOf('['); start >= 0; start = pattern.IndexOf('[', start + 1))
			{
				int end = pattern.IndexOf(']', start);
				if (end < 0)
				{
					break;
				}
				string name = pattern.Substring(start + 1, end - start - 1);
				int index = Array.FindIndex(ColorNames, n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
				int number;
				if (index < 0 && name.StartsWith("Color", StringComparison.OrdinalIgnoreCase) && int.TryParse(name.Substring(5), out number) && number >= 1 && number <= 56)
				{
					index = number + 7;
				}
				if (index >= 0)
				{
					int bgr = (int)new Aspose.Cells.Palette().GetColors()[index];
					return Color.FromArgb(bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF);
				}
			}
			return Color.Empty;
		}
	}
}
