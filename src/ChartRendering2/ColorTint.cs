/*
 * Blends a color's RGB channels toward black for a negative factor or toward white for a positive
 * one, keeping alpha; ColorShading supplies the factors.
 */
using System.Drawing;



namespace ChartRendering2
{
	internal struct ColorTint
	{
		public static readonly float MildShadeFactor = 0.3f;

		public static readonly float StrongShadeFactor = 0.5f;

		public static Color ApplyTint(Color color, float factor)
		{
			if (factor == 0f)
			{
				return color;
			}
			float red = (float)(int)color.R;
			float green = (float)(int)color.G;
			float blue = (float)(int)color.B;
			// Example with R=100: factor -0.3 scales it by 0.7 to 70, while +0.3 gives
			// (255-100)*0.3+100=146.5, truncated to 146.
			if (factor < 0f)
			{
				factor = 1f + factor;
				red *= factor;
				green *= factor;
				blue *= factor;
			}
			else
			{
				red = (255f - red) * factor + red;
				green = (255f - green) * factor + green;
				blue = (255f - blue) * factor + blue;
			}
			return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
		}
	}
}
