using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A value a filter column keeps (167).
	/// </summary>
	internal class FilterValueRecord : BinaryRecord
	{
		internal FilterValueRecord(string value)
		{
			this.Code = 167;
			this.ExtraBytes = new byte[4 + value.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, value);
		}
	}
}
