namespace Formulas
{
	/// <summary>
	/// Reads a cell or range address (A1, $B$2:C3, R1C1, R2C3:R4C5) into an AreaToken; null when
	/// the text is no address or lies outside the sheet.
	/// </summary>
	internal class RangeParser
	{
		internal static AreaToken ParseA1Reference(CalcContext2 context, char[] chars, int start, int length)
		{
			return Parse(context, chars, start, length, false);
		}

		internal static AreaToken ParseR1C1Reference(CalcContext2 context, char[] chars, int start, int length)
		{
			return Parse(context, chars, start, length, true);
		}

		private static AreaToken Parse(CalcContext2 context, char[] chars, int start, int length, bool r1c1)
		{
			int end = start + length;
			int split = -1;
			for (int i = start; i < end; i++)
			{
				if (chars[i] == ':')
				{
					split = i;
					break;
				}
			}
			int[] first = new int[2];
			int[] last = new int[2];
			if (split < 0)
			{
				if (!ReadCell(context, chars, start, end, r1c1, first))
				{
					return null;
				}
				return new AreaToken(null, first[0], first[1], first[0], first[1]);
			}
			if (!ReadCell(context, chars, start, split, r1c1, first) || !ReadCell(context, chars, split + 1, end, r1c1, last))
			{
				return null;
			}
			return new AreaToken(null, System.Math.Min(first[0], last[0]), System.Math.Min(first[1], last[1]), System.Math.Max(first[0], last[0]), System.Math.Max(first[1], last[1]));
		}

		/// <summary>
		/// Reads one address into cell[0] (row) and cell[1] (column), both zero-based.
		/// </summary>
		private static bool ReadCell(CalcContext2 context, char[] chars, int start, int end, bool r1c1, int[] cell)
		{
			int i = start;
			if (r1c1)
			{
				if (i >= end || (chars[i] != 'R' && chars[i] != 'r'))
				{
					return false;
				}
				i++;
				int row = ReadNumber(chars, ref i, end);
				if (i >= end || (chars[i] != 'C' && chars[i] != 'c'))
				{
					return false;
				}
				i++;
				int column = ReadNumber(chars, ref i, end);
				cell[0] = row - 1;
				cell[1] = column - 1;
				return i == end && row > 0 && column > 0 && row - 1 <= context.GetMaxRow() && column - 1 <= context.GetMaxColumn();
			}
			if (i < end && chars[i] == '$')
			{
				i++;
			}
			int letters = 0;
			int columnNumber = 0;
			while (i < end && char.IsLetter(chars[i]) && letters < 3)
			{
				columnNumber = columnNumber * 26 + (char.ToUpperInvariant(chars[i]) - 'A' + 1);
				letters++;
				i++;
			}
			if (letters == 0 || columnNumber < 1 || columnNumber > 26 * 26 * 26)
			{
				return false;
			}
			if (i < end && chars[i] == '$')
			{
				i++;
			}
			int digitsStart = i;
			int rowNumber = ReadNumber(chars, ref i, end);
			if (i != end || i == digitsStart || rowNumber < 1)
			{
				return false;
			}
			cell[0] = rowNumber - 1;
			cell[1] = columnNumber - 1;
			return cell[0] <= context.GetMaxRow() && cell[1] <= context.GetMaxColumn();
		}

		private static int ReadNumber(char[] chars, ref int i, int end)
		{
			int value = 0;
			while (i < end && chars[i] >= '0' && chars[i] <= '9' && value < 10000000)
			{
				value = value * 10 + (chars[i] - '0');
				i++;
			}
			return value;
		}
	}
}
