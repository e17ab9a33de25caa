using System;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// An extended reference token (0x18, subtype 0x19) naming an area: first and last row, then
	/// first and last column words.
	/// </summary>
	internal class ArrayExtensionToken : RangeValue
	{
		internal ArrayExtensionToken(byte[] data, int position) : base(ArgumentKind.Value, ArrayExtensionToken.ReadArea(data, position))
		{
		}

		private static AreaToken ReadArea(byte[] data, int position)
		{
			int firstRow = BitConverter.ToUInt16(data, position + 2);
			int lastRow = BitConverter.ToUInt16(data, position + 4);
			int firstColumn = BitConverter.ToUInt16(data, position + 6) & 0x3FFF;
			int lastColumn = BitConverter.ToUInt16(data, position + 8) & 0x3FFF;
			return new AreaToken(null, firstRow, firstColumn, lastRow, lastColumn);
		}
	}
}
