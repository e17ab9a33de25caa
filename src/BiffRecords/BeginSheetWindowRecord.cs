using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a sheet window (137): what it shows, its view, top left cell and zoom.
	/// </summary>
	internal class BeginSheetWindowRecord : BinaryRecord
	{
		internal BeginSheetWindowRecord()
		{
			this.Code = 137;
		}

		internal void SetData(Worksheet worksheet)
		{
			this.ExtraBytes = new byte[30];
			// Grid lines, headers, zeros, ruler, outline symbols and the default header colour are
			// shown; the first sheet's window is the selected one.
			int flags = 0x4 | 0x8 | 0x10 | 0x80 | 0x100 | 0x200;
			if (worksheet.Index == 0)
			{
				flags |= 0x40;
			}
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 0, 2);
			int view = (worksheet.ViewType == ViewType.PageLayoutView) ? 2 : 0;
			Array.Copy(BitConverter.GetBytes(view), 0, this.ExtraBytes, 2, 4);
			this.ExtraBytes[14] = 64;
			Array.Copy(BitConverter.GetBytes((ushort)100), 0, this.ExtraBytes, 18, 2);
		}
	}
}
