using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Formulas;

namespace App.Calculation
{
	/// <summary>
	/// The conditional aggregates SUMIF(S), AVERAGEIF(S) and COUNTIF(S): each range is matched
	/// cell by cell against its operator and criterion, and the cells of the result range at the
	/// positions where every range matches are summed (mode 0), averaged (1) or counted (2).
	/// </summary>
	internal class CriteriaEvaluator
	{
		/// <summary>
		/// One result for one set of criteria. A range is an area (SheetArea), an array or a
		/// single value; ranges of another size than the first give #VALUE!, except the result
		/// range of SUMIF and AVERAGEIF, which takes the first range's size from its top-left cell.
		/// A single value used as a range is a one-cell range.
		/// </summary>
		internal static object Calculate(FormulaNode node, FormulaEvaluator evaluator, WorksheetCollection sheets, Cell cell, object resultRange, object[] ranges, string[] operators, object[] criteria, int mode)
		{
			object[][][] values = new object[ranges.Length][][];
			int rows = 0;
			int columns = 0;
			for (int i = 0; i < ranges.Length; i++)
			{
				if (ranges[i] is ErrorType)
				{
					return ranges[i];
				}
				values[i] = CriteriaEvaluator.GetValues(evaluator, ranges[i], i == 0 ? -1 : rows, columns);
				if (i == 0)
				{
					rows = values[0].Length;
					columns = CriteriaEvaluator.GetColumnCount(values[0]);
				}
				else if (values[i] == null)
				{
					return ErrorType.Value;
				}
			}
			object[][] results = values[0];
			if (mode != 2)
			{
				if (ranges.Length == 1 && resultRange is SheetArea)
				{
					SheetArea sized = (SheetArea)resultRange;
					sized.cellArea.EndRow = sized.cellArea.StartRow + rows - 1;
					sized.cellArea.EndColumn = sized.cellArea.StartColumn + columns - 1;
					resultRange = sized;
				}
				results = CriteriaEvaluator.GetValues(evaluator, resultRange, rows, columns);
				if (results == null)
				{
					return ErrorType.Value;
				}
			}
			double sum = 0.0;
			int count = 0;
			for (int r = 0; r < rows; r++)
			{
				for (int c = 0; c < columns; c++)
				{
					bool matches = true;
					for (int i = 0; i < ranges.Length && matches; i++)
					{
						matches = CriteriaEvaluator.Matches(evaluator.Workbook.Settings, CriteriaEvaluator.GetValue(values[i], r, c), operators[i], criteria[i]);
					}
					if (!matches)
					{
						continue;
					}
					if (mode == 2)
					{
						count++;
						continue;
					}
					object value = CriteriaEvaluator.GetValue(results, r, c);
					if (value is ErrorType)
					{
						return value;
					}
					if (value is double)
					{
						sum += (double)value;
						count++;
					}
				}
			}
			if (mode == 2)
			{
				return (double)count;
			}
			if (mode == 1)
			{
				if (count == 0)
				{
					return ErrorType.Div;
				}
				return sum / count;
			}
			return sum;
		}

		/// <summary>
		/// Array criteria (an array formula, or SUMIF inside SUMPRODUCT): one result for each
		/// criterion, in the criteria's rows and columns; a row left null stays null.
		/// </summary>
		internal static object CalculateArrayCriteria(FormulaEvaluator evaluator, WorksheetCollection sheets, Cell cell, object resultRange, object[] ranges, string[][] operatorRows, object[][] criteriaRows, int mode)
		{
			object[][] results = new object[operatorRows.Length][];
			for (int i = 0; i < operatorRows.Length; i++)
			{
				if (operatorRows[i] == null)
				{
					continue;
				}
				results[i] = new object[operatorRows[i].Length];
				for (int j = 0; j < operatorRows[i].Length; j++)
				{
					results[i][j] = CriteriaEvaluator.Calculate(null, evaluator, sheets, cell, resultRange, ranges, new string[] { operatorRows[i][j] }, new object[] { criteriaRows[i][j] }, mode);
				}
			}
			return results;
		}

		/// <summary>
		/// An error cell matches only a criterion naming that error; text criteria are compared
		/// with their number form too, so "5" matches 5.
		/// </summary>
		private static bool Matches(WorkbookSettings settings, object value, string op, object criterion)
		{
			if (value is ErrorType)
			{
				value = ErrorConverter.ToErrorString((ErrorType)value);
			}
			object numeric = criterion is string ? ValueConverter.ConvertWithSettings((string)criterion, settings) ?? criterion : criterion;
			object result = CriteriaComparer.CompareWithSettings(value, criterion, op, settings, numeric);
			return result is bool && (bool)result;
		}

		/// <summary>
		/// The values of a range as rows of cells; null when rows is not negative and the range
		/// has another number of rows or columns.
		/// </summary>
		private static object[][] GetValues(FormulaEvaluator evaluator, object range, int rows, int columns)
		{
			if (range is SheetArea)
			{
				CellArea area = ((SheetArea)range).cellArea;
				int sheetIndex = ((SheetArea)range).sheetIndex;
				int rowCount = area.EndRow - area.StartRow + 1;
				int columnCount = area.EndColumn - area.StartColumn + 1;
				if (rowCount < 1)
				{
					// The area lies below the sheet's last row, which cut it to no rows.
					return new object[0][];
				}
				if (rows >= 0 && (rows != rowCount || columns != columnCount))
				{
					return null;
				}
				return evaluator.LoadRangeCache(sheetIndex, area.StartRow, area.StartColumn, area.EndRow, area.EndColumn, true, true, true).values;
			}
			if (range is object[][])
			{
				object[][] array = (object[][])range;
				if (rows >= 0 && (rows != array.Length || columns != CriteriaEvaluator.GetColumnCount(array)))
				{
					return null;
				}
				return array;
			}
			return new object[][] { new object[] { range } };
		}

		private static int GetColumnCount(object[][] values)
		{
			int columns = 0;
			foreach (object[] row in values)
			{
				if (row != null && row.Length > columns)
				{
					columns = row.Length;
				}
			}
			return columns;
		}

		private static object GetValue(object[][] values, int row, int column)
		{
			if (row >= values.Length || values[row] == null || column >= values[row].Length)
			{
				return null;
			}
			return values[row][column];
		}
	}
}
