using System;

namespace App.Calculation
{
	/// <summary>
	/// Reads the row and column of a relative reference token (tRefN, tAreaN) against the cell
	/// it is used from. In the column word, bit 15 marks the row and bit 14 the column as
	/// relative; relative parts are signed offsets that wrap around the sheet.
	/// </summary>
	internal class ReferenceHelper
	{
		/// <summary>
		/// The row stored at offset, moved from baseRow when the flag byte (the column word's
		/// high byte) marks it relative.
		/// </summary>
		internal static int smethod_0(byte[] tokens, int offset, int baseRow, byte flags)
		{
			int row = BitConverter.ToUInt16(tokens, offset);
			if ((flags & 0x80) != 0)
			{
				row = (row + baseRow) & 0xFFFF;
			}
			return row;
		}

		/// <summary>
		/// The column stored at offset, moved from baseColumn when the flag byte marks it
		/// relative.
		/// </summary>
		internal static int smethod_1(byte[] tokens, int offset, int baseColumn, byte flags)
		{
			int column = tokens[offset];
			if ((flags & 0x40) != 0)
			{
				column = (column + baseColumn) & 0xFF;
			}
			return column;
		}
	}
}
