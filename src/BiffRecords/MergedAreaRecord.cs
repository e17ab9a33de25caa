using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A merged area (176).
	/// </summary>
	internal class MergedAreaRecord : BinaryRecord
	{
		internal MergedAreaRecord(CellArea area)
		{
			this.Code = 176;
			this.ExtraBytes = new byte[16];
			RecordHelpers.WriteCellArea(area, this.ExtraBytes, 0);
		}
	}
}
