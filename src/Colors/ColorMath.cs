/*
 * Transforms System.Drawing colors either per channel in linear light, through the sRGB transfer
 * pair SrgbToLinear and LinearToSrgb, or in HSL, through ToHsl and FromHsl. In HSL the lightness
 * is kept in the Value field of HsvColor. Results built with FromArgb(r, g, b) come back fully
 * opaque, whatever the input alpha. Only the three alpha methods produce a color that carries the
 * source's RGB with a computed alpha.
 */
using System;
using System.Drawing;

namespace Colors
{
	internal class ColorMath
	{
		/// <summary>
		/// A positive amount blends toward white, so 0.75 turns linear 0.2 into 0.2 × 0.75 + 0.25 =
		/// 0.4. Zero or a negative amount multiplies the value by 2 − amount. LinearToSrgb clamps
		/// the result either way.
		/// </summary>
		internal static Color AdjustLinearBrightness(Color color, double amount)
		{
			int[] channels = new int[3]
			{
				color.R,
				color.G,
				color.B
			};
			for (int i = 0; i < 3; i++)
			{
				double linear = SrgbToLinear(channels[i]);
				double adjusted = linear * (1.0 + (1.0 - amount));
				if (amount > 0.0)
				{
					adjusted = linear * (1.0 - (1.0 - amount)) + (1.0 - amount);
				}
				channels[i] = LinearToSrgb(adjusted);
			}
			return Color.FromArgb(channels[0], channels[1], channels[2]);
		}

		/// <summary>
		/// The scaling happens in linear light, so 128 with a factor of 2 becomes about 176 and not
		/// 255.
		/// </summary>
		internal static Color ScaleLinearBrightness(Color color, double factor)
		{
			int[] channels = new int[3]
			{
				color.R,
				color.G,
				color.B
			};
			for (int i = 0; i < 3; i++)
			{
				double linear = SrgbToLinear(channels[i]) * factor;
				if (linear < 0.0)
				{
					linear = 0.0;
				}
				else if (linear > 1.0)
				{
					linear = 1.0;
				}
				channels[i] = LinearToSrgb(linear);
			}
			return Color.FromArgb(channels[0], channels[1], channels[2]);
		}

		/// <summary>
		/// With amount 0.5, lightness 0.4 becomes 0.4 × 0.5 + 0.5 = 0.7, while −0.5 turns it into
		/// 0.2. An amount of 0 returns the input untouched, alpha included.
		/// </summary>
		internal static Color AdjustHslLightness(Color color, double amount)
		{
			if (amount == 0.0)
			{
				return color;
			}
			HsvColor hsl = ToHsl(color);
			if (amount < 0.0)
			{
				hsl.Value = hsl.Value * (1.0 + amount);
			}
			else if (amount > 0.0)
			{
				hsl.Value = hsl.Value * (1.0 - amount) + amount;
			}
			return FromHsl(hsl);
		}

		/// <summary>
		/// Amount is a transparency fraction, so 0.25 gives 191.25, which rounds to 191. It must
		/// stay within 0..1 because FromArgb rejects an alpha outside 0..255.
		/// </summary>
		internal static Color SetAlphaInverse(Color color, double amount)
		{
			int alpha = (int)Math.Round(255.0 * (1.0 - amount), MidpointRounding.AwayFromZero);
			return Color.FromArgb(alpha, color);
		}

		/// <summary>
		/// The current transparency, 1 − A/255, is multiplied by the factor. For A = 128 and a
		/// factor of 0.5 this gives 255 − 63.5 = 191.5, which rounds to 192.
		/// </summary>
		internal static Color ScaleAlpha(Color color, double factor)
		{
			int alpha = (int)Math.Round(255.0 * (1.0 - (1.0 - (double)color.A / 255.0) * factor), MidpointRounding.AwayFromZero);
			return Color.FromArgb(alpha, color);
		}

		/// <summary>
		/// This works out to A − 255 × amount, so A = 255 with amount 0.2 gives 204.
		/// </summary>
		internal static Color ScaleAlphaInverse(Color color, double amount)
		{
			int alpha = (int)Math.Round(255.0 * (1.0 - (1.0 - (double)color.A / 255.0) - amount), MidpointRounding.AwayFromZero);
			return Color.FromArgb(alpha, color);
		}

		/// <summary>
		/// The current red is ignored: full intensity (linear 1.0) is scaled, so a factor of 0.5
		/// sets red to about 188.
		/// </summary>
		internal static Color SetRedScaled(Color color, double factor)
		{
			double linear = SrgbToLinear(255);
			linear *= factor;
			int red = LinearToSrgb(linear);
			return Color.FromArgb(red, color.G, color.B);
		}

		internal static Color ScaleRedChannel(Color color, double factor)
		{
			double linear = SrgbToLinear(color.R);
			linear *= factor;
			int red = LinearToSrgb(linear);
			return Color.FromArgb(red, color.G, color.B);
		}

		/// <summary>
		/// The offset is in linear units, and LinearToSrgb clamps the sum, so adding 0.5 to a red
		/// of 0 gives about 188.
		/// </summary>
		internal static Color OffsetRedChannel(Color color, double offset)
		{
			double linear = SrgbToLinear(color.R);
			linear += offset;
			int red = LinearToSrgb(linear);
			return Color.FromArgb(red, color.G, color.B);
		}

		/// <summary>
		/// The green and blue methods below mirror the red ones, each changing only its own
		/// channel.
		/// </summary>
		internal static Color SetGreenScaled(Color color, double factor)
		{
			double linear = SrgbToLinear(255);
			linear *= factor;
			int green = LinearToSrgb(linear);
			return Color.FromArgb(color.R, green, color.B);
		}

		internal static Color ScaleGreenChannel(Color color, double factor)
		{
			double linear = SrgbToLinear(color.G);
			linear *= factor;
			int green = LinearToSrgb(linear);
			return Color.FromArgb(color.R, green, color.B);
		}

		internal static Color OffsetGreenChannel(Color color, double offset)
		{
			double linear = SrgbToLinear(color.G);
			linear += offset;
			int green = LinearToSrgb(linear);
			return Color.FromArgb(color.R, green, color.B);
		}

		internal static Color SetBlueScaled(Color color, double factor)
		{
			double linear = SrgbToLinear(255);
			linear *= factor;
			int blue = LinearToSrgb(linear);
			return Color.FromArgb(color.R, color.G, blue);
		}

		internal static Color ScaleBlueChannel(Color color, double factor)
		{
			double linear = SrgbToLinear(color.B);
			linear *= factor;
			int blue = LinearToSrgb(linear);
			return Color.FromArgb(color.R, color.G, blue);
		}

		internal static Color OffsetBlueChannel(Color color, double offset)
		{
			double linear = SrgbToLinear(color.B);
			linear += offset;
			int blue = LinearToSrgb(linear);
			return Color.FromArgb(color.R, color.G, blue);
		}

		/// <summary>
		/// Hues from ToHsl lie in [0, 360), so a single add or subtract of 180 keeps the result in
		/// that range.
		/// </summary>
		internal static Color InvertHue(Color color)
		{
			HsvColor hsl = ToHsl(color);
			if (hsl.Hue < 180.0)
			{
				hsl.Hue = hsl.Hue + 180.0;
			}
			else
			{
				hsl.Hue = hsl.Hue - 180.0;
			}
			return FromHsl(hsl);
		}

		/// <summary>
		/// The channels are inverted in linear light, so 128 becomes about 229 rather than 127.
		/// </summary>
		internal static Color InvertColor(Color color)
		{
			int[] channels = new int[3]
			{
				color.R,
				color.G,
				color.B
			};
			for (int i = 0; i < 3; i++)
			{
				double linear = 1.0 - SrgbToLinear(channels[i]);
				channels[i] = LinearToSrgb(linear);
			}
			return Color.FromArgb(channels[0], channels[1], channels[2]);
		}

		/// <summary>
		/// This is the sRGB decoding curve: linear below 0.04045, then a 2.4 power. Inputs outside
		/// 0..255 are clamped to 0 or 1, and 255 maps to exactly 1.0.
		/// </summary>
		internal static double SrgbToLinear(int value)
		{
			double normalized = (double)value / 255.0;
			double result = 0.0;
			if (normalized < 0.0)
			{
				result = 0.0;
			}
			else if (normalized <= 0.04045)
			{
				result = normalized / 12.92;
			}
			else if (normalized <= 1.0)
			{
				result = Math.Pow((normalized + 0.055) / 1.055, 2.4);
			}
			else if (normalized > 1.0)
			{
				result = 1.0;
			}
			return result;
		}

		/// <summary>
		/// This encoding is the inverse of SrgbToLinear. Any linear value is clamped to 0..1 and
		/// rounded half away from zero, so the result always lies within 0..255.
		/// </summary>
		internal static int LinearToSrgb(double linear)
		{
			double encoded = 0.0;
			if (linear < 0.0)
			{
				encoded = 0.0;
			}
			else if (linear <= 0.0031308)
			{
				encoded = linear * 12.92;
			}
			else if (linear < 1.0)
			{
				encoded = 1.055 * Math.Pow(linear, 1.0 / 2.4) - 0.055;
			}
			else
			{
				encoded = 1.0;
			}
			return (int)Math.Round(encoded * 255.0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// FromHsl wraps each component by at most one turn, so hues should stay within −240..600
		/// degrees. Saturation and lightness outside 0..1 can yield channels that FromArgb rejects.
		/// Both limits also apply to the scale and offset variants below.
		/// </summary>
		internal static Color SetHue(Color color, double hue)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Hue = hue;
			return FromHsl(hsl);
		}

		internal static Color ScaleHue(Color color, double factor)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Hue = hsl.Hue * factor;
			return FromHsl(hsl);
		}

		internal static Color OffsetHue(Color color, double offset)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Hue = hsl.Hue + offset;
			return FromHsl(hsl);
		}

		internal static Color SetSaturation(Color color, double saturation)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Saturation = saturation;
			return FromHsl(hsl);
		}

		internal static Color ScaleSaturation(Color color, double factor)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Saturation = hsl.Saturation * factor;
			return FromHsl(hsl);
		}

		internal static Color OffsetSaturation(Color color, double offset)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Saturation = hsl.Saturation + offset;
			return FromHsl(hsl);
		}

		internal static Color SetLightness(Color color, double lightness)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Value = lightness;
			return FromHsl(hsl);
		}

		internal static Color ScaleLightness(Color color, double factor)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Value = hsl.Value * factor;
			return FromHsl(hsl);
		}

		internal static Color OffsetLightness(Color color, double offset)
		{
			HsvColor hsl = ToHsl(color);
			hsl.Value = hsl.Value + offset;
			return FromHsl(hsl);
		}

		/// <summary>
		/// The 0.5 is added before rounding, and Math.Min caps the result because an input of 255
		/// would otherwise give 255.5. For example, 128 becomes about 187.
		/// </summary>
		internal static Color ApplyGammaEncode(Color color)
		{
			int[] channels = new int[3]
			{
				color.R,
				color.G,
				color.B
			};
			for (int i = 0; i < 3; i++)
			{
				channels[i] = (int)Math.Round(Math.Min(255.0, 255.0 * Math.Pow((double)channels[i] / 255.0, 1.0 / 2.2) + 0.5), MidpointRounding.AwayFromZero);
			}
			return Color.FromArgb(channels[0], channels[1], channels[2]);
		}

		/// <summary>
		/// The channels are raised to the power 2.2, so 128 becomes about 56.
		/// </summary>
		internal static Color ApplyGammaDecode(Color color)
		{
			int[] channels = new int[3]
			{
				color.R,
				color.G,
				color.B
			};
			for (int i = 0; i < 3; i++)
			{
				channels[i] = (int)Math.Round(255.0 * Math.Pow((double)channels[i] / 255.0, 2.2), MidpointRounding.AwayFromZero);
			}
			return Color.FromArgb(channels[0], channels[1], channels[2]);
		}

		/// <summary>
		/// The Rec. 709 luma weights are applied to the encoded values without linearizing them.
		/// The weights sum to 1, so white stays 255.
		/// </summary>
		internal static Color ToGrayscale(Color color)
		{
			int gray = (int)Math.Round((double)(int)color.R * 0.2126 + (double)(int)color.G * 0.7152 + (double)(int)color.B * 0.0722, MidpointRounding.AwayFromZero);
			return Color.FromArgb(gray, gray, gray);
		}

		/// <summary>
		/// The hue is given in degrees within [0, 360), and saturation and lightness within 0..1. A
		/// gray input gives hue 0 and saturation 0; pure red gives hue 0, saturation 1 and
		/// lightness 0.5.
		/// </summary>
		internal static HsvColor ToHsl(Color color)
		{
			double hue = 0.0;
			double saturation = 0.0;
			double lightness = 0.0;
			double red = (double)(int)color.R / 255.0;
			double green = (double)(int)color.G / 255.0;
			double blue = (double)(int)color.B / 255.0;
			double max = Math.Max(red, Math.Max(green, blue));
			double min = Math.Min(red, Math.Min(green, blue));
			if (max == min)
			{
				hue = 0.0;
			}
			else if (max == red && green >= blue)
			{
				hue = 60.0 * (green - blue) / (max - min);
			}
			else if (max == red && green < blue)
			{
				hue = 60.0 * (green - blue) / (max - min) + 360.0;
			}
			else if (max == green)
			{
				hue = 60.0 * (blue - red) / (max - min) + 120.0;
			}
			else if (max == blue)
			{
				hue = 60.0 * (red - green) / (max - min) + 240.0;
			}
			lightness = (max + min) / 2.0;
			if (lightness == 0.0 || max == min)
			{
				saturation = 0.0;
			}
			else if (0.0 < lightness && lightness <= 0.5)
			{
				saturation = (max - min) / (max + min);
			}
			else if (lightness > 0.5)
			{
				saturation = (max - min) / (2.0 - (max + min));
			}
			return new HsvColor(hue, saturation, lightness);
		}

		/// <summary>
		/// A zero saturation short-circuits to a gray of lightness × 255. For example, hue 0,
		/// saturation 1 and lightness 0.5 give q = 1 and p = 0, and the components 1/3, 0 and 2/3
		/// map to 255, 0 and 0.
		/// </summary>
		internal static Color FromHsl(HsvColor hsl)
		{
			if (hsl.Saturation == 0.0)
			{
				int gray = (int)Math.Round(hsl.Value * 255.0, MidpointRounding.AwayFromZero);
				return Color.FromArgb(gray, gray, gray);
			}
			double q = ((hsl.Value < 0.5) ? (hsl.Value * (1.0 + hsl.Saturation)) : (hsl.Value + hsl.Saturation - hsl.Value * hsl.Saturation));
			double p = 2.0 * hsl.Value - q;
			double hue = hsl.Hue / 360.0;
			double[] components = new double[3]
			{
				hue + 1.0 / 3.0,
				hue,
				hue - 1.0 / 3.0
			};
			// Each component is first wrapped into 0..1. It then falls into one of four pieces: a
			// rising ramp below 1/6, a plateau at q below 1/2, a falling ramp below 2/3, and p
			// otherwise.
			for (int i = 0; i < 3; i++)
			{
				if (components[i] < 0.0)
				{
					components[i] += 1.0;
				}
				if (components[i] > 1.0)
				{
					components[i] -= 1.0;
				}
				if (components[i] * 6.0 < 1.0)
				{
					components[i] = p + (q - p) * 6.0 * components[i];
				}
				else if (components[i] * 2.0 < 1.0)
				{
					components[i] = q;
				}
				else if (components[i] * 3.0 < 2.0)
				{
					components[i] = p + (q - p) * (2.0 / 3.0 - components[i]) * 6.0;
				}
				else
				{
					components[i] = p;
				}
			}
			return Color.FromArgb((int)Math.Round(components[0] * 255.0, MidpointRounding.AwayFromZero), (int)Math.Round(components[1] * 255.0, MidpointRounding.AwayFromZero), (int)Math.Round(components[2] * 255.0, MidpointRounding.AwayFromZero));
		}
	}
}
