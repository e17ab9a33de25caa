using System;
using System.Drawing;
using App.Helpers;
using App.DrawingSurfaces;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Rounding, logarithm and digit counting for chart and shape layout.
	/// </summary>
	internal class MathHelper
	{
		private MathHelper()
		{
		}

		/// <summary>
		/// A copy of the point.
		/// </summary>
		internal static PointF CopyPoint(PointF point)
		{
			return new PointF(point.X, point.Y);
		}

		/// <summary>
		/// Rounds up to a whole pixel, so a measured size always holds what was measured: 10.2
		/// gives 11.
		/// </summary>
		internal static int CeilingToInt(double value)
		{
			return (int)Math.Ceiling(value);
		}

		/// <summary>
		/// Rounds to the nearest whole pixel, halves away from zero: 2.5 gives 3, -2.5 gives -3.
		/// </summary>
		internal static int RoundAwayFromZero(double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// True for a rectangle with no area, where nothing can be laid out.
		/// </summary>
		internal static bool HasNoArea(Rectangle rectangle)
		{
			return rectangle.Width <= 0 || rectangle.Height <= 0;
		}

		/// <summary>
		/// Snaps a coordinate to the nearest whole pixel.
		/// </summary>
		internal static int RoundToPixel(float value)
		{
			return RoundAwayFromZero(value);
		}

		/// <summary>
		/// The base-10 logarithm a logarithmic axis plots a value at.
		/// </summary>
		internal static double Log10(double value)
		{
			return Math.Log10(value);
		}

		/// <summary>
		/// The number of decimal places a step needs: 0.25 gives 2, 5 gives 0. Ticks built by
		/// adding the step are rounded to this many places.
		/// </summary>
		internal static int CountDecimals(double value)
		{
			value = Math.Abs(value);
			for (int digits = 0; digits < 15; digits++)
			{
				if (Math.Abs(value - Math.Round(value, digits)) <= value * 1E-12)
				{
					return digits;
				}
			}
			return 15;
		}

		/// <summary>
		/// a - b without the binary noise of doubles where decimal can hold both: 0.3 - 0.1 gives
		/// 0.2.
		/// </summary>
		internal static double Subtract(double a, double b)
		{
			if (FitsDecimal(a) && FitsDecimal(b))
			{
				return (double)((decimal)a - (decimal)b);
			}
			return a - b;
		}

		internal static double RoundToDigits(double value, int digits)
		{
			return RoundingHelper.RoundToDigits(value, digits);
		}

		/// <summary>
		/// a + b without the binary noise of doubles where decimal can hold both: 0.1 + 0.2 gives
		/// 0.3.
		/// </summary>
		internal static double Add(double a, double b)
		{
			if (FitsDecimal(a) && FitsDecimal(b))
			{
				return (double)((decimal)a + (decimal)b);
			}
			return a + b;
		}

		/// <summary>
		/// The number of digits before the decimal point: 123456.7 gives 6, anything below 10
		/// gives 1.
		/// </summary>
		internal static int CountIntegerDigits(float value)
		{
			double magnitude = Math.Abs((double)value);
			if (magnitude < 10.0 || double.IsNaN(magnitude))
			{
				return 1;
			}
			if (double.IsInfinity(magnitude))
			{
				return 309;
			}
			return (int)Math.Floor(Math.Log10(magnitude)) + 1;
		}

		/// <summary>
		/// The size text takes on the context when it may wrap within the available size.
		/// </summary>
		internal static SizeF MeasureWrapped(IGraphicsContext graphics, string text, Font font, SizeF availableSize)
		{
			using (StringFormat format = new StringFormat())
			{
				return graphics.MeasureStringInArea(text, font, availableSize, format);
			}
		}

		private static bool FitsDecimal(double value)
		{
			return !double.IsNaN(value) && Math.Abs(value) < 7.9E+28;
		}
	}
}
