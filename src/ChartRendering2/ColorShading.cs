/*
 * Turns a shade kind and a base color into a drawing color. Some kinds return a fixed color or the
 * input unchanged, and the rest pick a signed factor for ColorTint.ApplyTint. The two automatic
 * kinds (const_7, const_8) are first resolved by the color's brightness.
 */
using System.Drawing;



namespace ChartRendering2
{
	internal struct ColorShading
	{
		private static readonly float BrightnessThreshold = 0.4f;

		public static Color Shade(ShadeKind kind, Color color)
		{
			if (kind == ShadeKind.const_7 || kind == ShadeKind.const_8)
			{
				// Resolving happens before the switch, so the switch only sees const_3 to const_6
				// in place of the automatic kinds.
				kind = ResolveAutoShade(color, kind);
			}
			// Any kind not matched below keeps factor 0, which ApplyTint returns unchanged.
			float factor = 0f;
			switch (kind)
			{
				case ShadeKind.const_0:
					return Color.Transparent;
				case ShadeKind.const_1:
					return SystemColors.WindowText;
				case ShadeKind.const_2:
					return color;
				case ShadeKind.const_3:
					factor = 0f - ColorTint.MildShadeFactor;
					break;
				case ShadeKind.const_4:
					factor = 0f - ColorTint.StrongShadeFactor;
					break;
				case ShadeKind.const_5:
					factor = ColorTint.MildShadeFactor;
					break;
				case ShadeKind.const_6:
					factor = ColorTint.StrongShadeFactor;
					break;
				case ShadeKind.const_9:
					return ContrastColor(color);
			}
			return ColorTint.ApplyTint(color, factor);
		}

		private static ShadeKind ResolveAutoShade(Color color, ShadeKind kind)
		{
			// Colors brighter than 0.4 are darkened (const_3 or const_4) and dimmer ones are
			// lightened (const_5 or const_6); const_7 picks the mild strength and const_8 the
			// strong one.
			if ((double)color.GetBrightness() > (double)BrightnessThreshold)
			{
				if (kind == ShadeKind.const_7)
				{
					return ShadeKind.const_3;
				}
				return ShadeKind.const_4;
			}
			if (kind == ShadeKind.const_7)
			{
				return ShadeKind.const_5;
			}
			return ShadeKind.const_6;
		}

		private static Color ContrastColor(Color color)
		{
			if ((double)color.GetBrightness() > (double)BrightnessThreshold)
			{
				return Color.Black;
			}
			return Color.White;
		}
	}
}
