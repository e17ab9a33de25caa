using System;

namespace App.Calculation
{
	/// <summary>
	/// Reads the row and column of a relative reference token (tRefN, tAreaN) against the cell
	/// it is used from. In the column word, bit 15 marks the row and bit 14 the column as
	/// relative; relative parts are signed offsets that wrap around the sheet.
	/// </summary>
	internal class ReferenceHelper
	{
		/// <summary>
		/// The row stored at offset, moved from baseRow when the flag byte (the column word's
		/// high byte) marks it relative.
		/// </summary>
		internal static int ReadRow(byte[] tokens, int offset, int baseRow, byte flags)
		{
			int row = BitConverter.ToUInt16(tokens, offset);
			if ((flags & 0x80) != 0)
			{
				row = (row + baseRow) & 0xFFFF;
			}
			return row;
		}

		/// <summary>
		/// The column stored at offset, moved from baseColumn when the flag byte marks it
		/// relative.
		/// </summary>
		internal static int ReadColumn(byte[] tokens, int offset, int baseColumn, byte flags)
		{
			int column = tokens[offset];
			if ((flags & 0x40) != 0)
			{
				column = (column + baseColumn) & 0xFF;
			}
			return column;
		}

		/// <summary>
		/// Whether the formula tokens start..end (-1: all) reference a cell of area on their own
		/// sheet (tRef, tArea; relative tokens taken from row and column); found tells. The result
		/// is true when such a reference starts after the cell at row and column, so the area is
		/// best walked from its end.
		/// </summary>
		internal static bool FindReferenceToArea(byte[] tokens, int start, int end, int row, int column, Aspose.Cells.CellArea area, out bool found)
		{
			found = false;
			bool after = false;
			int position = start < 0 ? 0 : start;
			int last = end < 0 ? tokens.Length - 1 : end;
			while (position <= last && position < tokens.Length)
			{
				int code = tokens[position] < 0x20 ? tokens[position] : (tokens[position] & 0x1F) | 0x20;
				int firstRow = -1;
				int firstColumn = 0;
				int lastRow = 0;
				int lastColumn = 0;
				switch (code)
				{
					case 0x24:
						firstRow = lastRow = BitConverter.ToUInt16(tokens, position + 1);
						firstColumn = lastColumn = tokens[position + 3];
						break;
					case 0x2C:
						firstRow = lastRow = ReadRow(tokens, position + 1, row, tokens[position + 4]);
						firstColumn = lastColumn = ReadColumn(tokens, position + 3, column, tokens[position + 4]);
						break;
					case 0x25:
						firstRow = BitConverter.ToUInt16(tokens, position + 1);
						lastRow = BitConverter.ToUInt16(tokens, position + 3);
						firstColumn = tokens[position + 5];
						lastColumn = tokens[position + 7];
						break;
					case 0x2D:
						firstRow = ReadRow(tokens, position + 1, row, tokens[position + 6]);
						lastRow = ReadRow(tokens, position + 3, row, tokens[position + 8]);
						firstColumn = ReadColumn(tokens, position + 5, column, tokens[position + 6]);
						lastColumn = ReadColumn(tokens, position + 7, column, tokens[position + 8]);
						break;
				}
				if (firstRow >= 0 && firstRow <= area.EndRow && lastRow >= area.StartRow && firstColumn <= area.EndColumn && lastColumn >= area.StartColumn)
				{
					found = true;
					after |= firstRow > row || (firstRow == row && firstColumn > column);
				}
				position += global::Formulas.FormulaManager.GetTokenLength(tokens, position);
			}
			return after;
		}
	}
}
