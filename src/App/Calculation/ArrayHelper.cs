using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// Shapes of the evaluator's arrays (object[][], row by row).
	/// </summary>
	internal class ArrayHelper
	{
		/// <summary>
		/// A rectangular copy: every row as wide as the widest, a missing row or entry as null.
		/// </summary>
		internal static object[][] Normalize(object[][] rows)
		{
			int width = 0;
			foreach (object[] row in rows)
			{
				if (row != null)
				{
					width = Math.Max(width, row.Length);
				}
			}
			object[][] result = new object[rows.Length][];
			for (int i = 0; i < rows.Length; i++)
			{
				result[i] = new object[width];
				if (rows[i] != null)
				{
					Array.Copy(rows[i], result[i], rows[i].Length);
				}
			}
			return result;
		}

		/// <summary>
		/// A copy of the rows (a missing row stays null).
		/// </summary>
		internal static object[][] CopyRows(object[][] rows)
		{
			object[][] copy = new object[rows.Length][];
			for (int i = 0; i < rows.Length; i++)
			{
				if (rows[i] != null)
				{
					copy[i] = (object[])rows[i].Clone();
				}
			}
			return copy;
		}

		/// <summary>
		/// Brings two operands of an array operation to one shape: a single value, row or column
		/// is repeated along the other operand; otherwise both take the larger size and the
		/// entries one side lacks are #N/A.
		/// </summary>
		internal static void ExpandToSameShape(ref object left, ref object right)
		{
			object[][] first = Normalize(ToRows(left));
			object[][] second = Normalize(ToRows(right));
			int rows = Math.Max(first.Length, second.Length);
			int columns = Math.Max(Width(first), Width(second));
			left = Expand(first, rows, columns);
			right = Expand(second, rows, columns);
		}

		private static object[][] ToRows(object value)
		{
			if (value is object[][])
			{
				return (object[][])value;
			}
			return new object[][] { new object[] { value } };
		}

		private static int Width(object[][] rows)
		{
			return rows.Length == 0 ? 0 : rows[0].Length;
		}

		private static object[][] Expand(object[][] source, int rows, int columns)
		{
			int sourceRows = source.Length;
			int sourceColumns = Width(source);
			object[][] result = new object[rows][];
			for (int i = 0; i < rows; i++)
			{
				result[i] = new object[columns];
				for (int j = 0; j < columns; j++)
				{
					int row = sourceRows == 1 ? 0 : i;
					int column = sourceColumns == 1 ? 0 : j;
					if (row < sourceRows && column < sourceColumns)
					{
						result[i][j] = source[row][column];
					}
					else
					{
						result[i][j] = ErrorType.NA;
					}
				}
			}
			return result;
		}
	}
}
