/*
 * Measures the spacing between neighbouring doubles from their raw bit patterns and uses it to
 * build relative-tolerance comparisons.
 */
namespace App.Calculation;

using System;

internal class FloatingPointUtil
{
	/// <summary>
	/// Moves the bit pattern one step toward zero, or up from +0.0, and returns the distance to
	/// that neighbouring double; infinity and NaN give NaN.
	/// </summary>
	public static double UnitInLastPlace(double value)
	{
		if (!double.IsInfinity(value) && !double.IsNaN(value))
		{
			long bits = BitConverter.DoubleToInt64Bits(value);
			if (bits == 0L)
			{
				bits += 1L;
				return BitConverter.Int64BitsToDouble(bits) - value;
			}
			if (bits < 0L)
			{
				bits -= 1L;
				return BitConverter.Int64BitsToDouble(bits) - value;
			}
			bits -= 1L;
			return value - BitConverter.Int64BitsToDouble(bits);
		}
		return double.NaN;
	}

	public static double DoubleUlp(double value)
	{
		return 2.0 * FloatingPointUtil.UnitInLastPlace(value);
	}

	/// <summary>
	/// When either input is exactly zero this is an absolute test; otherwise the difference is
	/// compared against tolerance times the larger magnitude.
	/// </summary>
	public static bool IsWithinRelativeTolerance(double first, double second, double difference, double tolerance)
	{
		return (first == 0.0 && Math.Abs(second) < tolerance) || (second == 0.0 && Math.Abs(first) < tolerance) || Math.Abs(difference) < tolerance * Math.Max(Math.Abs(first), Math.Abs(second));
	}

	public static bool AreApproximatelyEqual(double first, double second)
	{
		return FloatingPointUtil.IsWithinRelativeTolerance(first, second, first - second, FloatingPointUtil.LooseTolerance);
	}

	/// <summary>
	/// The gap below 1.0 is 2^-53, so Epsilon is 2^-53, DoubleEpsilon is 2^-52 and LooseTolerance
	/// is about 2.2e-15. These fields initialise in textual order, so each must stay after the one
	/// it uses.
	/// </summary>
	public static readonly double Epsilon = FloatingPointUtil.UnitInLastPlace(1.0);

	public static readonly double DoubleEpsilon = FloatingPointUtil.DoubleUlp(1.0);

	public static readonly double LooseTolerance = 10.0 * FloatingPointUtil.DoubleEpsilon;
}
