/*
 * Numeric helpers for worksheet functions: paired-array sums, a power series, Roman numeral text,
 * factorial-based counts, rounding to even or odd integers, and Euclid's greatest common divisor,
 * which the multiple helpers build on. ToRoman and Combination report bad input as an ErrorType
 * value rather than throwing.
 */
using System;
using System.Text;
using Aspose.Cells;
namespace App.Calculation
{
	internal class MathFunctions
	{
		/// <summary>
		/// Adds coefficients[i] * x^(power + i * step): x = 2, power 1, step 1 and coefficients {1,
		/// 1} give 2 + 4 = 6.
		/// </summary>
		internal static double EvaluatePolynomial(double x, double power, double step, double[] coefficients)
		{
			double sum = 0.0;
			double term = 1.0;
			for (int i = 0; i < coefficients.Length; i++)
			{
				term = Math.Pow(x, power + (double)i * step);
				sum += coefficients[i] * term;
			}
			return sum;
		}
		/// <summary>
		/// The loop runs over first.Length, so second must be at least as long; the same holds for
		/// the next two sums.
		/// </summary>
		internal static double SumSquaresDifference(double[] first, double[] second)
		{
			double sum = 0.0;
			for (int i = 0; i < first.Length; i++)
			{
				sum += first[i] * first[i] - second[i] * second[i];
			}
			return sum;
		}
		internal static double SumOfSquaredSums(double[] first, double[] second)
		{
			double sum = 0.0;
			for (int i = 0; i < first.Length; i++)
			{
				sum += first[i] * first[i] + second[i] * second[i];
			}
			return sum;
		}
		internal static double SumSquaredDeltas(double[] first, double[] second)
		{
			double sum = 0.0;
			for (int i = 0; i < first.Length; i++)
			{
				sum += (first[i] - second[i]) * (first[i] - second[i]);
			}
			return sum;
		}
		internal static double SumOfSquares(double[] values)
		{
			double sum = 0.0;
			for (int i = 0; i < values.Length; i++)
			{
				sum += values[i] * values[i];
			}
			return sum;
		}
		/// <summary>
		/// Builds the classic form greedily for scales 1000, 100 and 10, where letterIndex points
		/// at the scale's letter, + 1 at its half and + 2 at the next lower letter, so 1994 yields
		/// M, CM, XC, IV; forms 1 to 4 then rewrite that text.
		/// </summary>
		internal static object ToRoman(int number, int form)
		{
			char[] letters = new char[7] { 'M', 'D', 'C', 'L', 'X', 'V', 'I' };
			char[] buffer = new char[256];
			int scale = 1000;
			if (number < 0 || number > 3999)
			{
				return ErrorType.Value;
			}
			if (form < 0 || form > 4)
			{
				return ErrorType.Value;
			}
			if (number == 0)
			{
				return "";
			}
			int letterIndex = 0;
			int length = 0;
			while (true)
			{
				if (scale > 1)
				{
					while (number > 0)
					{
						if (number >= scale)
						{
							buffer[length] = letters[letterIndex];
							number -= scale;
						}
						else if (number >= scale - scale / 10)
						{
							buffer[length++] = letters[letterIndex + 2];
							buffer[length] = letters[letterIndex];
							number -= scale - scale / 10;
						}
						else if (number >= scale / 10 * 5)
						{
							buffer[length] = letters[letterIndex + 1];
							number -= scale / 10 * 5;
						}
						else if (number >= scale / 10 * 5 - scale / 10)
						{
							buffer[length++] = letters[letterIndex + 2];
							buffer[length] = letters[letterIndex + 1];
							number -= scale / 10 * 5 - scale / 10;
						}
						else
						{
							// Below four tenths of the scale the next scale takes over, except at
							// 10, where each remaining unit is written as I.
							if (scale != 10)
							{
								break;
							}
							buffer[length] = letters[letterIndex + 2];
							number--;
						}
						length++;
					}
				}
				scale /= 10;
				letterIndex += 2;
				if (scale <= 1)
				{
					break;
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(buffer, 0, length);
			// Each higher form runs after the lower ones and rewrites their output, so the order
			// of Replace calls matters: 499 is CDXCIX, becomes LDVLIV at form 1, and ID at form 4
			// by way of XDIX and VDIV.
			if (form > 0)
			{
				stringBuilder.Replace("XLV", "VL");
				stringBuilder.Replace("XCV", "VC");
				stringBuilder.Replace("CDL", "LD");
				stringBuilder.Replace("CML", "LM");
				stringBuilder.Replace("CMVC", "LMVL");
			}
			if (form == 1)
			{
				stringBuilder.Replace("CDXC", "LDXL");
				stringBuilder.Replace("CDVC", "LDVL");
				stringBuilder.Replace("CMXC", "LMXL");
				stringBuilder.Replace("XCIX", "VCIV");
				stringBuilder.Replace("XLIX", "VLIV");
			}
			if (form > 1)
			{
				stringBuilder.Replace("XLIX", "IL");
				stringBuilder.Replace("XCIX", "IC");
				stringBuilder.Replace("CDXC", "XD");
				stringBuilder.Replace("CDVC", "XDV");
				stringBuilder.Replace("CDIC", "XDIX");
				stringBuilder.Replace("LMVL", "XMV");
				stringBuilder.Replace("CMIC", "XMIX");
				stringBuilder.Replace("CMXC", "XM");
			}
			if (form > 2)
			{
				stringBuilder.Replace("XDV", "VD");
				stringBuilder.Replace("XDIX", "VDIV");
				stringBuilder.Replace("XMV", "VM");
				stringBuilder.Replace("XMIX", "VMIV");
			}
			if (form == 4)
			{
				stringBuilder.Replace("VDIV", "ID");
				stringBuilder.Replace("VMIV", "IM");
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// {2, 3} gives 5! / (2! * 3!) = 120 / 12 = 10.
		/// </summary>
		internal static double Multinomial(int[] values)
		{
			int total = 0;
			double product = 1.0;
			for (int i = 0; i < values.Length; i++)
			{
				total += values[i];
				product *= Factorial(values[i]);
			}
			return Factorial(total) / product;
		}
		/// <summary>
		/// Returns an even integer: exact even values come back unchanged, others round away from
		/// zero, so 2.5 goes to 3.5, 3, then 4, 3 becomes 4, and -2.5 becomes -4.
		/// </summary>
		internal static double FloorOdd(double value)
		{
			if (Math.Abs(value % 2.0) < 1E-14)
			{
				return value;
			}
			double sign = ((value >= 0.0) ? 1 : (-1));
			value = Math.Abs(value);
			value += 1.0;
			value = Math.Floor(value);
			if (value % 2.0 < 1E-14)
			{
				return sign * value;
			}
			return sign * (value + 1.0);
		}
		/// <summary>
		/// Ceiling runs before the sign is taken, so -2.5 first becomes -2, which is even and ends
		/// as -3; 0 becomes 1 and 1.2 becomes 3.
		/// </summary>
		internal static double CeilingOdd(double value)
		{
			value = Math.Ceiling(value);
			double sign = ((value >= 0.0) ? 1 : (-1));
			value = Math.Abs(value);
			if (value % 2.0 > 1E-14)
			{
				return sign * value;
			}
			return sign * (value + 1.0);
		}
		internal static double LeastCommonMultiple(int first, int second)
		{
			return first * second / GreatestCommonDivisor(first, second);
		}
		/// <summary>
		/// Each later value is multiplied in and divided by the divisor shared by all values: {4,
		/// 6} gives 4 * 6 / 2 = 12.
		/// </summary>
		internal static double ProductOverLcm(double[] values)
		{
			int divisor = (int)GreatestCommonDivisorOfAll(values);
			double result = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				result = result * values[i] / (double)divisor;
			}
			return result;
		}
		internal static double GreatestCommonDivisorOfAll(double[] values)
		{
			int divisor = (int)values[0];
			for (int i = 1; i < values.Length; i++)
			{
				divisor = (int)GreatestCommonDivisor(divisor, (int)values[i]);
			}
			return divisor;
		}
		/// <summary>
		/// Euclid's algorithm; when either argument is zero the other is returned.
		/// </summary>
		internal static double GreatestCommonDivisor(int first, int second)
		{
			if (first == 0)
			{
				return second;
			}
			if (second == 0)
			{
				return first;
			}
			if (first < second)
			{
				int swap = first;
				first = second;
				second = swap;
			}
			while (second != 0)
			{
				int remainder = first % second;
				first = second;
				second = remainder;
			}
			return first;
		}
		/// <summary>
		/// Multiplies every second integer down from value: 7 gives 7 * 5 * 3 = 105, and anything
		/// below 2 gives 1.
		/// </summary>
		internal static double DoubleFactorial(int value)
		{
			double result = 1.0;
			int i = value;
			while (i > 1)
			{
				result *= (double)i;
				i -= 2;
			}
			return result;
		}
		internal static double Factorial(int value)
		{
			double result = 1.0;
			for (int i = 2; i <= value; i++)
			{
				result *= (double)i;
			}
			return result;
		}
		/// <summary>
		/// Negative arguments or chosen above total give ErrorType.Number; the arguments are
		/// truncated, so 5.9 and 2 give 5! / (2! * 3!) = 10.
		/// </summary>
		internal static object Combination(double total, double chosen)
		{
			if (total < 0.0 || chosen < 0.0 || !(total >= chosen))
			{
				return ErrorType.Number;
			}
			int totalCount = (int)total;
			int chosenCount = (int)chosen;
			return Factorial(totalCount) / (Factorial(chosenCount) * Factorial(totalCount - chosenCount));
		}
	}
}
