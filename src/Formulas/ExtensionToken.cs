using System;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// An extended reference token (0x18 with a subtype) naming one cell, such as a column label
	/// reference: its row word follows the subtype, then its column word.
	/// </summary>
	internal class ExtensionToken : RangeValue
	{
		internal ExtensionToken(byte[] data, int position, int length) : base(ArgumentKind.Value, ExtensionToken.ReadCell(data, position))
		{
		}

		private static AreaToken ReadCell(byte[] data, int position)
		{
			int row = BitConverter.ToUInt16(data, position + 2);
			int column = BitConverter.ToUInt16(data, position + 4) & 0x3FFF;
			return new AreaToken(null, row, column, row, column);
		}
	}
}
