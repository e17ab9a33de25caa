using System;
using System.Collections;
using System.Globalization;
using Aspose.Cells;
using Formulas;

namespace App.Calculation
{
	/// <summary>
	/// The engineering worksheet functions: base conversions (binary, octal and hexadecimal with
	/// ten-digit two's complement for negatives), Bessel functions, ERF, DELTA, GESTEP, CONVERT and
	/// the complex-number functions over "a+bi" text. Each gives its result or an error value.
	/// </summary>
	internal class EngineeringFunctions
	{
		internal static object BinToDec(long number)
		{
			return FromDigits(number, 2);
		}

		internal static object BinToHex(long number)
		{
			return BinToHex(number, 0);
		}

		internal static object BinToHex(long number, int places)
		{
			object value = FromDigits(number, 2);
			return value is double ? ToBase((long)(double)value, 16, places, 549755813888L) : value;
		}

		internal static object BinToOct(long number)
		{
			return BinToOct(number, 0);
		}

		internal static object BinToOct(long number, int places)
		{
			object value = FromDigits(number, 2);
			return value is double ? ToBase((long)(double)value, 8, places, 536870912L) : value;
		}

		internal static object OctToDec(long number)
		{
			return FromDigits(number, 8);
		}

		internal static object OctToBin(long number)
		{
			return OctToBin(number, 0);
		}

		internal static object OctToBin(long number, int places)
		{
			object value = FromDigits(number, 8);
			return value is double ? ToBase((long)(double)value, 2, places, 512L) : value;
		}

		internal static object OctToHex(long number)
		{
			return OctToHex(number, 0);
		}

		internal static object OctToHex(long number, int places)
		{
			object value = FromDigits(number, 8);
			return value is double ? ToBase((long)(double)value, 16, places, 549755813888L) : value;
		}

		internal static object DecToBin(long number)
		{
			return DecToBin(number, 0);
		}

		internal static object DecToBin(long number, int places)
		{
			return ToBase(number, 2, places, 512L);
		}

		internal static object DecToHex(long number)
		{
			return DecToHex(number, 0);
		}

		internal static object DecToHex(long number, int places)
		{
			return ToBase(number, 16, places, 549755813888L);
		}

		internal static object DecToOct(long number)
		{
			return DecToOct(number, 0);
		}

		internal static object DecToOct(long number, int places)
		{
			return ToBase(number, 8, places, 536870912L);
		}

		internal static object HexToDecimal(string text)
		{
			return FromText(text, 16);
		}

		internal static object HexToBinary(string text)
		{
			return HexToBinary(text, 0);
		}

		internal static object HexToBinary(string text, int places)
		{
			object value = FromText(text, 16);
			return value is double ? ToBase((long)(double)value, 2, places, 512L) : value;
		}

		internal static object HexToOctal(string text)
		{
			return HexToOctal(text, 0);
		}

		internal static object HexToOctal(string text, int places)
		{
			object value = FromText(text, 16);
			return value is double ? ToBase((long)(double)value, 8, places, 536870912L) : value;
		}

		internal static object Delta(double number)
		{
			return Delta(number, 0.0);
		}

		internal static object Delta(double first, double second)
		{
			return first == second ? 1.0 : 0.0;
		}

		internal static object GeStep(double number)
		{
			return GeStep(number, 0.0);
		}

		internal static object GeStep(double number, double step)
		{
			return number >= step ? 1.0 : 0.0;
		}

		internal static object Erf(double upper)
		{
			return BaseConversion.ErrorFunction(upper);
		}

		internal static object Erf(double lower, double upper)
		{
			return BaseConversion.ErrorFunction(upper) - BaseConversion.ErrorFunction(lower);
		}

		internal static object Erfc(double x)
		{
			return 1.0 - BaseConversion.ErrorFunction(x);
		}

		/// <summary>
		/// The modified Bessel function In(x), by its power series.
		/// </summary>
		internal static object BesselI(double x, int order)
		{
			if (order < 0)
			{
				return ErrorType.Number;
			}
			return BaseConversion.BesselI(x, order);
		}

		/// <summary>
		/// The Bessel function Jn(x) (BaseConversion.BesselJ).
		/// </summary>
		internal static object BesselJ(double x, int order)
		{
			if (order < 0)
			{
				return ErrorType.Number;
			}
			return BaseConversion.BesselJ(x, order);
		}

		/// <summary>
		/// The Bessel function Yn(x), x &gt; 0 (BaseConversion.BesselY).
		/// </summary>
		internal static object BesselY(double x, int order)
		{
			if (order < 0 || x <= 0.0)
			{
				return ErrorType.Number;
			}
			return BaseConversion.BesselY(x, order);
		}

		/// <summary>
		/// The modified Bessel function Kn(x), x &gt; 0 (BaseConversion.BesselK).
		/// </summary>
		internal static object BesselK(double x, int order)
		{
			if (order < 0 || x <= 0.0)
			{
				return ErrorType.Number;
			}
			return BaseConversion.BesselK(x, order);
		}

		/// <summary>
		/// COMPLEX: the text of real + imaginary parts with the suffix "i" or "j".
		/// </summary>
		internal static object Complex(double real, double imaginary, string suffix)
		{
			if (suffix.Length == 0)
			{
				suffix = "i";
			}
			if (suffix != "i" && suffix != "j")
			{
				return ErrorType.Value;
			}
			return new ComplexNumber(real, imaginary, suffix).ToString();
		}

		internal static object ImAbs(string text)
		{
			ComplexNumber number = Parse(text);
			if (number == null)
			{
				return ErrorType.Number;
			}
			return number.Magnitude();
		}

		internal static object ImArgument(string text)
		{
			ComplexNumber number = Parse(text);
			if (number == null)
			{
				return ErrorType.Number;
			}
			if (number.RealPart() == 0.0 && number.ImaginaryPart() == 0.0)
			{
				return ErrorType.Div;
			}
			return number.Argument();
		}

		internal static object ImReal(string text)
		{
			ComplexNumber number = Parse(text);
			if (number == null)
			{
				return ErrorType.Number;
			}
			return number.RealPart();
		}

		internal static object Imaginary(string text)
		{
			ComplexNumber number = Parse(text);
			if (number == null)
			{
				return ErrorType.Number;
			}
			return number.ImaginaryPart();
		}

		internal static object ImConjugate(string text)
		{
			ComplexNumber number = Parse(text);
			return number == null ? (object)ErrorType.Number : number.Conjugate().ToString();
		}

		internal static object ImCos(string text)
		{
			ComplexNumber number = Parse(text);
			return number == null ? (object)ErrorType.Number : number.Cosine().ToString();
		}

		internal static object ImSin(string text)
		{
			ComplexNumber number = Parse(text);
			return number == null ? (object)ErrorType.Number : number.Sine().ToString();
		}

		internal static object ImExp(string text)
		{
			ComplexNumber number = Parse(text);
			return number == null ? (object)ErrorType.Number : number.Exponential().ToString();
		}

		internal static object ImSqrt(string text)
		{
			ComplexNumber number = Parse(text);
			return number == null ? (object)ErrorType.Number : number.SquareRoot().ToString();
		}

		internal static object ImLn(string text)
		{
			ComplexNumber number = Parse(text);
			if (number == null || number.Magnitude() == 0.0)
			{
				return ErrorType.Number;
			}
			return number.Logarithm().ToString();
		}

		internal static object ImLog10(string text)
		{
			return LogarithmTo(text, Math.Log(10.0));
		}

		internal static object ImLog2(string text)
		{
			return LogarithmTo(text, Math.Log(2.0));
		}

		internal static object ImPower(string text, double power)
		{
			ComplexNumber number = Parse(text);
			if (number == null || (number.Magnitude() == 0.0 && power <= 0.0))
			{
				return ErrorType.Number;
			}
			return number.Power(power).ToString();
		}

		internal static object ImDiv(string dividend, string divisor)
		{
			ComplexNumber first = Parse(dividend);
			ComplexNumber second = Parse(divisor);
			if (first == null || second == null || second.Magnitude() == 0.0)
			{
				return ErrorType.Number;
			}
			return first.Divide(second).ToString();
		}

		internal static object ImSub(string first, string second)
		{
			ComplexNumber left = Parse(first);
			ComplexNumber right = Parse(second);
			if (left == null || right == null)
			{
				return ErrorType.Number;
			}
			return left.Subtract(right).ToString();
		}

		internal static object ImSum(string[] numbers)
		{
			ComplexNumber sum = new ComplexNumber();
			foreach (string text in numbers)
			{
				ComplexNumber number = Parse(text);
				if (number == null)
				{
					return ErrorType.Number;
				}
				sum = sum.Add(number);
			}
			return sum.ToString();
		}

		internal static object ImProduct(string[] numbers)
		{
			ComplexNumber product = new ComplexNumber(1.0, 0.0);
			foreach (string text in numbers)
			{
				ComplexNumber number = Parse(text);
				if (number == null)
				{
					return ErrorType.Number;
				}
				product = product.Multiply(number);
			}
			return product.ToString();
		}

		/// <summary>
		/// CONVERT between units of one kind (metric units take the SI prefixes); #N/A for an
		/// unknown unit or units of different kinds.
		/// </summary>
		internal static object ConvertUnit(double number, string fromUnit, string toUnit)
		{
			if (fromUnit == "C" || fromUnit == "F" || fromUnit == "K" || fromUnit == "cel" || fromUnit == "fah" || fromUnit == "kel")
			{
				return ConvertTemperature(number, fromUnit, toUnit);
			}
			object[] from = FindUnit(fromUnit);
			object[] to = FindUnit(toUnit);
			if (from == null || to == null || (string)from[0] != (string)to[0])
			{
				return ErrorType.NA;
			}
			return number * (double)from[1] / (double)to[1];
		}

		private static object ConvertTemperature(double number, string fromUnit, string toUnit)
		{
			double kelvin;
			switch (fromUnit)
			{
			case "C":
			case "cel":
				kelvin = number + 273.15;
				break;
			case "F":
			case "fah":
				kelvin = (number - 32.0) * 5.0 / 9.0 + 273.15;
				break;
			default:
				kelvin = number;
				break;
			}
			switch (toUnit)
			{
			case "C":
			case "cel":
				return kelvin - 273.15;
			case "F":
			case "fah":
				return (kelvin - 273.15) * 9.0 / 5.0 + 32.0;
			case "K":
			case "kel":
				return kelvin;
			}
			return ErrorType.NA;
		}

		/// <summary>
		/// {kind, size in the kind's base unit} of a unit, with an SI prefix for metric units.
		/// </summary>
		private static object[] FindUnit(string unit)
		{
			object[] found = (object[])Units[unit];
			if (found != null)
			{
				return found;
			}
			if (unit.Length > 1)
			{
				object[] prefixed = (object[])Units[unit.Substring(1)];
				object scale = Prefixes[unit[0]];
				if (prefixed != null && (bool)prefixed[2] && scale != null)
				{
					return new object[] { prefixed[0], (double)prefixed[1] * (double)scale, true };
				}
			}
			return null;
		}

		private static readonly Hashtable Prefixes = CreatePrefixes();

		private static readonly Hashtable Units = CreateUnits();

		private static Hashtable CreatePrefixes()
		{
			Hashtable prefixes = new Hashtable();
			string letters = "EPTGMkhdcmunpfa";
			double[] scales = new double[] { 1e18, 1e15, 1e12, 1e9, 1e6, 1e3, 1e2, 1e-1, 1e-2, 1e-3, 1e-6, 1e-9, 1e-12, 1e-15, 1e-18 };
			for (int i = 0; i < letters.Length; i++)
			{
				prefixes[letters[i]] = scales[i];
			}
			prefixes['e'] = 10.0;
			return prefixes;
		}

		private static Hashtable CreateUnits()
		{
			Hashtable units = new Hashtable();
			AddUnits(units, "mass", true, "g", 1.0);
			AddUnits(units, "mass", false, "sg", 14593.9029372064, "lbm", 453.59237, "u", 1.660538782E-24, "ozm", 28.349523125);
			AddUnits(units, "distance", true, "m", 1.0);
			AddUnits(units, "distance", false, "mi", 1609.344, "Nmi", 1852.0, "in", 0.0254, "ft", 0.3048, "yd", 0.9144, "ang", 1e-10, "Pica", 0.0254 / 72.0);
			AddUnits(units, "time", false, "yr", 31557600.0, "day", 86400.0, "hr", 3600.0, "mn", 60.0);
			AddUnits(units, "time", true, "sec", 1.0);
			AddUnits(units, "pressure", true, "Pa", 1.0, "p", 1.0, "atm", 101325.0, "at", 101325.0, "mmHg", 133.322);
			AddUnits(units, "force", true, "N", 1.0, "dyn", 1e-5, "dy", 1e-5);
			AddUnits(units, "force", false, "lbf", 4.4482216152605);
			AddUnits(units, "energy", true, "J", 1.0, "e", 1e-7, "c", 4.184, "cal", 4.1868, "eV", 1.602176487E-19, "ev", 1.602176487E-19, "Wh", 3600.0, "wh", 3600.0);
			AddUnits(units, "energy", false, "HPh", 2684519.5368856, "hh", 2684519.5368856, "flb", 1.3558179483314, "BTU", 1055.05585262, "btu", 1055.05585262);
			AddUnits(units, "power", true, "W", 1.0, "w", 1.0);
			AddUnits(units, "power", false, "HP", 745.69987158227, "h", 745.69987158227);
			AddUnits(units, "magnetism", true, "T", 1.0, "ga", 1e-4);
			AddUnits(units, "volume", true, "l", 0.001, "lt", 0.001);
			AddUnits(units, "volume", false, "tsp", 4.92892159375E-06, "tbs", 1.478676478125E-05, "oz", 2.95735295625E-05, "cup", 0.0002365882365, "pt", 0.000473176473, "us_pt", 0.000473176473, "uk_pt", 0.00056826125, "qt", 0.000946352946, "gal", 0.003785411784);
			return units;
		}

		private static void AddUnits(Hashtable units, string kind, bool metric, params object[] pairs)
		{
			for (int i = 0; i < pairs.Length; i += 2)
			{
				units[pairs[i]] = new object[] { kind, pairs[i + 1], metric };
			}
		}

		private static object LogarithmTo(string text, double baseLog)
		{
			ComplexNumber number = Parse(text);
			if (number == null || number.Magnitude() == 0.0)
			{
				return ErrorType.Number;
			}
			ComplexNumber log = number.Logarithm();
			return new ComplexNumber(log.RealPart() / baseLog, log.ImaginaryPart() / baseLog, text.IndexOf('j') != -1 ? "j" : "i").ToString();
		}

		/// <summary>
		/// A complex number from its text, or null when the text is no complex number.
		/// </summary>
		private static ComplexNumber Parse(string text)
		{
			if (text == null)
			{
				return null;
			}
			if (text.Length == 0)
			{
				return new ComplexNumber();
			}
			try
			{
				return new ComplexNumber(text);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		/// <summary>
		/// A number whose decimal digits are digits of the base: at most ten digits, where a
		/// tenth digit at or above half the base makes it negative (two's complement).
		/// </summary>
		private static object FromDigits(long number, int radix)
		{
			if (number < 0)
			{
				return ErrorType.Number;
			}
			return FromText(number.ToString(CultureInfo.InvariantCulture), radix);
		}

		private static object FromText(string text, int radix)
		{
			text = text.Trim();
			if (text.Length > 10)
			{
				return ErrorType.Number;
			}
			long value = 0;
			foreach (char c in text.ToUpperInvariant())
			{
				int digit = c >= '0' && c <= '9' ? c - '0' : (c >= 'A' && c <= 'F' ? c - 'A' + 10 : 99);
				if (digit >= radix)
				{
					return ErrorType.Number;
				}
				value = value * radix + digit;
			}
			long full = (long)Math.Pow(radix, 10);
			if (text.Length == 10 && value >= full / 2)
			{
				value -= full;
			}
			return (double)value;
		}

		/// <summary>
		/// A number as digits of the base: negatives as ten digits of two's complement, positives
		/// padded to places; #NUM! outside -limit..limit-1 or when the digits need more places.
		/// </summary>
		private static object ToBase(long number, int radix, int places, long limit)
		{
			if (number < -limit || number >= limit)
			{
				return ErrorType.Number;
			}
			if (number < 0)
			{
				number += (long)Math.Pow(radix, 10);
				places = 0;
			}
			string text = "";
			do
			{
				text = "0123456789ABCDEF"[(int)(number % radix)] + text;
				number /= radix;
			}
			while (number > 0);
			if (places != 0)
			{
				if (places < 0 || text.Length > places)
				{
					return ErrorType.Number;
				}
				text = text.PadLeft(places, '0');
			}
			return text;
		}
	}
}
