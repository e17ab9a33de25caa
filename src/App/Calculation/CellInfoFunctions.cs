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
		internal static object IsErrorOfError(ErrorType error)
		{
			return true;
		}

		/// <summary>
		/// ISERROR over an array, entry by entry.
		/// </summary>
		internal static object IsErrorOfArray(object[][] values)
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
		/// The code of the cell's number format, as Formulas.CellFormatHelper gives it: G general,
		/// F fixed, "," thousands, C currency, P percent, S scientific, D date and time kinds,
		/// followed by the decimals, "-" when negatives show in colour and "()" when positives show
		/// in parentheses.
		/// </summary>
		internal static object Format(Cell cell)
		{
			if (cell == null)
			{
				return "G";
			}
			return global::Formulas.CellFormatHelper.GetFormat(cell.cells, cell.Row, cell.Column, Context(cell));
		}

		/// <summary>
		/// A context over the cell's workbook, for CellFormatHelper's number-format reading.
		/// </summary>
		private static global::Formulas.CalcContext2 Context(Cell cell)
		{
			Workbook workbook = cell.cells.GetWorkbook();
			return new global::Formulas.CalcContext2(workbook, workbook.Settings.GetCulture(), null);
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
		/// The alignment prefix of a text cell: ' left (or general), " right, ^ centred, \ filled;
		/// "" for anything else.
		/// </summary>
		internal static object GetPrefix(Cell cell)
		{
			if (cell == null)
			{
				return "";
			}
			return global::Formulas.CellFormatHelper.GetAlignmentMark(cell.cells, cell.Row, cell.Column, null);
		}

		internal static object Protect(Cell cell)
		{
			if (cell == null)
			{
				return 1.0;
			}
			return global::Formulas.CellFormatHelper.GetLockedFlag(cell.cells, cell.Row, cell.Column, null);
		}

		/// <summary>
		/// b for an empty cell, l for text, v for any other value.
		/// </summary>
		internal static object GetCellType(Cell cell)
		{
			if (cell == null)
			{
				return "b";
			}
			return global::Formulas.CellFormatHelper.GetCellTypeMark(cell.cells, cell.Row, cell.Column, null);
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
			return (double)(int)(cell.cells.GetColumnWidth(cell.Column) + 0.5);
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
			return global::Formulas.CellFormatHelper.GetColor(cell.cells, cell.Row, cell.Column, Context(cell));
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
			return global::Formulas.CellFormatHelper.GetParenthesesFlag(cell.cells, cell.Row, cell.Column, Context(cell));
		}
	}
}
