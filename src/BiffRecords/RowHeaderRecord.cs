using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A row header (0): row, format, height, flags and the one column span its cells take.
	/// </summary>
	internal class RowHeaderRecord : BinaryRecord
	{
		internal RowHeaderRecord()
		{
			this.Code = 0;
		}

		internal void SetData(RowData rowData, int firstColumn, int lastColumn, Hashtable styles)
		{
			this.ExtraBytes = new byte[25];
			CellFormat format = rowData.GetFormat(new CellFormat(), 15);
			Array.Copy(BitConverter.GetBytes(rowData.Capacity()), 0, this.ExtraBytes, 0, 4);
			int height = format.IsDefaultHeightMatched() ? 300 : format.Height;
			Array.Copy(BitConverter.GetBytes((ushort)height), 0, this.ExtraBytes, 8, 2);
			int flags = format.OutlineLevel() & 7;
			if (format.IsCollapsed())
			{
				flags |= 8;
			}
			if (format.IsHidden())
			{
				flags |= 0x10;
			}
			if (!format.IsDefaultHeightMatched())
			{
				flags |= 0x20;
			}
			this.ExtraBytes[11] = (byte)flags;
			Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 13, 4);
			Array.Copy(BitConverter.GetBytes(firstColumn), 0, this.ExtraBytes, 17, 4);
			Array.Copy(BitConverter.GetBytes(lastColumn), 0, this.ExtraBytes, 21, 4);
		}
	}
}
