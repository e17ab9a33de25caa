using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A pane (151): the split, the top left cell of the lower right pane and the active pane.
	/// </summary>
	internal class PaneRecord : BinaryRecord
	{
		internal PaneRecord()
		{
			this.Code = 151;
		}

		internal void SetData(PaneCollection panes, bool frozen)
		{
			this.ExtraBytes = new byte[29];
			Array.Copy(BitConverter.GetBytes(panes.double_0), 0, this.ExtraBytes, 0, 8);
			Array.Copy(BitConverter.GetBytes(panes.double_1), 0, this.ExtraBytes, 8, 8);
			Array.Copy(BitConverter.GetBytes(panes.int_0), 0, this.ExtraBytes, 16, 4);
			Array.Copy(BitConverter.GetBytes(panes.int_1), 0, this.ExtraBytes, 20, 4);
			Array.Copy(BitConverter.GetBytes(panes.activePane), 0, this.ExtraBytes, 24, 4);
			if (frozen)
			{
				this.ExtraBytes[28] = 1;
			}
		}
	}
}
