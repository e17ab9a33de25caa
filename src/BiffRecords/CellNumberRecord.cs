using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Formatting.Tokens;

namespace BiffRecords
{
	/// <summary>
	/// A number cell (5, or 16 without its column): the value as a double.
	/// </summary>
	internal class CellNumberRecord : BinaryRecord
	{
		internal CellNumberRecord()
		{
			this.Code = 5;
		}

		internal void SetData(bool withColumn, Cell cell, Hashtable styles)
		{
			this.Code = withColumn ? 5 : 16;
			this.ExtraBytes = new byte[withColumn ? 16 : 12];
			int offset = CellBlankRecord.WriteHeader(this.ExtraBytes, withColumn, cell, styles);
			object value = cell.cellValue.Value;
			double number = (cell.cellValue.Type == CellValueType2.Integer) ? CompactNumber.ToDouble((int)value) : Convert.ToDouble(value);
			Array.Copy(BitConverter.GetBytes(number), 0, this.ExtraBytes, offset, 8);
		}
	}
}
