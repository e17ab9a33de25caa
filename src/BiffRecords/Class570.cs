using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An error cell (3): the error code after the cell header.
	/// </summary>
	internal class Class570 : BinaryRecord
	{
		internal Class570()
		{
			this.Code = 3;
		}

		internal void method_1(Cell cell, Hashtable styles)
		{
			this.ExtraBytes = new byte[9];
			int offset = Class568.WriteHeader(this.ExtraBytes, true, cell, styles);
			this.ExtraBytes[offset] = (byte)cell.class972_0.Value;
		}
	}
}
