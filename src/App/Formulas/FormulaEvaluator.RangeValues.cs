/*
 * Evaluates spreadsheet references inside a parsed formula tree according to the function that
 * consumes them, which is the label of the reference node's parent. CalculateRange handles a
 * rectangular reference. It chooses between array mode, implicit intersection to one cell through
 * ResolveFunctionValue, and handling per function. That handling either aggregates the range on
 * the spot, returns a SheetArea descriptor for the parent function, or builds a double matrix
 * through one of the Collect helpers. Labels it does not handle fall back to ResolveRangeValue,
 * which returns cached range values. Cells are visited through row and column cursors, and each
 * visited cell is calculated with CalculateCell.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Layout;
using App.Calculation;
using App.Web;

namespace App.Formulas;

internal partial class FormulaEvaluator
{
	/// <summary>
	/// Produces the value of the single cell at row and column as the parent function sees it.
	/// Position functions get numbers, area arguments get a one-cell SheetArea, and other functions
	/// get the calculated value, each handling a missing cell in its own way. Row and column are
	/// zero-based, so COLUMN at column 2 yields 3.0. A node without a parent takes the plain path
	/// at the end.
	/// </summary>
	private object ResolveFunctionValue(FormulaNode node, Worksheet sheet, Cell callerCell, int row, int column)
	{
		if (node != null && node.GetParent() != null)
		{
			switch (node.GetParent().GetLabel())
			{
			case "CELL":
				// Only the second CELL argument becomes a one-cell area; the first falls out of
				// the switch to the generic read below.
				if (node.GetParent().GetChildren()[1] == node)
				{
					SheetArea cellResult = default(SheetArea);
					cellResult.cellArea.StartRow = row;
					cellResult.cellArea.EndRow = row;
					cellResult.cellArea.StartColumn = column;
					cellResult.cellArea.EndColumn = column;
					cellResult.sheetIndex = sheet.Index;
					return cellResult;
				}
				break;
			case "COLUMN":
				return (double)(column + 1);
			case "ROW":
				return (double)(row + 1);
			case "COLUMNS":
			case "ROWS":
				// A single cell always spans one row and one column.
				return 1.0;
			case "OFFSET":
			case ":":
			{
				SheetArea result = default(SheetArea);
				result.cellArea.StartRow = row;
				result.cellArea.EndRow = row;
				result.cellArea.StartColumn = column;
				result.cellArea.EndColumn = column;
				// Unlike the CELL case, this descriptor also carries bookIndex and the worksheet,
				// which later code may read.
				result.bookIndex = Workbook.Worksheets.GetSelfBookIndex();
				result.sheetIndex = sheet.Index;
				result.worksheet = sheet;
				return result;
			}
			case "GETPIVOTDATA":
				// The worksheet is set here because EvaluatePivotData reads it from the area of
				// the second argument.
				if (node.GetParent().GetChildren()[1] == node)
				{
					SheetArea pivotResult = default(SheetArea);
					pivotResult.cellArea.StartRow = row;
					pivotResult.cellArea.EndRow = row;
					pivotResult.cellArea.StartColumn = column;
					pivotResult.cellArea.EndColumn = column;
					pivotResult.sheetIndex = sheet.Index;
					pivotResult.bookIndex = Workbook.Worksheets.GetSelfBookIndex();
					pivotResult.worksheet = sheet;
					return pivotResult;
				}
				break;
			case "CONCATENATE":
			{
				Cell textCell = sheet.Cells.Rows.Accessor.GetCell(row, column);
				// ApplyRangeShift runs before the null check, so it is applied for missing cells
				// too; every read path in this method does the same.
				ApplyRangeShift(callerCell, sheet.Index, row, column);
				if (textCell == null)
				{
					return null;
				}
				object textValue = CalculateCell(textCell);
				if (textValue == null)
				{
					return null;
				}
				return textValue;
			}
			case "COUNT":
			case "COUNTA":
			{
				// A missing or null cell counts 0. COUNTA counts any other value as 1, and COUNT
				// only a boxed double, so the text "abc" gives 1.0 for COUNTA and 0.0 for COUNT.
				Cell countCell = sheet.Cells.Rows.Accessor.GetCell(row, column);
				ApplyRangeShift(callerCell, sheet.Index, row, column);
				if (countCell == null)
				{
					return 0.0;
				}
				object countValue = CalculateCell(countCell);
				if (countValue == null)
				{
					return 0.0;
				}
				if (node.GetParent().GetLabel() == "COUNTA")
				{
					return 1.0;
				}
				if (Type.GetTypeCode(countValue.GetType()) != TypeCode.Double)
				{
					return 0.0;
				}
				return 1.0;
			}
			case "IF":
			case "OR":
			{
				Cell conditionCell = sheet.Cells.Rows.Accessor.GetCell(row, column);
				ApplyRangeShift(callerCell, sheet.Index, row, column);
				if (conditionCell == null)
				{
					return null;
				}
				object conditionValue = CalculateCell(conditionCell);
				// IF arguments after the condition are returned unconverted; only the condition of
				// IF and every OR argument go through the truth test below.
				if (node.GetParent().GetLabel() == "IF" && node.GetParent().GetChildren()[0] != node)
				{
					return conditionValue;
				}
				// For the condition, an empty cell is false and errors pass through. A nonzero
				// number is true. Text is true or false only if it reads TRUE or FALSE in any
				// case; any other text gives #VALUE! for IF and null for OR.
				if (conditionValue == null)
				{
					return false;
				}
				if (conditionValue is ErrorType)
				{
					return conditionValue;
				}
				if (Type.GetTypeCode(conditionValue.GetType()) == TypeCode.Double)
				{
					double number = (double)conditionValue;
					// A number whose magnitude is below double.Epsilon counts as zero and so as
					// false; 0.5 is true.
					if (Math.Abs(number) < double.Epsilon)
					{
						return false;
					}
					return true;
				}
				if (Type.GetTypeCode(conditionValue.GetType()) == TypeCode.Boolean)
				{
					return (bool)conditionValue;
				}
				switch (conditionValue.ToString().ToUpper())
				{
				case "TRUE":
					return true;
				case "FALSE":
					return false;
				}
				return node.GetParent().GetLabel() == "IF" ? (object)ErrorType.Value : null;
			}
			case "ISBLANK":
			{
				Cell blankCell = sheet.Cells.Rows.Accessor.GetCell(row, column);
				ApplyRangeShift(callerCell, sheet.Index, row, column);
				// A cell whose Type is const_0 is treated the same as a missing cell and gives
				// null.
				if (blankCell == null || blankCell.cellValue.Type == CellValueType2.const_0)
				{
					return null;
				}
				object blankValue = CalculateCell(blankCell);
				if (blankValue == null)
				{
					return null;
				}
				return blankValue;
			}
			}
			// Functions not matched above, and CELL or GETPIVOTDATA arguments other than the
			// second, read the cell value, with a const_0 cell giving null as ISBLANK does.
			Cell otherCell = sheet.Cells.Rows.Accessor.GetCell(row, column);
			ApplyRangeShift(callerCell, sheet.Index, row, column);
			if (otherCell == null || otherCell.cellValue.Type == CellValueType2.const_0)
			{
				return null;
			}
			return CalculateCell(otherCell);
		}
		// Without a parent function, a missing cell or a null value gives null and anything else
		// is the calculated value.
		Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
		ApplyRangeShift(callerCell, sheet.Index, row, column);
		if (cell == null)
		{
			return null;
		}
		object obj = CalculateCell(cell);
		if (obj == null)
		{
			return null;
		}
		return obj;
	}

	/// <summary>
	/// Builds a rows-by-columns matrix of doubles, zero-filled by allocation. With fillBlanks
	/// false, any of these returns #VALUE!: a row without a column cursor, a skipped column, a null
	/// value, or columns left unvisited at a row's end. With fillBlanks true they become 0. With
	/// ignoreErrors false, an error value is returned as it is and a value that is neither a number
	/// nor a date gives #VALUE!. With ignoreErrors true both become 0. Dates become serial numbers
	/// using the workbook's 1904 setting.
	/// </summary>
	private object CollectLinestMatrix(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn, bool ignoreErrors, bool fillBlanks)
	{
		double[][] array = new double[endRow - startRow + 1][];
		for (int i = 0; i <= endRow - startRow; i++)
		{
			array[i] = new double[endColumn - startColumn + 1];
		}
		IRowEnumerator rowEnumerator = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
		while (rowEnumerator.MoveNext())
		{
			Row row = rowEnumerator.CurrentRow();
			// Row.Index is absolute, so subtracting startRow maps it into the matrix; rows the
			// enumerator does not yield keep their zeros.
			double[] rowValues = array[row.Index - startRow];
			ICellEnumerator cellEnumerator = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
			if (cellEnumerator == null)
			{
				if (!fillBlanks)
				{
					return ErrorType.Value;
				}
				continue;
			}
			// column is the next sheet column expected, so a gap before a cell can be detected.
			int column = startColumn;
			int cellColumn;
			while ((cellColumn = cellEnumerator.MoveNext()) >= 0)
			{
				Cell cell = new Cell(row, cellColumn);
				// Example: for range columns 2 to 4 with cells only at 2 and 4, reaching the cell
				// at 4 while column is 3 writes 0 at offset 1 when fillBlanks allows it.
				if (cell.Column > column)
				{
					if (!fillBlanks)
					{
						return ErrorType.Value;
					}
					for (; column < cell.Column; column++)
					{
						rowValues[column - startColumn] = 0.0;
					}
				}
				object obj = CalculateCell(cell);
				if (obj == null)
				{
					if (!fillBlanks)
					{
						return ErrorType.Value;
					}
					rowValues[column - startColumn] = 0.0;
				}
				else if (obj is ErrorType)
				{
					if (!ignoreErrors)
					{
						return obj;
					}
					rowValues[column - startColumn] = 0.0;
				}
				else
				{
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.Double:
						rowValues[column - startColumn] = (double)obj;
						break;
					case TypeCode.DateTime:
						rowValues[column - startColumn] = Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)obj, Workbook.Settings.Date1904);
						break;
					default:
						if (!ignoreErrors)
						{
							return ErrorType.Value;
						}
						rowValues[column - startColumn] = 0.0;
						break;
					}
				}
				column++;
			}
			// Cells missing at the end of a row are handled here. If the last cell sits at column
			// 3 of a range ending at 4, column stops at 4 and that slot is zero-filled.
			if (column <= endColumn)
			{
				if (!fillBlanks)
				{
					return ErrorType.Value;
				}
				for (; column <= endColumn; column++)
				{
					rowValues[column - startColumn] = 0.0;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Builds the double matrix for a SUMPRODUCT argument. Missing cells, nulls, text and booleans
	/// stay 0, dates become serial numbers, and the first error met is returned instead of the
	/// matrix. Unlike the LINEST helper, a gap never gives #VALUE!.
	/// </summary>
	private object CollectSumProductArray(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn)
	{
		double[][] array = new double[endRow - startRow + 1][];
		for (int i = 0; i <= endRow - startRow; i++)
		{
			array[i] = new double[endColumn - startColumn + 1];
		}
		IRowEnumerator rowEnumerator = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
		while (rowEnumerator.MoveNext())
		{
			Row row = rowEnumerator.CurrentRow();
			double[] rowValues = array[row.Index - startRow];
			ICellEnumerator cellEnumerator = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
			if (cellEnumerator != null)
			{
				int cellColumn;
				while ((cellColumn = cellEnumerator.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, cellColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						// As in every scanning loop here, the row enumerator is resynced after a
						// formula cell is calculated and before the scan moves on.
						rowEnumerator.Resync();
					}
					if (obj == null)
					{
						rowValues[cell.Column - startColumn] = 0.0;
						continue;
					}
					if (obj is ErrorType)
					{
						return obj;
					}
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.Double:
						rowValues[cell.Column - startColumn] = (double)obj;
						break;
					case TypeCode.DateTime:
						rowValues[cell.Column - startColumn] = Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)obj, Workbook.Settings.Date1904);
						break;
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Builds the double matrix for the statistical functions. Only boxed doubles are kept, and
	/// dates, text, booleans and errors all become 0, so an error in the range does not stop this
	/// step.
	/// </summary>
	private object CollectStatisticsArray(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn)
	{
		double[][] array = new double[endRow - startRow + 1][];
		for (int i = 0; i <= endRow - startRow; i++)
		{
			array[i] = new double[endColumn - startColumn + 1];
		}
		IRowEnumerator rowEnumerator = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
		while (rowEnumerator.MoveNext())
		{
			Row row = rowEnumerator.CurrentRow();
			double[] rowValues = array[row.Index - startRow];
			ICellEnumerator cellEnumerator = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
			if (cellEnumerator != null)
			{
				int cellColumn;
				while ((cellColumn = cellEnumerator.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, cellColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						rowEnumerator.Resync();
					}
					if (array != null && obj is double)
					{
						rowValues[cell.Column - startColumn] = (double)obj;
					}
					else
					{
						rowValues[cell.Column - startColumn] = 0.0;
					}
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Resolves a range to its values. For a TYPE argument in a caller not calculated as an array,
	/// a single-column range over several rows is cut to the caller's row. With rows 4 to 9 in
	/// column 2 and the caller on row 6, cell (6, 2) is read. A caller on row 12, or a range two
	/// columns wide, gives #VALUE!. Single-row ranges and all other cases use LoadRangeCache,
	/// returning its values, or null when it returns no entry.
	/// </summary>
	internal object ResolveRangeValue(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn)
	{
		if (node.GetParent() != null && callerCell != null && !callerCell.IsCalculatedAsArray())
		{
			switch (node.GetParent().GetLabel())
			{
			case "TYPE":
			{
				if (startRow == endRow)
				{
					break;
				}
				if (startColumn != endColumn)
				{
					return ErrorType.Value;
				}
				if (callerCell.Row >= startRow && callerCell.Row <= endRow)
				{
					return ResolveFunctionValue(node, sheet, callerCell, callerCell.Row, startColumn);
				}
				return ErrorType.Value;
			}
			}
		}
		RangeCacheEntry cacheEntry = LoadRangeCache(sheet.Index, startRow, startColumn, endRow, endColumn, true, true, true);
		if (cacheEntry != null)
		{
			return cacheEntry.values;
		}
		return null;
	}

	/// <summary>
	/// Evaluates a GETPIVOTDATA call. Child 0 is the data field, child 1 must evaluate to a
	/// SheetArea, and each child from index 2 on fills the array passed to the pivot lookup. A null
	/// data field, a second argument that is not an area, or a null later argument gives #VALUE!,
	/// while an error from a later argument is returned as it is. The lookup starts at the area's
	/// top-left cell on the worksheet the area carries.
	/// </summary>
	private object EvaluatePivotData(FormulaNode node, Cell callerCell)
	{
		object dataField = EvaluateNode((FormulaNode)node.GetChildren()[0], callerCell);
		if (dataField == null)
		{
			return ErrorType.Value;
		}
		object pivotReference = EvaluateNode((FormulaNode)node.GetChildren()[1], callerCell);
		if (!(pivotReference is SheetArea))
		{
			return ErrorType.Value;
		}
		object[] array = new object[node.GetChildren().Count - 2];
		for (int i = 2; i < node.GetChildren().Count; i++)
		{
			object item = EvaluateNode((FormulaNode)node.GetChildren()[i], callerCell);
			if (item == null)
			{
				return ErrorType.Value;
			}
			if (item is ErrorType)
			{
				return item;
			}
			array[i - 2] = item;
		}
		SheetArea pivotArea = (SheetArea)pivotReference;
		return pivotArea.worksheet.PivotTables.GetPivotDataValue(pivotArea.cellArea.StartRow, pivotArea.cellArea.StartColumn, dataField.ToString(), array);
	}

	/// <summary>
	/// Same as the full overload with extendedMode false.
	/// </summary>
	internal object CalculateRange(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn, bool arrayMode)
	{
		return CalculateRange(node, sheet, callerCell, startRow, endRow, startColumn, endColumn, arrayMode, extendedMode: false);
	}

	/// <summary>
	/// Evaluates a rectangular reference for its parent function. The steps run in a fixed order:
	/// settle array mode, try implicit intersection to one cell, swap reversed bounds, register the
	/// range with the calculation chain, then switch on the parent label. Aggregating functions
	/// scan the range here, area-taking arguments get a SheetArea, and the rest fall through to
	/// ResolveRangeValue.
	/// </summary>
	internal object CalculateRange(FormulaNode node, Worksheet sheet, Cell callerCell, int startRow, int endRow, int startColumn, int endColumn, bool arrayMode, bool extendedMode)
	{
		bool useSingleCell = false;
		// A caller for which IsCalculatedAsArray holds forces array mode even when the caller did not ask
		// for it.
		if (!arrayMode)
		{
			arrayMode = callerCell != null && callerCell.IsCalculatedAsArray();
		}
		if (!arrayMode)
		{
			// Outside array mode, IsReferenceInConditional decides whether the reference collapses
			// to a single cell.
			useSingleCell = ArgumentChecker.IsReferenceInConditional(node, extendedMode);
		}
		if (useSingleCell)
		{
			// When IsRowOriented holds, the top-left cell is used directly. Otherwise the caller's
			// position is intersected with the range, and no intersection gives #VALUE!.
			if (IsRowOriented)
			{
				return ResolveFunctionValue(node, sheet, callerCell, startRow, startColumn);
			}
			int[] position = ArgumentChecker.IntersectCellWithRange(callerCell, startRow, startColumn, endRow, endColumn);
			if (position != null)
			{
				return ResolveFunctionValue(node, sheet, callerCell, position[0], position[1]);
			}
			return ErrorType.Value;
		}
		Row row = null;
		bool isEmpty = true;
		double current = 0.0;
		// The ends as given are kept before the swap below; only the LOOKUP result area uses them.
		int originalEndRow = endRow;
		int originalEndColumn = endColumn;
		// Reversed bounds are swapped so every scan runs upward: rows 9 to 4 are read as 4 to 9.
		if (startRow > endRow)
		{
			int swapRow = startRow;
			startRow = endRow;
			endRow = swapRow;
		}
		if (startColumn > endColumn)
		{
			int swapColumn = startColumn;
			startColumn = endColumn;
			endColumn = swapColumn;
		}
		// Registration needs the caller's value to be a CellFormula because of the cast. It comes
		// before the parent check, so parentless references are registered too.
		if (calculationMode == CalculationMode.const_0 && createCalcChain && callerCell != null)
		{
			callerCell.cells.formulas.Listener.RegisterRange(((CellFormula)callerCell.cellValue.Value).Index, sheet.Index, startRow, startColumn, endRow, endColumn);
		}
		if (node.GetParent() == null)
		{
			return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
		}
		switch (node.GetParent().GetLabel())
		{
		case "SUM":
		case "AVERAGE":
		{
			// SUM and AVERAGE add numbers, and dates as serial numbers. Nulls, text and booleans
			// are skipped, and the first error is returned.
			double total = 0.0;
			int count = 0;
			IRowEnumerator sumRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (sumRows.MoveNext())
			{
				row = sumRows.CurrentRow();
				ICellEnumerator sumCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (sumCells == null)
				{
					continue;
				}
				int sumColumn;
				while ((sumColumn = sumCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, sumColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						sumRows.Resync();
					}
					if (obj == null)
					{
						continue;
					}
					if (obj is ErrorType)
					{
						return obj;
					}
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.Double:
					{
						double number = (double)obj;
						total += number;
						// After a number in [-0.1, 1.0) is added, the running total is rounded to
						// 15 decimals, so 0.1 followed by 0.2 gives 0.3 rather than
						// 0.30000000000000004.
						if (-0.1 <= number && number < 1.0)
						{
							total = Math.Round(total, 15);
						}
						if (node.GetParent().GetLabel() == "AVERAGE")
						{
							count++;
							isEmpty = false;
						}
						break;
					}
					case TypeCode.DateTime:
						current = Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)obj, Workbook.Settings.Date1904);
						total += current;
						if (node.GetParent().GetLabel() == "AVERAGE")
						{
							count++;
							isEmpty = false;
						}
						break;
					}
				}
			}
			// AVERAGE returns the plain total and passes the count out through the averageDivisor
			// field as count minus one: three values give 2. With no numeric value it gives null.
			if (node.GetParent().GetLabel() == "AVERAGE")
			{
				if (isEmpty)
				{
					return null;
				}
				averageDivisor = count - 1;
			}
			return total;
		}
		case "COLUMN":
			return (double)(startColumn + 1);
		case "COLUMNS":
			return (double)(endColumn - startColumn + 1);
		case "CONCATENATE":
			return ErrorType.Value;
		case "COUNT":
		case "COUNTA":
		{
			// In extendedMode, COUNT and COUNTA return the range values instead of a count.
			if (extendedMode)
			{
				return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
			}
			double count = 0.0;
			if (endRow > sheet.Cells.MaxRow)
			{
				endRow = sheet.Cells.MaxRow;
			}
			IRowEnumerator countRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (countRows.MoveNext())
			{
				row = countRows.CurrentRow();
				ICellEnumerator countCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (countCells == null)
				{
					continue;
				}
				int countColumn;
				while ((countColumn = countCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, countColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						countRows.Resync();
					}
					if (obj == null)
					{
						continue;
					}
					// COUNT counts boxed doubles only; COUNTA counts every non-null value, errors
					// included.
					if (node.GetParent().GetLabel() == "COUNT")
					{
						if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
						{
							count++;
						}
					}
					else
					{
						count++;
					}
				}
			}
			return count;
		}
		case "DATE":
			return ErrorType.Value;
		case "IF":
		{
			// IF returns range values in array mode or when the parent's first token is not 66.
			// The other path ends in #VALUE! unless the SUMIF check below returns.
			if (arrayMode || (callerCell != null && callerCell.IsCalculatedAsArray()) || node.GetParent().GetTokens()[0] != 66)
			{
				return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
			}
			if (node.GetParent().GetTokens()[0] == 34 && node.GetParent().GetParent() != null)
			{
				FormulaNode outerNode = node.GetParent().GetParent();
				if (outerNode.GetLabel() == "SUMIF")
				{
					if (outerNode.GetChildren()[1] != node)
					{
						endRow = Math.Min(GetMaxRow(sheet.Index), endRow);
						SheetArea conditionArea = default(SheetArea);
						conditionArea.cellArea.StartRow = startRow;
						conditionArea.cellArea.EndRow = endRow;
						conditionArea.cellArea.StartColumn = startColumn;
						conditionArea.cellArea.EndColumn = endColumn;
						conditionArea.sheetIndex = sheet.Index;
						return conditionArea;
					}
					return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
				}
			}
			return ErrorType.Value;
		}
		case "MAXA":
		case "MINA":
		{
			IRowEnumerator extremeRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (extremeRows.MoveNext())
			{
				row = extremeRows.CurrentRow();
				ICellEnumerator extremeCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (extremeCells == null)
				{
					continue;
				}
				int extremeColumn;
				while ((extremeColumn = extremeCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, extremeColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						extremeRows.Resync();
					}
					// Each value is normalized with text as zero and then cast to double, and the
					// first one seeds current. An error is returned as it is, and a range without
					// cells gives null.
					obj = ValueConverter.NormalizeValueTextAsZero(obj, Workbook.Settings.Date1904);
					if (obj is ErrorType)
					{
						return obj;
					}
					if (isEmpty)
					{
						current = (double)obj;
						isEmpty = false;
					}
					else if (node.GetParent().GetLabel() == "MAXA")
					{
						if ((double)obj > current)
						{
							current = (double)obj;
						}
					}
					else if ((double)obj < current)
					{
						current = (double)obj;
					}
				}
			}
			if (isEmpty)
			{
				return null;
			}
			return current;
		}
		case "MAX":
		case "MIN":
		{
			IRowEnumerator extremeRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (extremeRows.MoveNext())
			{
				row = extremeRows.CurrentRow();
				ICellEnumerator extremeCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (extremeCells == null)
				{
					continue;
				}
				int extremeColumn;
				while ((extremeColumn = extremeCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, extremeColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						extremeRows.Resync();
					}
					// MAX and MIN skip nulls, text and booleans, turn dates into numbers, and stop
					// at the first error. Example: 3, "x", 7 gives 7 for MAX and 3 for MIN.
					if (obj != null)
					{
						if (obj is ErrorType)
						{
							return obj;
						}
						if (obj is DateTime)
						{
							obj = ValueConverter.NormalizeValue(obj, Workbook.Settings.Date1904);
						}
						if (!(obj is double))
						{
							continue;
						}
						if (node.GetParent().GetLabel() == "MAX")
						{
							if (isEmpty)
							{
								current = (double)obj;
								isEmpty = false;
							}
							else if ((double)obj > current)
							{
								current = (double)obj;
							}
						}
						else if (isEmpty)
						{
							current = (double)obj;
							isEmpty = false;
						}
						else if ((double)obj < current)
						{
							current = (double)obj;
						}
					}
				}
			}
			if (isEmpty)
			{
				return null;
			}
			return current;
		}
		case "AND":
		{
			IRowEnumerator logicRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (logicRows.MoveNext())
			{
				row = logicRows.CurrentRow();
				ICellEnumerator logicCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (logicCells == null)
				{
					continue;
				}
				int logicColumn;
				while ((logicColumn = logicCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, logicColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						logicRows.Resync();
					}
					// Only numbers and booleans take part, so text and error values are skipped.
					// The first zero or false returns false at once. Otherwise the result is true
					// once any such value was seen, and null if none was.
					if (obj == null)
					{
						continue;
					}
					if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
					{
						current = (double)obj;
						if (Math.Abs(current) < double.Epsilon)
						{
							return false;
						}
						isEmpty = false;
					}
					if (Type.GetTypeCode(obj.GetType()) == TypeCode.Boolean)
					{
						if (!(bool)obj)
						{
							return false;
						}
						isEmpty = false;
					}
				}
			}
			if (!isEmpty)
			{
				return true;
			}
			return null;
		}
		case "OR":
		{
			IRowEnumerator logicRows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (logicRows.MoveNext())
			{
				row = logicRows.CurrentRow();
				ICellEnumerator logicCells = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
				if (logicCells == null)
				{
					continue;
				}
				int logicColumn;
				while ((logicColumn = logicCells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, logicColumn);
					object obj = CalculateCell(cell);
					if (cell.HasFormula())
					{
						logicRows.Resync();
					}
					// Mirror of AND: the first nonzero number or true returns true, values seen
					// but all false give false, and none give null.
					if (obj == null)
					{
						continue;
					}
					if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
					{
						current = (double)obj;
						if (Math.Abs(current) >= double.Epsilon)
						{
							return true;
						}
						isEmpty = false;
					}
					if (Type.GetTypeCode(obj.GetType()) == TypeCode.Boolean)
					{
						if ((bool)obj)
						{
							return true;
						}
						isEmpty = false;
					}
				}
			}
			if (!isEmpty)
			{
				return false;
			}
			return null;
		}
		case "INDEX":
		{
			// Only INDEX's first argument becomes an area; its other arguments fall through to
			// ResolveRangeValue.
			if (node.GetParent().GetChildren()[0] != node)
			{
				break;
			}
			SheetArea indexArea = default(SheetArea);
			indexArea.cellArea.StartRow = startRow;
			indexArea.cellArea.EndRow = endRow;
			indexArea.cellArea.StartColumn = startColumn;
			indexArea.cellArea.EndColumn = endColumn;
			indexArea.sheetIndex = sheet.Index;
			return indexArea;
		}
		case "VLOOKUP":
		case "HLOOKUP":
		case "MATCH":
			// Only the argument at child index 1, the table or lookup array, is passed as an area.
			if (node.GetParent().GetChildren()[1] == node)
			{
				SheetArea lookupArea = default(SheetArea);
				lookupArea.cellArea.StartRow = startRow;
				lookupArea.cellArea.EndRow = endRow;
				lookupArea.cellArea.StartColumn = startColumn;
				lookupArea.cellArea.EndColumn = endColumn;
				lookupArea.sheetIndex = sheet.Index;
				return lookupArea;
			}
			break;
		case "LOOKUP":
			// The third argument uses the ends as given before the swap, so with reversed bounds
			// this area differs from the swapped range.
			if (node.GetParent().GetChildren().Count > 2 && node.GetParent().GetChildren()[2] == node)
			{
				SheetArea resultArea = default(SheetArea);
				resultArea.cellArea.StartRow = startRow;
				resultArea.cellArea.EndRow = originalEndRow;
				resultArea.cellArea.StartColumn = startColumn;
				resultArea.cellArea.EndColumn = originalEndColumn;
				resultArea.sheetIndex = sheet.Index;
				return resultArea;
			}
			break;
		case "OFFSET":
		{
			SheetArea offsetArea = default(SheetArea);
			offsetArea.cellArea.StartRow = startRow;
			offsetArea.cellArea.EndRow = endRow;
			offsetArea.cellArea.StartColumn = startColumn;
			offsetArea.cellArea.EndColumn = endColumn;
			offsetArea.sheetIndex = sheet.Index;
			offsetArea.bookIndex = Workbook.Worksheets.GetSelfBookIndex();
			return offsetArea;
		}
		case "SUMIF":
		case "COUNTIF":
		case "AVERAGEIF":
			if (node.GetParent().GetChildren()[1] == node)
			{
				break;
			}
			// The range is clamped to GetMaxRow, so a reference reaching past it ends there.
			// SUMIF's second argument, the criteria, is resolved as values instead.
			endRow = Math.Min(GetMaxRow(sheet.Index), endRow);
			{
				SheetArea criteriaArea = default(SheetArea);
				criteriaArea.cellArea.StartRow = startRow;
				criteriaArea.cellArea.EndRow = endRow;
				criteriaArea.cellArea.StartColumn = startColumn;
				criteriaArea.cellArea.EndColumn = endColumn;
				criteriaArea.sheetIndex = sheet.Index;
				return criteriaArea;
			}
		case "SUMIFS":
		case "_xlfn.SUMIFS":
		case "COUNTIFS":
		case "_xlfn.COUNTIFS":
			// Every argument of the multi-criteria functions, in either spelling, becomes a
			// clamped area.
			endRow = Math.Min(GetMaxRow(sheet.Index), endRow);
			{
				SheetArea criteriaArea = default(SheetArea);
				criteriaArea.cellArea.StartRow = startRow;
				criteriaArea.cellArea.EndRow = endRow;
				criteriaArea.cellArea.StartColumn = startColumn;
				criteriaArea.cellArea.EndColumn = endColumn;
				criteriaArea.sheetIndex = sheet.Index;
				return criteriaArea;
			}
		case "ROW":
		{
			// An array caller gets one row number per row as a one-column jagged array: rows 4 to
			// 6 give {5}, {6}, {7}. Any other caller gets only the first row's number.
			if (callerCell == null || !callerCell.IsCalculatedAsArray())
			{
				return (double)(startRow + 1);
			}
			object[][] rowNumbers = new object[endRow - startRow + 1][];
			for (int i = 0; i < rowNumbers.Length; i++)
			{
				rowNumbers[i] = new object[] { (double)(startRow + i + 1) };
			}
			return rowNumbers;
		}
		case "ROWS":
			return (double)(endRow - startRow + 1);
		case "SUBTOTAL":
			// SUBTOTAL's first argument is resolved to values and its other arguments to areas.
			if (node.GetParent().GetChildren()[0] == node)
			{
				return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
			}
			{
				SheetArea subtotalArea = default(SheetArea);
				subtotalArea.cellArea.StartRow = startRow;
				subtotalArea.cellArea.StartColumn = startColumn;
				subtotalArea.cellArea.EndRow = endRow;
				subtotalArea.cellArea.EndColumn = endColumn;
				subtotalArea.sheetIndex = sheet.Index;
				return subtotalArea;
			}
		case "MCORRELS":
		case "LOGEST":
		case "REGRESSN":
		case "RSQ":
		case "PEARSON":
		case "FREQUENCY":
			// LINEST below runs with both flags false, so any gap or non-numeric value gives
			// #VALUE!, unlike the two more lenient helpers.
			return CollectStatisticsArray(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
		case "SUMPRODUCT":
			return CollectSumProductArray(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
		case "LINEST":
			return CollectLinestMatrix(node, sheet, callerCell, startRow, endRow, startColumn, endColumn, false, false);
		case "SMALL":
			// SMALL clamps the range to GetMaxRow before reading values.
			endRow = Math.Min(GetMaxRow(sheet.Index), endRow);
			return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
		case " ":
		case ",":
		case ":":
		{
			SheetArea operatorArea = default(SheetArea);
			operatorArea.cellArea.StartRow = startRow;
			operatorArea.cellArea.EndRow = endRow;
			operatorArea.cellArea.StartColumn = startColumn;
			operatorArea.cellArea.EndColumn = endColumn;
			operatorArea.sheetIndex = sheet.Index;
			return operatorArea;
		}
		case "GETPIVOTDATA":
			if (node.GetParent().GetChildren()[1] == node)
			{
				SheetArea pivotArea = default(SheetArea);
				pivotArea.cellArea.StartRow = startRow;
				pivotArea.cellArea.EndRow = endRow;
				pivotArea.cellArea.StartColumn = startColumn;
				pivotArea.cellArea.EndColumn = endColumn;
				pivotArea.sheetIndex = sheet.Index;
				pivotArea.worksheet = sheet;
				return pivotArea;
			}
			break;
		}
		// Unmatched labels and the argument positions that break above end here with the range's
		// cached values.
		return ResolveRangeValue(node, sheet, callerCell, startRow, endRow, startColumn, endColumn);
	}
}
