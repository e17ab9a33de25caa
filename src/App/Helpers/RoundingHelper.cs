/*
 * Static helpers for rounding and parsing doubles; no method shares state with another.
 * RoundToDigits rounds half away from zero, RoundTowardDirection truncates toward or away from
 * zero at a digit position, and ParseInvariant parses numbers the same way whatever the current
 * culture is.
 */
using System;
using System.Globalization;
namespace App.Helpers {
	/// <summary>Summary description for RoundingHelper.</summary>
	internal class RoundingHelper 
	{
		#region Constructors

		private RoundingHelper() {}

		#endregion

		#region Methods

		public static int GetHashCode(double value)
		{
			return (value).GetHashCode();
		}

		public static double RoundToDigits( double value, int digits)
		{
			if (value == 0.0 || digits >= 14)
			{
				return value;
			}
			// For one digit or fewer, the value is scaled by 10^digits and shifted by half before
			// Floor (positive) or Ceiling (negative); with digits -1, 25 becomes 2.5, then 3, then
			// 30.
			if (digits <= 1)
			{
				double num = Math.Pow(10, (double)digits);
				if (value > 0)
				{
					return Math.Floor(value * num + 0.5) / num;
				}

				return Math.Ceiling(value * num - 0.5) / num;
			}
			// Magnitudes at or above this bound skip the decimal path and are rounded as doubles,
			// first to 13 places and then to digits.
			if (Math.Abs(value) >= 7.922816251426434E+28)
			{
				return Math.Round(Math.Round(value, 13), digits, MidpointRounding.AwayFromZero);
			}

			// The decimal conversion keeps at most 15 significant digits, so 2.675 at 2 digits
			// gives 2.68, where rounding the double directly can give 2.67.
			decimal num2 = new decimal(value);
			num2 = Math.Round(num2, digits, MidpointRounding.AwayFromZero);

			return (double)num2;
		}

		public static double RoundTowardDirection(double value, int digits, bool awayFromZero)
		{
			if (value == 0)
			{
				return 0;
			}
			double num = Math.Pow(10, (double)digits);
			value *= num;
			// When the scaled value fits in an int, it is rounded to 15 digits minus the width of
			// its integer part, which clears tiny binary error before Floor or Ceiling.
			if (value < 2147483647 && value > -2147483648)
			{
				int intPart = (int)value;
				int length = (intPart).ToString().Length;
				if (length < 15)
				{
					value = Math.Round(value, 15 - length);
				}
			}
			// Positive XOR awayFromZero picks Floor for positive toward zero and negative away
			// from zero; 1.234 at 2 digits away from zero gives Ceiling(123.4) = 124, so 1.24.
			if ((value > 0) ^ awayFromZero)
			{
				return Math.Floor(value) / num;
			}

			return Math.Ceiling(value) / num;
		}

		public static double RoundAwayFromZero(double value, int digits)
		{
			return Math.Round(value, digits, MidpointRounding.AwayFromZero);
		}
		public static double ParseInvariant(string text)
		{return double.Parse(text,(System.IFormatProvider)(CultureInfo.InvariantCulture));}
		
		#endregion
	}
}
