using System;

namespace App.Calculation
{
	/// <summary>
	/// Reads one end of an A1 range reference: a cell ("$B$3"), a whole column ("B") or a whole
	/// row ("3").
	/// </summary>
	internal class CellReferenceParser
	{
		/// <summary>
		/// Reads the text into a zero-based row and column. columnAbsolute and rowAbsolute tell
		/// of $ signs; wholeRow is set when no column is given (column 0), wholeColumn when no row
		/// is given (row 0). With allowPartial false a whole row or column is refused. False when
		/// the text is no reference.
		/// </summary>
		internal static bool CellNameToIndex(string text, out int row, out int column, bool allowPartial, ref bool columnAbsolute, ref bool rowAbsolute, ref bool wholeRow, ref bool wholeColumn)
		{
			row = 0;
			column = 0;
			string name = text.Trim().ToUpperInvariant();
			int i = 0;
			columnAbsolute = i < name.Length && name[i] == '$';
			if (columnAbsolute)
			{
				i++;
			}
			int letters = 0;
			while (i < name.Length && name[i] >= 'A' && name[i] <= 'Z')
			{
				column = column * 26 + (name[i] - 'A' + 1);
				letters++;
				i++;
			}
			if (letters > 3)
			{
				return false;
			}
			rowAbsolute = i < name.Length && name[i] == '$';
			if (rowAbsolute)
			{
				i++;
			}
			int digits = 0;
			while (i < name.Length && name[i] >= '0' && name[i] <= '9' && digits < 8)
			{
				row = row * 10 + (name[i] - '0');
				digits++;
				i++;
			}
			if (i != name.Length || (letters == 0 && digits == 0))
			{
				return false;
			}
			if (letters == 0 && columnAbsolute && !rowAbsolute)
			{
				rowAbsolute = true;
				columnAbsolute = false;
			}
			wholeRow = letters == 0;
			wholeColumn = digits == 0;
			if ((wholeRow || wholeColumn) && !allowPartial)
			{
				return false;
			}
			if (digits > 0 && row < 1)
			{
				return false;
			}
			row = digits == 0 ? 0 : row - 1;
			column = letters == 0 ? 0 : column - 1;
			return true;
		}
	}
}
