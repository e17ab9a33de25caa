using System;
using System.Drawing;

namespace FontFallback
{
	/// <summary>
	/// Finds the font to measure with when a family cannot be used in the style asked for.
	/// </summary>
	internal static class FontFallbackResolver
	{
		/// <summary>
		/// The named family in the style asked for if it has it; otherwise in the first of
		/// regular, bold, italic and bold italic it has. A family the system lacks is measured
		/// as the generic sans serif family.
		/// </summary>
		internal static FallbackFontInfo smethod_3(string familyName, FontStyle style, bool flag)
		{
			FontFamily family;
			try
			{
				family = new FontFamily(familyName);
			}
			catch (ArgumentException)
			{
				family = FontFamily.GenericSansSerif;
			}
			if (family.IsStyleAvailable(style))
			{
				return new FallbackFontInfo(family.Name, style);
			}
			FontStyle[] styles = new FontStyle[] { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic };
			foreach (FontStyle candidate in styles)
			{
				if (family.IsStyleAvailable(candidate))
				{
					return new FallbackFontInfo(family.Name, candidate);
				}
			}
			return new FallbackFontInfo(family.Name, style);
		}
	}
}
