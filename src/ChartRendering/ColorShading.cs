/*
 * Shifts a color toward black or white by a signed fraction and keeps its alpha; the two step
 * constants are the fractions FillColorResolver uses.
 */
using System.Drawing;

namespace ChartRendering
{
	internal struct ColorShading
	{
		public static Color Shade(Color color, float amount)
		{
			if (amount == 0f)
			{
				return color;
			}
			float red = (float)color.R;
			float green = (float)color.G;
			float blue = (float)color.B;
			if (amount < 0f)
			{
				// A negative amount scales each channel, so -0.3 multiplies by 0.7 and R 200
				// becomes 140.
				amount = 1f + amount;
				red *= amount;
				green *= amount;
				blue *= amount;
			}
			else
			{
				// A positive amount blends toward 255, so R 100 at 0.3 gives 155*0.3+100 = 146.5,
				// which the int cast truncates to 146.
				red = (255f - red) * amount + red;
				green = (255f - green) * amount + green;
				blue = (255f - blue) * amount + blue;
			}
			return Color.FromArgb((int)color.A, (int)red, (int)green, (int)blue);
		}

		public static readonly float SmallShadeStep = 0.3f;

		public static readonly float LargeShadeStep = 0.5f;
	}
}
