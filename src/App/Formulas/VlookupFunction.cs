using System;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;

namespace App.Formulas
{
	/// <summary>
	/// VLOOKUP: finds the lookup value in the first column of a table and gives the entry of the
	/// asked column in that row; HLOOKUP does the same across the first row.
	/// </summary>
	internal class VlookupFunction
	{
		internal static object Evaluate(FormulaEvaluator evaluator, FormulaNode node, Cell cell)
		{
			return TableLookup(evaluator, node, cell, false);
		}

		/// <summary>
		/// The lookup by rows (VLOOKUP) or, when horizontal, by columns (HLOOKUP). An exact match
		/// (fourth argument FALSE) compares text without case and with * and ? wildcards; an
		/// approximate one takes the last key not above the value in an ascending first column.
		/// #N/A when nothing matches, #VALUE! for an index below 1, #REF! beyond the table.
		/// </summary>
		internal static object TableLookup(FormulaEvaluator evaluator, FormulaNode node, Cell cell, bool horizontal)
		{
			Workbook workbook = evaluator.Workbook;
			object value = evaluator.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (value is object[][])
			{
				value = ((object[][])value)[0][0];
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (value == null)
			{
				return ErrorType.NA;
			}
			if (value is DateTime)
			{
				value = CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904);
			}
			object table = evaluator.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (table is ErrorType)
			{
				return table;
			}
			object[][] data;
			if (table is SheetArea)
			{
				SheetArea area = (SheetArea)table;
				data = evaluator.LoadRangeCache(area.sheetIndex, area.Area.StartRow, area.Area.StartColumn, area.Area.EndRow, area.Area.EndColumn, true, true, false).values;
			}
			else if (table is object[][])
			{
				data = (object[][])table;
			}
			else
			{
				return ErrorType.NA;
			}
			object indexValue = ValueConverter.NormalizeValue(evaluator.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
			if (!(indexValue is double))
			{
				return indexValue;
			}
			int index = (int)(double)indexValue;
			if (index < 1)
			{
				return ErrorType.Value;
			}
			bool approximate = true;
			if (node.GetChildren().Count > 3)
			{
				object flag = ValueConverter.ConditionToBoolean(evaluator.EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
				if (flag is ErrorType)
				{
					return flag;
				}
				approximate = (bool)flag;
			}
			int width = 0;
			foreach (object[] row in data)
			{
				if (row != null)
				{
					width = Math.Max(width, row.Length);
				}
			}
			int count = horizontal ? width : data.Length;
			int depth = horizontal ? data.Length : width;
			if (index > depth)
			{
				return ErrorType.Ref;
			}
			int found = -1;
			for (int i = 0; i < count; i++)
			{
				object key = Resolve(evaluator, Entry(data, horizontal, i, 0));
				int comparison = Compare(key, value, !approximate);
				if (comparison == 0)
				{
					found = i;
					if (!approximate)
					{
						break;
					}
				}
				else if (approximate && comparison != 2)
				{
					if (comparison < 0)
					{
						found = i;
					}
					else
					{
						break;
					}
				}
			}
			if (found < 0)
			{
				return ErrorType.NA;
			}
			object result = Resolve(evaluator, Entry(data, horizontal, found, index - 1));
			return result == null ? 0.0 : result;
		}

		private static object Entry(object[][] data, bool horizontal, int position, int offset)
		{
			int row = horizontal ? offset : position;
			int column = horizontal ? position : offset;
			if (row >= data.Length || data[row] == null || column >= data[row].Length)
			{
				return null;
			}
			return data[row][column];
		}

		private static object Resolve(FormulaEvaluator evaluator, object item)
		{
			return item is Cell ? evaluator.CalculateCell((Cell)item) : item;
		}

		/// <summary>
		/// -1, 0 or 1 for a key below, equal to or above the value; 2 for keys of another kind
		/// (numbers, text, logicals and empty entries never meet).
		/// </summary>
		private static int Compare(object key, object value, bool exact)
		{
			if (key is double && value is double)
			{
				return ((double)key).CompareTo((double)value);
			}
			if (key is string && value is string)
			{
				if (exact)
				{
					return App.Helpers.StringHelper.MatchWildcard((string)value, (string)key, true) == 0 ? 0 : 2;
				}
				return Math.Sign(string.Compare((string)key, (string)value, StringComparison.OrdinalIgnoreCase));
			}
			if (key is bool && value is bool)
			{
				return ((bool)key).CompareTo((bool)value);
			}
			return 2;
		}
	}
}
