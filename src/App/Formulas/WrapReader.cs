/*
 * Reads a 16-bit or 8-bit value that is plain when its flag bit is clear. When the bit is set, the
 * value is added to a base and wrapped back into the type's unsigned range.
 */
using System;

namespace App.Formulas
{
	internal class WrapReader
	{
		internal static int ReadWrappedUInt16(byte[] data, int offset, int baseValue, byte flags)
		{
			if ((flags & 0x80) == 0)
			{
				return BitConverter.ToUInt16(data, offset);
			}
			// The stored value is signed here, so a value of -1 with base 0 gives -1, which wraps
			// to 65535.
			short value = BitConverter.ToInt16(data, offset);
			int result = value + baseValue;
			// With base 65535 and a stored 2, the sum 65537 wraps to 1.
			if (result > 65535)
			{
				result = result - 65535 - 1;
			}
			else if (result < 0)
			{
				result = result + 65535 + 1;
			}
			return result;
		}

		internal static int ReadWrappedByte(byte[] data, int offset, int baseValue, byte flags)
		{
			if ((flags & 0x40) == 0)
			{
				return data[offset] & 0xFF;
			}
			int value = data[offset] & 0xFF;
			int result = value + baseValue;
			// With base 250 and a byte of 10, the sum 260 wraps to 4.
			if (result > 255)
			{
				result = result - 255 - 1;
			}
			return result;
		}
	}
}
