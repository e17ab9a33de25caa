/*
 * Implements the numeric operators and rounding for formula calculation: arithmetic, equality,
 * bitwise operations, powers, truncation, rounding and modulo over cell values. Most object-taking
 * methods first convert each operand with ValueConverter (ToNumber or NormalizeValue, passing the
 * workbook's 1904 date setting) and return the first ErrorType met. Only after that do they
 * compute on doubles. Array operands of addition, subtraction and multiplication go to
 * ArrayFormulaHelper. Failures come back as ErrorType values such as Number, Div or Value in place
 * of a number.
 */
using Aspose.Cells;
using System;

namespace App.Calculation
{
	internal class NumericFunctions
	{
		/// <summary>
		/// Upper bound for bitwise operands, 2^48 - 1.
		/// </summary>
		internal static long MaxIntegerValue = (long)Math.Pow(2.0, 48.0) - 1L;

		/// <summary>
		/// Entry i holds 10^-i for i from 0 to 30. AreApproximatelyEqual uses it as its tolerance
		/// table.
		/// </summary>
		internal static double[] PowersOfTen = new double[31]
		{
			1.0,
			0.1,
			0.01,
			0.001,
			0.0001,
			1E-05,
			1E-06,
			1E-07,
			1E-08,
			1E-09,
			1E-10,
			1E-11,
			1E-12,
			1E-13,
			1E-14,
			1E-15,
			1E-16,
			1E-17,
			1E-18,
			1E-19,
			1E-20,
			1E-21,
			1E-22,
			1E-23,
			1E-24,
			1E-25,
			1E-26,
			1E-27,
			1E-28,
			1E-29,
			1E-30
		};

		internal static double RoundToSignificant(double value)
		{
			// For |value| >= 1 this is the digit count before the point minus one, so 12345.678
			// gives 4 and is rounded to 10 decimals, keeping 15 significant digits.
			int num = (int)Math.Log10(Math.Abs(value));
			int num2 = 14 - num;
			// Math.Round accepts only 0 to 15 decimals. Magnitudes of 1e15 and above give a
			// negative count and are returned unrounded.
			if (num2 >= 0 && num2 <= 15)
			{
				return Math.Round(value, num2);
			}
			return value;
		}

		internal static bool AreApproximatelyEqual(double first, double second)
		{
			// Differences below 1e-4 are compared against a tolerance of 10^-(14 - magnitude of
			// first), roughly the 15th significant digit. For first = 1000 the tolerance is 1e-11.
			double num = Math.Abs(first - second);
			// double.Epsilon is the smallest positive double, so this test holds only for an exact
			// zero difference. The same holds for every `< double.Epsilon` check below.
			if (num < double.Epsilon)
			{
				return true;
			}
			if (num < 0.0001)
			{
				int num2 = (int)Math.Log10(Math.Abs(first));
				int num3 = 14 - num2;
				if (num3 >= 0)
				{
					// When first is below about 1e-16, the table is too short and the power is
					// computed directly.
					if (num3 >= NumericFunctions.PowersOfTen.Length)
					{
						return num < Math.Pow(10.0, -num3);
					}
					return num < NumericFunctions.PowersOfTen[num3];
				}
			}
			// Reached for larger differences or when first is 1e15 or more.
			return first == second;
		}

		internal static object BitwiseAnd(double first, double second)
		{
			// Requires non-negative whole numbers no larger than MaxIntegerValue; anything else
			// yields a Number error.
			if (first >= 0.0 && second >= 0.0 && (int)first == first && (int)second == second && first <= (double)NumericFunctions.MaxIntegerValue && second <= (double)NumericFunctions.MaxIntegerValue)
			{
				return (double)((int)first & (int)second);
			}
			return ErrorType.Number;
		}

		internal static object BitwiseOr(double first, double second)
		{
			// Unlike BitwiseAnd, negative whole numbers are accepted.
			if ((int)first == first && (int)second == second && first <= (double)NumericFunctions.MaxIntegerValue && second <= (double)NumericFunctions.MaxIntegerValue)
			{
				return (double)((int)first | (int)second);
			}
			return ErrorType.Number;
		}

		internal static object BitwiseXor(double first, double second)
		{
			// No validation is done here; the casts truncate toward zero.
			return (double)((int)first ^ (int)second);
		}

		internal static object BitwiseLeftShift(double value, double shift)
		{
			// C# masks an int shift count to its low five bits.
			return (double)((int)value << (int)shift);
		}

		internal static object BitwiseRightShift(double value, double shift)
		{
			return (double)((int)value >> (int)shift);
		}

		internal static object Abs(object value, WorkbookSettings settings)
		{
			// ToNumber may return an ErrorType, which is passed back unchanged.
			value = ValueConverter.ToNumber(value, settings);
			if (value is ErrorType)
			{
				return value;
			}
			return Math.Abs((double)value);
		}

		public static double Power(double baseValue, double exponent)
		{
			// A negative exponent becomes a reciprocal, so Power(2, -3) = 1 / IntegerPower(2, 3) =
			// 0.125. Whole exponents take the exact loop; fractional ones use Math.Pow.
			if (exponent < 0.0)
			{
				return 1.0 / Power(baseValue, 0.0 - exponent);
			}
			int num = (int)exponent;
			if ((double)num == exponent)
			{
				return IntegerPower(baseValue, num);
			}
			return Math.Pow(baseValue, exponent);
		}

		public static double IntegerPower(double baseValue, int exponent)
		{
			// The zero base is tested before the zero exponent, so 0^0 yields 0.
			if (baseValue == 0.0)
			{
				return 0.0;
			}
			if (exponent == 0)
			{
				return 1.0;
			}
			double num = 1.0;
			// Square-and-multiply over the exponent's bits. For 3^5: bit 1 gives num = 3 and base
			// 9; bit 0 gives base 81; bit 1 gives num = 3 * 81 = 243.
			while (exponent != 0)
			{
				int num2 = exponent % 2;
				exponent /= 2;
				if (num2 != 0)
				{
					num *= baseValue;
				}
				baseValue *= baseValue;
			}
			return num;
		}

		public static double RoundDecimal(double value, int digits)
		{
			if (digits > 13)
			{
				return value;
			}
			// From 2 to 13 digits, rounding goes through decimal, so 2.675 to 2 digits gives 2.68
			// instead of suffering binary representation error.
			if (digits > 1)
			{
				// Decimal cannot hold magnitudes of about 7.92e28 or more. Those are pre-rounded
				// to 13 places and rounded as doubles.
				if (!(Math.Abs(value) < 7.9228162514264338E+28))
				{
					return Math.Round(Math.Round(value, 13), digits, MidpointRounding.AwayFromZero);
				}
				return (double)Math.Round(new decimal(value), digits, MidpointRounding.AwayFromZero);
			}
			// For digits of 1 or less, including negatives, scaling with a half-step floor or
			// ceiling rounds half away from zero. For 1250 with -2: 12.5 + 0.5 floors to 13,
			// giving 1300; -1250 gives -1300.
			double num = Math.Pow(10.0, digits);
			if (value > 0.0)
			{
				return Math.Floor(value * num + 0.5) / num;
			}
			return Math.Ceiling(value * num - 0.5) / num;
		}

		internal static object AddOrSubtract(Workbook workbook, object left, object right, bool isAddition)
		{
			// Null operands count as 0 in both scalar and array paths.
			if (left == null)
			{
				left = 0.0;
			}
			if (right == null)
			{
				right = 0.0;
			}
			if (!(left is Array) && !(right is Array))
			{
				double num = 0.0;
				double num2 = 0.0;
				left = ValueConverter.ToNumber(left, workbook.Settings);
				if (!(left is double))
				{
					return left;
				}
				num = (double)left;
				right = ValueConverter.ToNumber(right, workbook.Settings);
				if (!(right is double))
				{
					return right;
				}
				num2 = (double)right;
				if (isAddition)
				{
					return num + num2;
				}
				// Near-equal operands subtract to exactly 0. For 0.30000000000000004 - 0.3 the
				// tolerance is 1e-14, and the difference 5.55e-17 falls below it.
				if (AreApproximatelyEqual(num, num2))
				{
					return 0.0;
				}
				num -= num2;
				return num;
			}
			return ArrayFormulaHelper.CombineArraysWithFlag(workbook, left, right, isAddition);
		}

		internal static object Multiply(Workbook workbook, object left, object right)
		{
			// A null operand gives 0 before any error check, so null times an error is 0.
			if (left == null)
			{
				return 0.0;
			}
			if (right == null)
			{
				return 0.0;
			}
			// Errors are checked before normalization and again after it.
			if (left is ErrorType)
			{
				return left;
			}
			if (right is ErrorType)
			{
				return right;
			}
			if (!(left is Array) && !(right is Array))
			{
				double num = 0.0;
				double num2 = 0.0;
				left = ValueConverter.NormalizeValue(left, workbook.Settings.Date1904);
				if (left is ErrorType)
				{
					return left;
				}
				num = (double)left;
				right = ValueConverter.NormalizeValue(right, workbook.Settings.Date1904);
				if (right is ErrorType)
				{
					return right;
				}
				num2 = (double)right;
				return num * num2;
			}
			return ArrayFormulaHelper.CombineArraysSkipNulls(workbook, left, right);
		}

		internal static object Divide(Workbook workbook, object left, object right)
		{
			left = ValueConverter.NormalizeValue(left, workbook.Settings.Date1904);
			if (left is ErrorType)
			{
				return left;
			}
			right = ValueConverter.NormalizeValue(right, workbook.Settings.Date1904);
			if (right is ErrorType)
			{
				return right;
			}
			double num = (double)left;
			double num2 = (double)right;
			// Only an exact zero divisor yields Div.
			if (Math.Abs(num2) < double.Epsilon)
			{
				return ErrorType.Div;
			}
			num /= num2;
			return num;
		}

		internal static object AreEqual(Workbook workbook, object left, object right)
		{
			if (left is ErrorType)
			{
				return left;
			}
			if (right is ErrorType)
			{
				return right;
			}
			// Dispatches on the left operand's type and then on the right's. Mixed pairs are
			// swapped so that the Double branch handles them.
			switch (Type.GetTypeCode(left.GetType()))
			{
			case TypeCode.Double:
			{
				double num = (double)left;
				switch (Type.GetTypeCode(right.GetType()))
				{
				case TypeCode.Double:
				{
					if (num == (double)right)
					{
						return true;
					}
					return false;
				}
				case TypeCode.DateTime:
				{
					// A date matches a number when its serial value, in the workbook's date
					// system, is equal.
					double num3 = CellsHelper.GetDoubleFromDateTime((DateTime)right, workbook.Settings.Date1904);
					if (num == num3)
					{
						return true;
					}
					return false;
				}
				case TypeCode.String:
				{
					string arg = (string)right;
					// Strings that NumberParser.IsNonEmpty accepts are compared as numbers. Other
					// strings are tried as dates, and a failed date parse counts as not equal.
					if (App.Formatting.Tokens.NumberParser.IsNonEmpty(arg))
					{
						double num2 = double.Parse(arg);
						if (num == num2)
						{
							return true;
						}
						return false;
					}
					try
					{
						DateTime dateTime = DateTime.Parse(arg);
						double num4 = CellsHelper.GetDoubleFromDateTime(dateTime, workbook.Settings.Date1904);
						if (num == num4)
						{
							return true;
						}
						return false;
					}
					catch
					{
						return false;
					}
				}
				default:
					return false;
				}
			}
			case TypeCode.DateTime:
				switch (Type.GetTypeCode(right.GetType()))
				{
				case TypeCode.Double:
					return AreEqual(workbook, right, left);
				case TypeCode.DateTime:
					if ((DateTime)left == (DateTime)right)
					{
						return true;
					}
					return false;
				case TypeCode.String:
				{
					string arg = (string)right;
					if (App.Formatting.Tokens.NumberParser.IsNonEmpty(arg))
					{
						double parsed = double.Parse(arg);
						return AreEqual(workbook, left, parsed);
					}
					try
					{
						DateTime dateTime = DateTime.Parse(arg);
						if ((DateTime)left == dateTime)
						{
							return true;
						}
						return false;
					}
					catch
					{
						return false;
					}
				}
				default:
					return false;
				}
			default:
				return false;
			case TypeCode.String:
			{
				switch (Type.GetTypeCode(right.GetType()))
				{
				case TypeCode.String:
				{
					string text = (string)left;
					string text2 = (string)right;
					return text == text2;
				}
				case TypeCode.Double:
				case TypeCode.DateTime:
					return AreEqual(workbook, right, left);
				default:
					return false;
				}
			}
			case TypeCode.Boolean:
				// Compares string forms, so a Boolean also matches a string spelled exactly "True"
				// or "False".
				return left.ToString() == right.ToString();
			}
		}

		internal static object IsZero(Workbook workbook, object value)
		{
			// A null value counts as zero. Strings and unlisted types yield a Value error, and a
			// Boolean is zero when false.
			if (value == null)
			{
				return true;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Double:
			{
				double num = (double)value;
				if (num == 0.0)
				{
					return true;
				}
				return false;
			}
			case TypeCode.DateTime:
			{
				double num = CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904);
				if (num == 0.0)
				{
					return true;
				}
				return false;
			}
			case TypeCode.String:
				return ErrorType.Value;
			case TypeCode.Boolean:
				return !(bool)value;
			default:
				return ErrorType.Value;
			}
		}

		internal static object PowerChecked(Workbook workbook, object baseValue, object exponent)
		{
			baseValue = ValueConverter.NormalizeValue(baseValue, workbook.Settings.Date1904);
			if (baseValue is ErrorType)
			{
				return baseValue;
			}
			exponent = ValueConverter.NormalizeValue(exponent, workbook.Settings.Date1904);
			if (exponent is ErrorType)
			{
				return exponent;
			}
			double num = (double)baseValue;
			double num2 = (double)exponent;
			// Zero base: a negative exponent yields Div and a zero exponent yields Number. A
			// positive exponent falls through to Math.Pow and gives 0.
			if (Math.Abs(num) < double.Epsilon)
			{
				if ((double)exponent < 0.0)
				{
					return ErrorType.Div;
				}
				if (Math.Abs(num2) < double.Epsilon)
				{
					return ErrorType.Number;
				}
			}
			double num3 = 0.0;
			if (num < 0.0)
			{
				if (Math.Abs(num2) < double.Epsilon)
				{
					return 1.0;
				}
				// Negative bases allow only fractional exponents whose reciprocal is an odd whole
				// number. (-8)^(1/3) gives 3 as the reciprocal and returns -(8^(1/3)) = -2, while
				// an exponent of 0.5 yields Number.
				if (Math.Abs(num2) < 1.0)
				{
					double num4 = 1.0 / num2;
					if (NumericFunctions.AreApproximatelyEqual(num4, Math.Round(num4)) && Math.Round(num4) % 2.0 != 0.0)
					{
						num3 = 0.0 - Math.Pow(0.0 - num, num2);
						if (double.IsNaN(num3))
						{
							return ErrorType.Number;
						}
						return num3;
					}
					return ErrorType.Number;
				}
			}
			// Any other negative base with a non-integer exponent makes Math.Pow return NaN, which
			// becomes Number.
			num3 = Math.Pow((double)baseValue, (double)exponent);
			if (double.IsNaN(num3))
			{
				return ErrorType.Number;
			}
			return num3;
		}

		internal static object TruncateToDigits(object value, object digits, Workbook workbook)
		{
			value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
			if (value is double)
			{
				double num = (double)value;
				digits = ValueConverter.NormalizeValue(digits, workbook.Settings.Date1904);
				if (digits is double)
				{
					int num2 = (int)App.Helpers.ValueConverter.ToDouble(digits);
					// Scales by 10^digits and rejects counts below -308.
					if (num2 < -308)
					{
						return ErrorType.Number;
					}
					double num3 = Math.Pow(10.0, num2);
					num *= num3;
					// When the scaled value fits in an int, it is rounded to about 15 significant
					// digits before flooring. 1.15 * 100 = 114.99999999999999 has three integer
					// digits, rounds to 115 at 12 decimals, and yields 1.15.
					if (num < 2147483647.0 && num > -2147483648.0)
					{
						int num4 = (int)num;
						int num5 = num4.ToString().Length;
						if (num5 < 15)
						{
							num = Math.Round(num, 15 - num5);
						}
					}
					// Floor for positives and ceiling for negatives truncate toward zero.
					if (num > 0.0)
					{
						return Math.Floor(num) / num3;
					}
					return Math.Ceiling(num) / num3;
				}
				return digits;
			}
			return value;
		}

		internal static object RoundToDigits(object value, object digits, Workbook workbook)
		{
			value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
			if (value is double)
			{
				digits = ValueConverter.NormalizeValue(digits, workbook.Settings.Date1904);
				if (digits is double)
				{
					// The digit count is truncated toward zero, then rounding is delegated to
					// RoundDecimal.
					int digitCount = (int)App.Helpers.ValueConverter.ToDouble(digits);
					return RoundDecimal((double)value, digitCount);
				}
				return digits;
			}
			return value;
		}

		internal static object RoundAwayToDigits(object value, object digits, Workbook workbook)
		{
			value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
			if (value is double)
			{
				double num = (double)value;
				digits = ValueConverter.NormalizeValue(digits, workbook.Settings.Date1904);
				if (digits is double)
				{
					int num2 = (int)App.Helpers.ValueConverter.ToDouble(digits);
					if (num2 < -308)
					{
						return ErrorType.Number;
					}
					double num3 = Math.Pow(10.0, num2);
					num *= num3;
					if (num < 2147483647.0 && num > -2147483648.0)
					{
						int num4 = (int)num;
						int num5 = num4.ToString().Length;
						if (num5 < 15)
						{
							num = Math.Round(num, 15 - num5);
						}
					}
					// Mirrors TruncateToDigits but rounds away from zero. 3.14159 with 2 digits
					// scales to 314.159, takes the ceiling 315 and yields 3.15.
					if (num > 0.0)
					{
						return Math.Ceiling(num) / num3;
					}
					return Math.Floor(num) / num3;
				}
				return digits;
			}
			return value;
		}

		internal static object Mod(object dividend, object divisor, WorkbookSettings settings)
		{
			// An empty divisor yields Div; an empty dividend yields 0.
			if (divisor == null)
			{
				return ErrorType.Div;
			}
			if (dividend == null)
			{
				return 0.0;
			}
			dividend = ValueConverter.ToNumber(dividend, settings);
			divisor = ValueConverter.ToNumber(divisor, settings);
			if (!(dividend is double))
			{
				return dividend;
			}
			if (!(divisor is double))
			{
				return divisor;
			}
			double num = (double)dividend;
			double num2 = (double)divisor;
			if (Math.Abs(num2) < double.Epsilon)
			{
				return ErrorType.Div;
			}
			if (Math.Abs(num) < double.Epsilon)
			{
				return 0.0;
			}
			double num3 = num % num2;
			// C# % keeps the dividend's sign, so the divisor is added back to give the result the
			// divisor's sign. -7 mod 3: -7 % 3 = -1, then -1 + 3 = 2. 7 mod -3 gives 1 - 3 = -2.
			if (num3 != 0.0 && Math.Sign(num) != Math.Sign(num2))
			{
				num3 += num2;
			}
			return num3;
		}
	}
}
