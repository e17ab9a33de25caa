/*
 * Does arithmetic on 16.16 fixed-point integers and aligns values to multiples of 64. Multiply and
 * Divide remove the signs, work on magnitudes in 64-bit intermediates with round-half-up, and then
 * put the sign back.
 */
using System.Configuration.Assemblies;

namespace FontData
{
	internal class FixedPoint
	{
		internal static int Multiply(int a, int b)
		{
			int sign = 1;
			if (a < 0)
			{
				a = -a;
				sign = -1;
			}
			if (b < 0)
			{
				b = -b;
				sign = -sign;
			}
			// Example: 0x18000 (1.5) times 0x20000 (2.0) is 12884901888 in 64 bits, and shifting
			// right by 16 gives 0x30000 (3.0).
			int result = (int)(((long)a * (long)b + 32768L) >> 16);
			if (sign > 0)
			{
				return result;
			}
			return -result;
		}

		internal static int Divide(int a, int b)
		{
			int sign = 1;
			if (a < 0)
			{
				a = -a;
				sign = -1;
			}
			if (b < 0)
			{
				b = -b;
				sign = -sign;
			}
			uint result;
			// A zero divisor gives int.MaxValue, which is negated when the signs differ.
			if (b == 0)
			{
				result = (uint)int.MaxValue;
			}
			else
			{
				result = (uint)((((long)a << 16) + (b >> 1)) / (long)b);
			}
			if (sign >= 0)
			{
				return (int)result;
			}
			return -(int)result;
		}

		internal static int AlignDown64(int value)
		{
			return value & -64;
		}

		/// <summary>
		/// Rounds to the nearest multiple of 64, so 95 becomes 127 &amp; -64 = 64.
		/// </summary>
		internal static int RoundTo64(int value)
		{
			return value + 32 & -64;
		}

		internal static int AlignUp64(int value)
		{
			return value + 63 & -64;
		}
	}
}
