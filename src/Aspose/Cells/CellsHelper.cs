using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Aspose.Cells
{
	/// <summary>
	/// Conversions between cell names and indexes, and between dates and the serial numbers cells
	/// hold.
	/// </summary>
	[ComVisible(true)]
	public class CellsHelper
	{
		/// <summary>
		/// Zero-based column 0 is "A", 25 is "Z", 26 is "AA".
		/// </summary>
		public static string ColumnIndexToName(int column)
		{
			if (column < 0)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid column index: " + column);
			}
			StringBuilder name = new StringBuilder();
			column++;
			while (column > 0)
			{
				int digit = (column - 1) % 26;
				name.Insert(0, (char)('A' + digit));
				column = (column - 1) / 26;
			}
			return name.ToString();
		}

		/// <summary>
		/// Zero-based row and column to a name such as "B3".
		/// </summary>
		public static string CellIndexToName(int row, int column)
		{
			if (row < 0)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid row index: " + row);
			}
			return ColumnIndexToName(column) + (row + 1);
		}

		/// <summary>
		/// A name such as "B3" (letters, then a row number from 1) to zero-based indexes.
		/// </summary>
		public static void CellNameToIndex(string cellName, out int row, out int column)
		{
			int[] indexes = null;
			if (cellName != null)
			{
				char[] chars = cellName.ToCharArray();
				indexes = ParseCellReference(chars, 0, chars.Length - 1, false, 1048575, 16383);
			}
			if (indexes == null)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid cell name: " + cellName);
			}
			row = indexes[0];
			column = indexes[1];
		}

		/// <summary>
		/// Parses chars[start..end] as a cell reference, with optional $ before the column letters
		/// and the row number, into {row, column}. With partial set, a part may be missing (as in
		/// "3" or "B") and is given as -1. Returns null when the text is no reference or exceeds
		/// maxRow/maxColumn.
		/// </summary>
		internal static int[] ParseCellReference(char[] chars, int start, int end, bool partial, int maxRow, int maxColumn)
		{
			int i = start;
			if (i <= end && chars[i] == '$')
			{
				i++;
			}
			int column = 0;
			int letters = 0;
			while (i <= end)
			{
				char c = chars[i];
				if (c >= 'a' && c <= 'z')
				{
					c = (char)(c - 32);
				}
				if (c < 'A' || c > 'Z')
				{
					break;
				}
				column = column * 26 + (c - 'A' + 1);
				letters++;
				if (letters > 3)
				{
					return null;
				}
				i++;
			}
			if (i <= end && chars[i] == '$')
			{
				if (letters == 0)
				{
					return null;
				}
				i++;
			}
			long row = 0;
			int digits = 0;
			while (i <= end && chars[i] >= '0' && chars[i] <= '9')
			{
				row = row * 10 + (chars[i] - '0');
				digits++;
				if (digits > 7)
				{
					return null;
				}
				i++;
			}
			if (i <= end)
			{
				return null;
			}
			if (letters == 0 && digits == 0)
			{
				return null;
			}
			if ((letters == 0 || digits == 0) && !partial)
			{
				return null;
			}
			if (digits > 0 && (row < 1 || row - 1 > maxRow))
			{
				return null;
			}
			if (letters > 0 && column - 1 > maxColumn)
			{
				return null;
			}
			return new int[] { digits == 0 ? -1 : (int)(row - 1), letters == 0 ? -1 : column - 1 };
		}

		/// <summary>
		/// Serial date number to a date. In the 1900 system, serial 1 is 1 January 1900 and serial
		/// 60 stands for the 29 February 1900 that never was, so serials below 61 count from
		/// 31 December 1899; in the 1904 system serial 0 is 1 January 1904.
		/// </summary>
		public static DateTime GetDateTimeFromDouble(double doubleValue, bool date1904)
		{
			if (date1904)
			{
				return new DateTime(1904, 1, 1).AddMilliseconds(Math.Round(doubleValue * 86400000.0));
			}
			if (doubleValue < 61.0)
			{
				return new DateTime(1899, 12, 31).AddMilliseconds(Math.Round(doubleValue * 86400000.0));
			}
			return new DateTime(1899, 12, 30).AddMilliseconds(Math.Round(doubleValue * 86400000.0));
		}

		/// <summary>
		/// Date to its serial number, the inverse of GetDateTimeFromDouble.
		/// </summary>
		public static double GetDoubleFromDateTime(DateTime dateTime, bool date1904)
		{
			DateTime origin;
			if (date1904)
			{
				origin = new DateTime(1904, 1, 1);
			}
			else if (dateTime < new DateTime(1900, 3, 1))
			{
				origin = new DateTime(1899, 12, 31);
			}
			else
			{
				origin = new DateTime(1899, 12, 30);
			}
			return (dateTime - origin).Ticks / (double)TimeSpan.TicksPerDay;
		}
	}
}
