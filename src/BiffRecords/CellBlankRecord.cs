using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Records;

namespace BiffRecords
{
	/// <summary>
	/// A blank cell (1, or 12 without its column): the cell header every cell record starts with.
	/// </summary>
	internal class CellBlankRecord : BinaryRecord
	{
		internal CellBlankRecord()
		{
			this.Code = 1;
		}

		internal void SetData(bool withColumn, Cell cell, Hashtable styles)
		{
			this.Code = withColumn ? 1 : 12;
			this.ExtraBytes = new byte[withColumn ? 8 : 4];
			CellBlankRecord.WriteHeader(this.ExtraBytes, withColumn, cell, styles);
		}

		/// <summary>
		/// Writes the column (when withColumn) and the 24-bit format index of the cell, and returns
		/// the offset after them.
		/// </summary>
		internal static int WriteHeader(byte[] data, bool withColumn, Cell cell, Hashtable styles)
		{
			int offset = 0;
			if (withColumn)
			{
				Array.Copy(BitConverter.GetBytes(cell.Column), 0, data, 0, 4);
				offset = 4;
			}
			Cell stored = cell.cells.CheckCell(cell.Row, cell.Column);
			int format = CellBlankRecord.GetFormatIndex((stored == null) ? cell.GetStyleIndex() : stored.GetStyleIndex(), styles);
			data[offset] = (byte)format;
			data[offset + 1] = (byte)(format >> 8);
			data[offset + 2] = (byte)(format >> 16);
			return offset + 4;
		}

		/// <summary>
		/// The cell format the styles part gives a style of the workbook; 0 (the default) for a
		/// style it does not list.
		/// </summary>
		internal static int GetFormatIndex(int styleIndex, Hashtable styles)
		{
			if (styles != null && styles.ContainsKey(styleIndex))
			{
				return (int)styles[styleIndex];
			}
			return 0;
		}
	}
}
