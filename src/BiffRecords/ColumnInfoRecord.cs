using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// Column settings (60) over a run of columns: width in 1/256 characters, format and flags.
	/// </summary>
	internal class ColumnInfoRecord : BinaryRecord
	{
		internal ColumnInfoRecord()
		{
			this.Code = 60;
		}

		/// <summary>
		/// The width is written with the padding (in 256ths of a character) the sheet adds to each
		/// column, as the file's widths include it.
		/// </summary>
		internal void SetData(Column column, int lastColumn, int padding, Hashtable styles)
		{
			this.ExtraBytes = new byte[18];
			Array.Copy(BitConverter.GetBytes(column.Index), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(lastColumn), 0, this.ExtraBytes, 4, 4);
			Array.Copy(BitConverter.GetBytes(column.GetWidthIn256ths() + padding), 0, this.ExtraBytes, 8, 4);
			Array.Copy(BitConverter.GetBytes(CellBlankRecord.GetFormatIndex(15, styles)), 0, this.ExtraBytes, 12, 4);
			int flags = 0;
			if (column.IsHidden)
			{
				flags |= 1;
			}
			if (column.HasCustomWidth())
			{
				flags |= 2;
			}
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 16, 2);
		}
	}
}
