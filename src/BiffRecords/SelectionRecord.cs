using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A selection (152): its pane, active cell and selected areas.
	/// </summary>
	internal class SelectionRecord : BinaryRecord
	{
		internal SelectionRecord()
		{
			this.Code = 152;
		}

		internal void SetData(PaneSelection selection)
		{
			this.ExtraBytes = new byte[20 + selection.areas.Count * 16];
			Array.Copy(BitConverter.GetBytes(selection.int_3), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(selection.int_0), 0, this.ExtraBytes, 4, 4);
			Array.Copy(BitConverter.GetBytes(selection.int_1), 0, this.ExtraBytes, 8, 4);
			Array.Copy(BitConverter.GetBytes(selection.int_2), 0, this.ExtraBytes, 12, 4);
			RecordHelpers.WriteCellAreas(selection.areas, this.ExtraBytes, 16);
		}
	}
}
