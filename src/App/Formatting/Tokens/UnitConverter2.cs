/*
 * Static helpers that convert values between units: per-unit values to points, pixels to inches,
 * and scaled fixed-point values.
 */
namespace App.Formatting.Tokens
{
	internal class UnitConverter2
	{
		/// <summary>
		/// At 72 points per inch, 96 units at 96 per inch gives 72 points.
		/// </summary>
		internal static double PerUnitToPoints(double value, int unitsPerInch)
		{
			return value / unitsPerInch * 72d;
		}

		internal static double PixelsToInches(int pixels)
		{
			return (double)pixels / WorkbookDefaults.MillisecondsPerMinute;
		}

		internal static double FromHundredThousandths(double value)
		{
			return value / 100000d;
		}

		internal static int ToThousandthsRounded(double value)
		{
			// Adds 0.5 before truncating, so 1.2345 gives 1235.
			return (int)(value * 1000d + 0.5);
		}

		internal static double FromThousandths(double value)
		{
			return value / 1000d;
		}
	}
}
