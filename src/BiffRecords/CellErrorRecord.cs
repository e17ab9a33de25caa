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
	internal class CellErrorRecord : BinaryRecord
	{
		internal CellErrorRecord()
		{
			this.Code = 3;
		}

		internal void SetData(Cell cell, Hashtable styles)
		{
			this.ExtraBytes = new byte[9];
			int offset = CellBlankRecord.WriteHeader(this.ExtraBytes, true, cell, styles);
			this.ExtraBytes[offset] = (byte)cell.cellValue.Value;
		}
	}
}
