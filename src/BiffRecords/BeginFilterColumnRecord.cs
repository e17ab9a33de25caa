using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a filter column (163): the column within the filter range and its button flags.
	/// </summary>
	internal class BeginFilterColumnRecord : BinaryRecord
	{
		internal BeginFilterColumnRecord(FilterColumn filterColumn)
		{
			this.Code = 163;
			this.ExtraBytes = new byte[6];
			Array.Copy(BitConverter.GetBytes(filterColumn.FieldIndex), 0, this.ExtraBytes, 0, 4);
		}
	}
}
