/*
 * Evaluates the INDEX worksheet function against three kinds of reference: an in-memory jagged
 * object[][] array, a SheetArea that points at worksheet cells, or any other single value.
 * EvaluateIndexArray broadcasts array-valued row and column arguments and calls EvaluateIndex once
 * per element to build a grid of results. EvaluateIndex converts both indices and returns any
 * conversion error first. It then picks a single value, builds a sub-array, or asks the evaluator
 * for a cell or range. When the parent node is OFFSET or the range operator, it instead returns a
 * narrowed SheetArea, so the caller still holds a reference.
 */
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Formulas;

namespace App.Calculation;

internal class IndexFunction
{
	/// <summary>
	/// The result has the broadcast shape. If neither argument is an array, both counts stay 0 and
	/// an empty grid is returned.
	/// </summary>
	internal static object EvaluateIndexArray(FormulaEvaluator evaluator, FormulaNode node, object reference, object rowValue, object columnValue, Workbook workbook, Cell currentCell)
	{
		object[] arguments = new object[2] { rowValue, columnValue };
		object[] broadcast = ArrayFormulaHelper.BroadcastArrays(arguments);
		int rowCount = 0;
		int columnCount = 0;
		object[][] rowArray = null;
		object[][] columnArray = null;
		if (broadcast[0] is object[][]) {
			rowArray = (object[][])broadcast[0];
			rowCount = rowArray.Length;
			columnCount = rowArray[0].Length;
		}
		// When both arguments are arrays, the column array's dimensions are kept and overwrite
		// those taken from the row array.
		if (broadcast[1] is object[][]) {
			columnArray = (object[][])broadcast[1];
			rowCount = columnArray.Length;
			columnCount = columnArray[0].Length;
		}
		object[][] results = new object[rowCount][];
		for (int i = 0; i < rowCount; i++)
		{
			results[i] = new object[columnCount];
			for (int j = 0; j < columnCount; j++)
			{
				// A non-array argument is reused unchanged for every cell, and a null inner row
				// gives a null index.
				object row = ((rowArray == null) ? rowValue : ((rowArray[i] == null) ? null : rowArray[i][j]));
				object column = ((columnArray == null) ? columnValue : ((columnArray[i] == null) ? null : columnArray[i][j]));
				results[i][j] = EvaluateIndex(evaluator, node, reference, row, column, workbook, currentCell);
			}
		}
		return results;
	}

	internal static object EvaluateIndex(FormulaEvaluator evaluator, FormulaNode node, object reference, object rowValue, object columnValue, Workbook workbook, Cell currentCell)
	{
		// The row is converted and checked before the column, so when both are errors the row's
		// error is the one returned.
		rowValue = ValueConverter.ToIndexNumber(rowValue, workbook.Settings);
		if (rowValue != null && rowValue is ErrorType)
		{
			return rowValue;
		}
		columnValue = ValueConverter.ToIndexNumber(columnValue, workbook.Settings);
		if (columnValue != null && columnValue is ErrorType)
		{
			return columnValue;
		}
		if (rowValue is double && columnValue is double)
		{
			if (reference is object[][])
			{
				object[] rows = (object[])reference;
				if (rows.Length == 0)
				{
					return ErrorType.Ref;
				}
				// Indices are 1-based after the decrement below, and 0 selects a whole column or
				// row.
				int index = (int)App.Helpers.ValueConverter.ToDouble(rowValue);
				if (index == 0)
				{
					index = (int)App.Helpers.ValueConverter.ToDouble(columnValue);
					index--;
					object[] row = (object[])rows[0];
					if (index < 0 || index > row.Length - 1)
					{
						// index is -1 only when the column was also 0, so INDEX(array,0,0) returns
						// the whole array. Any other out-of-range column gives #REF!.
						return (index == -1) ? reference : ErrorType.Ref;
					}
					// A one-row array yields the scalar. Otherwise a one-column grid is built:
					// {{1,2},{3,4}} with column 2 gives {{2},{4}}.
					if (rows.Length == 1)
					{
						return row[index];
					}
					object[][] column = new object[rows.Length][];
					for (int i = 0; i < rows.Length; i++)
					{
						row = (object[])rows[i];
						column[i] = new object[1] { row[index] };
					}
					return column;
				}
				index--;
				// On a one-row array, a row index past the end is read as a column position, so
				// {{10,20,30}} with row 3 gives 30.
				if (index > rows.Length - 1)
				{
					if (rows.Length == 1)
					{
						object[] row = (object[])rows[0];
						if (index < row.Length)
						{
							return row[index];
						}
					}
					return ErrorType.Ref;
				}
				if (index >= 0 && index <= rows.Length)
				{
					object value = rows[index];
					rows = (object[])value;
					index = (int)App.Helpers.ValueConverter.ToDouble(columnValue);
					// Column 0 returns the whole chosen row, unwrapped to its single value when it
					// holds only one.
					if (index == 0)
					{
						if (rows.Length == 1)
						{
							return rows[0];
						}
						return new object[1][] { rows };
					}
					index--;
					if (index > rows.Length - 1)
					{
						return ErrorType.Ref;
					}
					// {{1,2},{3,4}} with row 2 and column 1 reaches this line with index 0 on row
					// {3,4} and gives 3.
					return rows[index];
				}
				return ErrorType.Ref;
			}
			if (reference is SheetArea)
			{
				SheetArea area = (SheetArea)reference;
				Cells cells = workbook.Worksheets[area.sheetIndex].Cells;
				CellArea cellArea = area.cellArea;
				int rowIndex = (int)App.Helpers.ValueConverter.ToDouble(rowValue);
				int columnIndex = (int)App.Helpers.ValueConverter.ToDouble(columnValue);
				if (rowIndex == 0)
				{
					int startColumn = 0;
					int endColumn = 0;
					if (columnIndex != 0)
					{
						columnIndex--;
						// Column k selects only the single column StartColumn+k-1, so start and
						// end are the same.
						endColumn = (startColumn = cellArea.StartColumn + columnIndex);
					}
					else
					{
						startColumn = cellArea.StartColumn;
						endColumn = cellArea.EndColumn;
					}
					if (startColumn > cellArea.EndColumn)
					{
						return ErrorType.Ref;
					}
					// For a one-row area only the cell at startColumn is evaluated, even when
					// column 0 asked for every column. An empty cell gives null.
					if (cellArea.StartRow == cellArea.EndRow)
					{
						Cell target = cells.CheckCell(cellArea.StartRow, startColumn);
						if (target != null)
						{
							return evaluator.CalculateCell(target);
						}
						return null;
					}
					// Under OFFSET, the narrowed area is returned so OFFSET can shift a reference
					// rather than values. cellArea is a local copy and must be stored back into
					// area.
					if (node.GetParent() != null && node.GetParent().GetLabel() == "OFFSET")
					{
						cellArea.StartColumn = startColumn;
						cellArea.EndColumn = endColumn;
						area.cellArea = cellArea;
						return area;
					}
					return evaluator.CalculateRange(node, cells.GetWorksheet(), currentCell, cellArea.StartRow, cellArea.EndRow, startColumn, endColumn, false, true);
				}
				if (columnIndex == 0)
				{
					rowIndex--;
					int row = cellArea.StartRow + rowIndex;
					if (row > cellArea.EndRow)
					{
						return ErrorType.Ref;
					}
					if (cellArea.StartColumn == cellArea.EndColumn)
					{
						Cell target = cells.CheckCell(row, cellArea.StartColumn);
						if (target != null)
						{
							return evaluator.CalculateCell(target);
						}
						return null;
					}
					if (node.GetParent() != null && node.GetParent().GetLabel() == "OFFSET")
					{
						cellArea.StartRow = row;
						cellArea.EndRow = row;
						area.cellArea = cellArea;
						return area;
					}
					return evaluator.CalculateRange(node, cells.GetWorksheet(), currentCell, row, row, cellArea.StartColumn, cellArea.EndColumn, false);
				}
				rowIndex--;
				columnIndex--;
				// On a one-row area, a row index above 1 is taken as the column and the given
				// column is discarded: A1:C1 with row 3 and column 1 selects C1.
				if (cellArea.StartRow == cellArea.EndRow && rowIndex > 0)
				{
					columnIndex = rowIndex;
					rowIndex = 0;
				}
				if (cellArea.StartRow + rowIndex <= cellArea.EndRow && cellArea.StartColumn + columnIndex <= cellArea.EndColumn)
				{
					int row = cellArea.StartRow + rowIndex;
					int column = cellArea.StartColumn + columnIndex;
					if (node.GetParent() != null)
					{
						string name = node.GetParent().GetLabel();
						// Parentheses around INDEX are skipped, so the enclosing function decides
						// whether a reference is wanted.
						if (name == "()")
						{
							name = node.GetParent().GetParent().GetLabel();
						}
						// Under OFFSET or ':', the single cell is returned as an area, so INDEX
						// can supply an endpoint of a range.
						if (name != null && (name == "OFFSET" || name == ":"))
						{
							cellArea.StartRow = (cellArea.EndRow = row);
							cellArea.StartColumn = (cellArea.EndColumn = column);
							area.cellArea = cellArea;
							return area;
						}
					}
					Cell target = cells.CheckCell(row, column);
					if (target != null)
					{
						return evaluator.CalculateCell(target);
					}
					return null;
				}
				return ErrorType.Ref;
			}
			// Any other reference is treated as one value, reachable only at row 1, column 1.
			if ((int)App.Helpers.ValueConverter.ToDouble(rowValue) == 1 && (int)App.Helpers.ValueConverter.ToDouble(columnValue) == 1)
			{
				return reference;
			}
			return ErrorType.Ref;
		}
		// Indices that are not double after conversion give #VALUE!.
		return ErrorType.Value;
	}
}
