/*
 * Unboxes objects to double, int or bool, which throws InvalidCastException when the boxed type
 * differs, and narrows double to int and int to short, or boxes a byte.
 */
namespace App.Helpers
{
	internal class ValueConverter
	{
		internal static double ToDouble(object value)
		{
			return (double)value;
		}

		internal static int ToInt(object value)
		{
			return (int)value;
		}

		internal static bool ToBool(object value)
		{
			return (bool)value;
		}

		internal static int DoubleToInt(double value)
		{
			return (int)value;
		}

		internal static short IntToShort(int value)
		{
			return (short)value;
		}

		internal static object ByteToObject(byte value)
		{
			return value;
		}
	}
}
