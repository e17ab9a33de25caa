using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Formatting.Tokens;

namespace BiffRecords
{
	/// <summary>
	/// A string cell (6, or 17 without its column): the text in place after the cell header.
	/// </summary>
	internal class CellStringRecord : BinaryRecord
	{
		internal CellStringRecord()
		{
			this.Code = 6;
		}

		internal void SetData(bool withColumn, Cell cell, Hashtable styles)
		{
			this.Code = withColumn ? 6 : 17;
			object value = cell.cellValue.Value;
			string text = (value is TextValue) ? ((TextValue)value).Text : Convert.ToString(value);
			this.ExtraBytes = new byte[(withColumn ? 8 : 4) + 4 + text.Length * 2];
			int offset = CellBlankRecord.WriteHeader(this.ExtraBytes, withColumn, cell, styles);
			RecordHelpers.WriteString(this.ExtraBytes, offset, text);
		}
	}
}
