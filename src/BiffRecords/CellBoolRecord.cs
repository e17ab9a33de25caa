using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A boolean cell (4, or 15 without its column).
	/// </summary>
	internal class CellBoolRecord : BinaryRecord
	{
		internal CellBoolRecord()
		{
			this.Code = 4;
		}

		internal void SetData(bool withColumn, Cell cell, Hashtable styles)
		{
			this.Code = withColumn ? 4 : 15;
			this.ExtraBytes = new byte[withColumn ? 9 : 5];
			int offset = CellBlankRecord.WriteHeader(this.ExtraBytes, withColumn, cell, styles);
			if ((bool)cell.cellValue.Value)
			{
				this.ExtraBytes[offset] = 1;
			}
		}
	}
}
