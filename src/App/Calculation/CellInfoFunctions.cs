using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// ISERROR and the CELL information types about a cell (FORMAT, CONTENTS, PREFIX, PROTECT,
	/// TYPE, WIDTH, COLOR, PARENTHESES). A null cell is an empty cell with the default style.
	/// </summary>
	internal class CellInfoFunctions
	{
		/// <summary>
		/// ISERROR of an error value: always true.
		/// </summary>
		internal static object smethod_1(ErrorType error)
		{
			return true;
		}

		/// <summary>
		/// ISERROR over an array, entry by entry.
		/// </summary>
		internal static object smethod_0(object[][] values)
		{
			object[][] result = new object[values.Length][];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = new object[values[i] == null ? 0 : values[i].Length];
				for (int j = 0; j < result[i].Length; j++)
				{
					result[i][j] = values[i][j] is ErrorType;
				}
			}
			return result;
		}

		/// <summary>
		/// The code of the cell's number format: G general, F fixed, "," thousands, C currency, P
		/// percent, S scientific, D date and time kinds, followed by the decimals; "-" is appended
		/// when negatives show in colour and "()" when they show in parentheses.
		/// </summary>
		internal static object Format(Cell cell)
		{
			if (cell == null)
			{
				return "G";
			}
			Style style = cell.GetStyle();
			string custom = style.Custom;
			if (custom != null && custom.Length > 0)
			{
				return CustomFormatCode(custom);
			}
			switch (style.Number)
			{
			case 1:
				return "F0";
			case 2:
				return "F2";
			case 3:
				return ",0";
			case 4:
				return ",2";
			case 5:
				return "C0";
			case 6:
				return "C0-";
			case 7:
				return "C2";
			case 8:
				return "C2-";
			case 9:
				return "P0";
			case 10:
				return "P2";
			case 11:
				return "S2";
			case 14:
			case 22:
				return "D4";
			case 15:
				return "D1";
			case 16:
				return "D2";
			case 17:
				return "D3";
			case 18:
				return "D7";
			case 19:
				return "D6";
			case 20:
				return "D9";
			case 21:
				return "D8";
			case 37:
				return ",0";
			case 38:
				return ",0-";
			case 39:
				return ",2";
			case 40:
				return ",2-";
			case 48:
				return "S1";
			}
			return "G";
		}

		internal static object GetContents(Cell cell)
		{
			if (cell == null || cell.Value == null)
			{
				return 0.0;
			}
			return cell.Value;
		}

		/// <summary>
		/// The alignment prefix of a text cell: ' left (or default), " right, ^ centred,
		/// \ filled; "" for anything else.
		/// </summary>
		internal static object GetPrefix(Cell cell)
		{
			if (cell == null || cell.Type != CellValueType.IsString)
			{
				return "";
			}
			switch (cell.GetStyle().HorizontalAlignment)
			{
			case TextAlignmentType.Right:
				return "\"";
			case TextAlignmentType.Center:
				return "^";
			case TextAlignmentType.Fill:
				return "\\";
			}
			return "'";
		}

		internal static object Protect(Cell cell)
		{
			if (cell == null)
			{
				return 1.0;
			}
			return cell.GetStyle().IsLocked ? 1.0 : 0.0;
		}

		/// <summary>
		/// b for an empty cell, l for text, v for any other value.
		/// </summary>
		internal static object GetCellType(Cell cell)
		{
			if (cell == null || cell.Type == CellValueType.IsNull)
			{
				return "b";
			}
			return cell.Type == CellValueType.IsString ? "l" : "v";
		}

		/// <summary>
		/// The column width in characters, rounded half up.
		/// </summary>
		internal static object GetWidth(Cell cell)
		{
			if (cell == null)
			{
				return 8.0;
			}
			return (double)(int)(cell.cells_0.GetColumnWidth(cell.Column) + 0.5);
		}

		/// <summary>
		/// 1 when negative numbers show in colour, else 0.
		/// </summary>
		internal static object GetColor(Cell cell)
		{
			if (cell == null)
			{
				return 0.0;
			}
			string code = Format(cell).ToString();
			return code.EndsWith("-") ? 1.0 : 0.0;
		}

		/// <summary>
		/// 1 when positive numbers (or all) show in parentheses, else 0.
		/// </summary>
		internal static object GetParentheses(Cell cell)
		{
			if (cell == null)
			{
				return 0.0;
			}
			string custom = cell.GetStyle().Custom;
			if (custom == null)
			{
				return 0.0;
			}
			string positive = custom.Split(';')[0];
			return positive.IndexOf('(') != -1 ? 1.0 : 0.0;
		}

		private static string CustomFormatCode(string custom)
		{
			string positive = custom.Split(';')[0];
			string lower = positive.ToLowerInvariant();
			int decimals = 0;
			int point = positive.IndexOf('.');
			if (point != -1)
			{
				for (int i = point + 1; i < positive.Length && (positive[i] == '0' || positive[i] == '#'); i++)
				{
					decimals++;
				}
			}
			string suffix = custom.Split(';').Length > 1 && custom.Split(';')[1].IndexOf('[') != -1 ? "-" : "";
			if (positive.IndexOf('(') != -1)
			{
				suffix += "()";
			}
			if (lower.IndexOf('y') != -1 || lower.IndexOf('d') != -1)
			{
				if (lower.IndexOf('m') != -1 && lower.IndexOf('y') != -1 && lower.IndexOf('d') != -1)
				{
					return "D1";
				}
				return lower.IndexOf('y') != -1 ? "D2" : "D3";
			}
			if (lower.IndexOf('h') != -1 || lower.IndexOf('s') != -1)
			{
				return lower.IndexOf('s') != -1 ? "D6" : "D7";
			}
			if (lower.IndexOf('e') != -1)
			{
				return "S" + decimals + suffix;
			}
			if (positive.IndexOf('%') != -1)
			{
				return "P" + decimals + suffix;
			}
			if (positive.IndexOf('$') != -1)
			{
				return "C" + decimals + suffix;
			}
			if (positive.IndexOf(',') != -1)
			{
				return "," + decimals + suffix;
			}
			if (positive.IndexOf('0') != -1)
			{
				return "F" + decimals + suffix;
			}
			return "G";
		}
	}
}
