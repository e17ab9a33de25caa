/*
 * Maps a ShadeMode and a base color to a fill color. The Auto modes first become a darker or
 * lighter step based on the color's brightness. Fixed modes then either return a color directly or
 * pass a signed step to ColorShading.Shade.
 */
using System.Drawing;

namespace ChartRendering
{
	internal struct FillColorResolver
	{
		public static Color ResolveFillColor(ShadeMode mode, Color color)
		{
			// The switch has no case for Auto or AutoStrong, so they are resolved first. Any mode
			// without a case keeps amount 0, and Shade then returns the color unchanged.
			if (mode == ShadeMode.Auto || mode == ShadeMode.AutoStrong)
			{
				mode = FillColorResolver.ResolveAutoShade(color, mode);
			}
			float amount = 0f;
			switch (mode)
			{
			case ShadeMode.None:
				return Color.Transparent;
			case ShadeMode.WindowText:
				return SystemColors.WindowText;
			case ShadeMode.Original:
				return color;
			case ShadeMode.Darker:
				amount = -ColorShading.SmallShadeStep;
				break;
			case ShadeMode.Darkest:
				amount = -ColorShading.LargeShadeStep;
				break;
			case ShadeMode.Lighter:
				amount = ColorShading.SmallShadeStep;
				break;
			case ShadeMode.Lightest:
				amount = ColorShading.LargeShadeStep;
				break;
			case ShadeMode.Contrast:
				return FillColorResolver.ContrastColor(color);
			}
			return ColorShading.Shade(color, amount);
		}

		private static ShadeMode ResolveAutoShade(Color color, ShadeMode mode)
		{
			// Colors brighter than 0.4 darken and dimmer ones lighten. AutoStrong takes the larger
			// 0.5 step instead of 0.3.
			if ((double)color.GetBrightness() > (double)BrightnessThreshold)
			{
				if (mode == ShadeMode.Auto)
				{
					return ShadeMode.Darker;
				}
				return ShadeMode.Darkest;
			}
			else
			{
				if (mode == ShadeMode.Auto)
				{
					return ShadeMode.Lighter;
				}
				return ShadeMode.Lightest;
			}
		}

		private static Color ContrastColor(Color color)
		{
			if ((double)color.GetBrightness() > (double)BrightnessThreshold)
			{
				return Color.Black;
			}
			return Color.White;
		}

		private static readonly float BrightnessThreshold = 0.4f;
	}
}
