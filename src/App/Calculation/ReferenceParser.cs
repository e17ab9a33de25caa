using System;
using System.Text;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// Turns R1C1 reference text into A1 text.
	/// </summary>
	internal class ReferenceParser
	{
		/// <summary>
		/// The A1 text of an R1C1 reference ("R2C3", "R[-1]C", "Sheet1!R1C1:R2C2") read from the
		/// cell at row and column; absolute parts get $ signs. Text that is no R1C1 reference
		/// comes back as it is.
		/// </summary>
		internal static string R1C1ToA1(string text, int row, int column)
		{
			string prefix = "";
			string body = text;
			int bang = text.LastIndexOf('!');
			if (bang != -1)
			{
				prefix = text.Substring(0, bang + 1);
				body = text.Substring(bang + 1);
			}
			string[] parts = body.Split(':');
			StringBuilder builder = new StringBuilder(prefix);
			for (int i = 0; i < parts.Length; i++)
			{
				string cell = CellText(parts[i].Trim().ToUpperInvariant(), row, column);
				if (cell == null)
				{
					return text;
				}
				if (i > 0)
				{
					builder.Append(':');
				}
				builder.Append(cell);
			}
			return builder.ToString();
		}

		private static string CellText(string part, int row, int column)
		{
			int position = 0;
			bool rowAbsolute;
			int rowIndex = ReadPart(part, ref position, 'R', row, out rowAbsolute);
			bool columnAbsolute;
			int columnIndex = ReadPart(part, ref position, 'C', column, out columnAbsolute);
			if (rowIndex < -1 || columnIndex < -1 || position != part.Length || (rowIndex == -1 && columnIndex == -1))
			{
				return null;
			}
			StringBuilder builder = new StringBuilder();
			if (columnIndex >= 0)
			{
				builder.Append(columnAbsolute ? "$" : "").Append(CellsHelper.ColumnIndexToName(columnIndex));
			}
			if (rowIndex >= 0)
			{
				builder.Append(rowAbsolute ? "$" : "").Append(rowIndex + 1);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reads "R", "R3" or "R[-1]" (or C): the zero-based index, -1 when the part is missing,
		/// -2 when it is malformed or outside the sheet.
		/// </summary>
		private static int ReadPart(string part, ref int position, char letter, int current, out bool absolute)
		{
			absolute = false;
			if (position >= part.Length || part[position] != letter)
			{
				return -1;
			}
			position++;
			if (position < part.Length && part[position] == '[')
			{
				int end = part.IndexOf(']', position);
				int offset;
				if (end == -1 || !int.TryParse(part.Substring(position + 1, end - position - 1), out offset))
				{
					return -2;
				}
				position = end + 1;
				int index = current + offset;
				return index < 0 ? -2 : index;
			}
			int start = position;
			while (position < part.Length && char.IsDigit(part[position]))
			{
				position++;
			}
			if (position == start)
			{
				return current;
			}
			absolute = true;
			int number = int.Parse(part.Substring(start, position - start));
			return number < 1 ? -2 : number - 1;
		}
	}
}
