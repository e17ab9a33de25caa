/*
 * Turns formula arguments into values for the evaluator. The text-case, trim and numeric-value
 * helpers each evaluate their first child node. EvaluateReference and CalculateRange look at the
 * label of the enclosing function node to decide what a single-cell or range reference becomes: an
 * unresolved SheetArea, a cell value, a number computed from its position or size, or values read
 * through ResolveRange. ResolveRange reads range values through LoadRangeCache, and
 * CollectArguments flattens nested arguments and SheetAreas into one row. Cell and range reads are
 * reported to the formulas Listener only when calculation is automatic, createCalcChain is set and
 * a formula cell is given.
 */
using System;
using System.Collections;
using App.Calculation;
using App.Formatting.Tokens;
using App.Layout;
using Aspose.Cells;
using Lookup;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Evaluates the first child and returns its text upper- or lower-cased. A null result
		/// becomes an empty string, and an ErrorType is returned unchanged so errors propagate
		/// instead of becoming text.
		/// </summary>
		private object CaseText(FormulaNode node, Cell formulaCell, bool upper)
		{
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object obj = this.EvaluateNode(argument, formulaCell);
			if (obj == null)
			{
				return "";
			}
			if (obj is ErrorType)
			{
				return obj;
			}
			if (upper)
			{
				// ToUpper and ToLower without arguments use the current culture, so the same text
				// can convert differently on machines with different locales.
				return obj.ToString().ToUpper();
			}
			return obj.ToString().ToLower();
		}

		/// <summary>
		/// Trims the first argument. An array result keeps its shape and has each non-null element
		/// trimmed. A scalar is converted by ValueConverter.smethod_26 and then passed to
		/// TextFunctions.TrimExtraSpaces.
		/// </summary>
		private object TrimValues(FormulaNode node, Cell formulaCell)
		{
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object obj = this.EvaluateNode(argument, formulaCell);
			if (obj == null)
			{
				return "";
			}
			if (obj is ErrorType)
			{
				return obj;
			}
			if (obj is object[][])
			{
				// Elements are overwritten in the array returned by ArrayHelper.smethod_0. Each
				// becomes ToString().Trim(), so numbers come back as strings, and only leading and
				// trailing whitespace is removed.
				object[][] array = ArrayHelper.smethod_0((object[][])obj);
				for (int i = 0; i < array.Length; i++)
				{
					object[] items = array[i];
					if (items != null)
					{
						for (int j = 0; j < items.Length; j++)
						{
							object item = items[j];
							if (item != null)
							{
								items[j] = item.ToString().Trim();
							}
						}
					}
				}
				return array;
			}
			// The conversion can itself yield an ErrorType, which must be returned before the cast
			// below; any other result is cast to string.
			obj = ValueConverter.smethod_26(obj);
			if (obj is ErrorType)
			{
				return obj;
			}
			return TextFunctions.TrimExtraSpaces((string)obj);
		}

		/// <summary>
		/// Evaluates the first child as a number. Null becomes 0.0 and a Boolean gives
		/// ErrorType.Value. A string is converted by ValueConverter.smethod_27 with the workbook
		/// settings. Any other type, including numbers, dates, errors and arrays, is returned as it
		/// is.
		/// </summary>
		private object NumericValue(FormulaNode node, Cell formulaCell)
		{
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object obj = this.EvaluateNode(argument, formulaCell);
			if (obj == null)
			{
				return 0.0;
			}
			switch (Type.GetTypeCode(obj.GetType()))
			{
			case TypeCode.Boolean:
				return ErrorType.Value;
			case TypeCode.String:
				return ValueConverter.smethod_27(obj, this.workbook.Settings);
			default:
				return obj;
			}
		}

		/// <summary>
		/// Resolves a reference to one cell at a zero-based row and column, according to the
		/// function that consumes it. The label comes from the parent node, or from the grandparent
		/// when the parent's first token is 21. Depending on that label the result is a one-cell
		/// SheetArea, a number derived from the position, or the cell's value from method_210.
		/// Whenever the cell is actually looked up, the read is also recorded through
		/// RegisterCellRef.
		/// </summary>
		private object EvaluateReference(FormulaNode node, Worksheet sheet, Cell formulaCell, int row, int column)
		{
			string text = null;
			if (node != null && node.GetParent() != null)
			{
				text = node.GetParent().GetLabel();
				if (node.GetParent().GetParent() != null && node.GetParent().GetTokens()[0] == 21)
				{
					text = node.GetParent().GetParent().GetLabel();
				}
			}
			if (text != null)
			{
				switch (text)
				{
				case "CELL":
					// In CELL's second child position the reference is handed on as a SheetArea
					// holding only the bounds and the sheet index; any other position reads the
					// cell.
					if (node.GetParent().GetChildren()[1] == node)
					{
						SheetArea area = default(SheetArea);
						area.cellArea_0.StartRow = (area.cellArea_0.EndRow = row);
						area.cellArea_0.StartColumn = (area.cellArea_0.EndColumn = column);
						area.int_1 = sheet.Index;
						return area;
					}
					{
						Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
						this.RegisterCellRef(formulaCell, sheet.Index, row, column);
						if (cell == null)
						{
							return null;
						}
						// A cell of type IsNull is treated like a missing cell, and the caller
						// sees null, an empty argument.
						if (cell.Type == CellValueType.IsNull)
						{
							return null;
						}
						return this.method_210(cell);
					}
				// COLUMN and ROW report 1-based positions, so a reference to column index 2 gives
				// 3.0; no cell is read or registered.
				case "COLUMN":
					return (double)(column + 1);
				// A single cell counts as exactly one row and one column.
				case "COLUMNS":
				case "ROWS":
					return 1.0;
				// Unlike the other read paths, an IsNull cell is not filtered here and goes
				// straight to method_210.
				case "CONCATENATE":
				{
					Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
					this.RegisterCellRef(formulaCell, sheet.Index, row, column);
					if (cell == null)
					{
						return null;
					}
					return this.method_210(cell);
				}
				// Gives a per-cell count: 0.0 for a missing cell or a null value, otherwise 1.0 or
				// 0.0 as decided below.
				case "COUNT":
				case "COUNTA":
				{
					Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
					this.RegisterCellRef(formulaCell, sheet.Index, row, column);
					if (cell == null)
					{
						return 0.0;
					}
					object obj = this.method_210(cell);
					if (obj == null)
					{
						return 0.0;
					}
					// This test reads the parent's own label, not the label chosen above. When
					// that label came from the grandparent, a parent that is not COUNTA falls
					// through to the Double test, so only a Double counts.
					if (node.GetParent().GetLabel() == "COUNTA")
					{
						return 1.0;
					}
					if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
					{
						return 1.0;
					}
					return 0.0;
				}
				case "IF":
					// A reference that is not IF's first child, where the IF sits directly under
					// SUM, stays a full SheetArea so SUM receives a reference. Every other IF
					// argument reads the cell.
					if (node.GetParent().GetParent() != null && node.GetParent().GetChildren()[0] != node && node.GetParent().GetParent().GetLabel() == "SUM")
					{
						SheetArea area = default(SheetArea);
						area.cellArea_0.StartRow = row;
						area.cellArea_0.EndRow = row;
						area.cellArea_0.StartColumn = column;
						area.cellArea_0.EndColumn = column;
						area.int_1 = sheet.Index;
						area.int_0 = this.workbook.Worksheets.method_32();
						area.worksheet_0 = sheet;
						return area;
					}
					{
						Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
						this.RegisterCellRef(formulaCell, sheet.Index, row, column);
						if (cell == null)
						{
							return null;
						}
						return this.method_210(cell);
					}
				case "ROW":
					return (double)(row + 1);
				case "ISBLANK":
				{
					Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
					this.RegisterCellRef(formulaCell, sheet.Index, row, column);
					if (cell == null)
					{
						return null;
					}
					if (cell.Type == CellValueType.IsNull)
					{
						return null;
					}
					return this.method_210(cell);
				}
				// OFFSET and the ':' operator always receive the cell as a SheetArea carrying the
				// sheet index, the worksheet and int_0 from method_32. Here the cell is neither
				// read nor registered.
				case "OFFSET":
				case ":":
				{
					SheetArea area = default(SheetArea);
					area.cellArea_0.StartRow = row;
					area.cellArea_0.EndRow = row;
					area.cellArea_0.StartColumn = column;
					area.cellArea_0.EndColumn = column;
					area.int_1 = sheet.Index;
					area.int_0 = this.workbook.Worksheets.method_32();
					area.worksheet_0 = sheet;
					return area;
				}
				// Only the node whose Index is 2 becomes a SheetArea. Any other LOOKUP argument
				// breaks out of the switch and takes the general read path below.
				case "LOOKUP":
					if (node.Index != 2)
					{
						break;
					}
					{
						SheetArea area = default(SheetArea);
						area.cellArea_0.StartRow = row;
						area.cellArea_0.EndRow = row;
						area.cellArea_0.StartColumn = column;
						area.cellArea_0.EndColumn = column;
						area.int_1 = sheet.Index;
						area.int_0 = this.workbook.Worksheets.method_32();
						area.worksheet_0 = sheet;
						return area;
					}
				case "GETPIVOTDATA":
					// GETPIVOTDATA's second child gets a full SheetArea; its other arguments are
					// read like CELL's, with an IsNull cell treated as empty.
					if (node.GetParent().GetChildren()[1] == node)
					{
						SheetArea area = default(SheetArea);
						area.cellArea_0.StartRow = row;
						area.cellArea_0.EndRow = row;
						area.cellArea_0.StartColumn = column;
						area.cellArea_0.EndColumn = column;
						area.int_1 = sheet.Index;
						area.int_0 = this.workbook.Worksheets.method_32();
						area.worksheet_0 = sheet;
						return area;
					}
					{
						Cell cell = sheet.Cells.Rows.Accessor.GetCell(row, column);
						this.RegisterCellRef(formulaCell, sheet.Index, row, column);
						if (cell == null)
						{
							return null;
						}
						if (cell.Type == CellValueType.IsNull)
						{
							return null;
						}
						return this.method_210(cell);
					}
				}
			}
			// General path, reached by unlisted labels, by a null label and by LOOKUP arguments
			// other than Index 2. It reads the cell, records the dependency, and treats a missing
			// or IsNull cell as empty.
			Cell referenced = sheet.Cells.Rows.Accessor.GetCell(row, column);
			this.RegisterCellRef(formulaCell, sheet.Index, row, column);
			if (referenced == null)
			{
				return null;
			}
			if (referenced.Type == CellValueType.IsNull)
			{
				return null;
			}
			object value = this.method_210(referenced);
			// While iterating, a formula cell is queued as a dependency entry when method_10 and
			// method_57 hold for the referenced cell and method_57 does not hold for the formula
			// cell. The entry is stored in the method_211 map under the sheet name, '!' and
			// method_15, and appended to dependencyList. The formula cell is then marked with
			// method_58(true).
			if (this.isIterating && referenced.method_10() && referenced.method_57() && formulaCell != null && !formulaCell.method_57())
			{
				string key = formulaCell.cells_0.method_11().Name + "!" + formulaCell.method_15();
				DependencyEntry entry = new DependencyEntry();
				FormulaNode formulaNode = this.workbook.Worksheets.Formula.method_11(formulaCell);
				entry.formulaNode = formulaNode;
				entry.int_0 = 1;
				// Captures the formula cell's Value as it stands before this evaluation returns;
				// int_1 takes the current count of dependencyIndex.
				entry.object_0 = formulaCell.Value;
				entry.bool_0 = false;
				entry.int_1 = this.dependencyIndex.Count;
				entry.cell_0 = formulaCell;
				formulaCell.method_58(true);
				this.method_211()[key] = entry;
				this.dependencyList.Add(entry);
			}
			return value;
		}

		/// <summary>
		/// Reads a block into a jagged double array for LINEST. Rows run from startRow to endRow
		/// and columns from startColumn to endColumn, both inclusive. Each stored row must hold a
		/// Double or a DateTime in every column. A gap, a null value, any other type or missing
		/// trailing cells give ErrorType.Value, and a cell error is returned unchanged. Rows the
		/// enumerator does not return stay all zeros.
		/// </summary>
		private object EvaluateLinest(FormulaNode node, Worksheet sheet, Cell formulaCell, int startRow, int endRow, int startColumn, int endColumn)
		{
			// Rows 3..5 with columns 1..2 give a 3x2 array, and the cell at row 4, column 2 lands
			// in array[1][1].
			double[][] array = new double[endRow - startRow + 1][];
			for (int i = 0; i <= endRow - startRow; i++)
			{
				array[i] = new double[endColumn - startColumn + 1];
			}
			IRowEnumerator rows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (rows.MoveNext())
			{
				Row row = rows.imethod_1();
				double[] values = array[row.Index - startRow];
				ICellEnumerator cells = row.RowData.vmethod_10(startColumn, endColumn, false);
				if (cells == null)
				{
					return ErrorType.Value;
				}
				int expectedColumn = startColumn;
				int column;
				while ((column = cells.MoveNext()) >= 0)
				{
					Cell cell = new Cell(row, column);
					// expectedColumn advances by one for each accepted cell, so a larger column
					// means an earlier column has no stored cell. With startColumn 1 and cells at
					// columns 1 and 3, the row fails on column 3.
					if (cell.Column > expectedColumn)
					{
						return ErrorType.Value;
					}
					object obj = this.method_210(cell);
					// imethod_3 is called before any early return on the value, so it still
					// happens when this cell ends the scan.
					if (cell.method_10())
					{
						rows.imethod_3();
					}
					if (obj == null)
					{
						return ErrorType.Value;
					}
					if (obj is ErrorType)
					{
						return obj;
					}
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.Double:
						values[expectedColumn - startColumn] = (double)obj;
						break;
					case TypeCode.DateTime:
						// A DateTime becomes its serial number under the workbook's Date1904
						// setting, so the same date gives different numbers in 1900- and
						// 1904-based workbooks.
						values[expectedColumn - startColumn] = CellsHelper.GetDoubleFromDateTime((DateTime)obj, this.workbook.Settings.Date1904);
						break;
					default:
						return ErrorType.Value;
					}
					expectedColumn++;
				}
				// A row with too few trailing cells is rejected. With columns 1..3 and cells only
				// at 1 and 2, expectedColumn ends at 3, which is not past endColumn.
				if (expectedColumn <= endColumn)
				{
					return ErrorType.Value;
				}
			}
			return array;
		}

		/// <summary>
		/// Reads a block into a jagged double array leniently, for callers such as SUMPRODUCT and
		/// FREQUENCY. Missing rows and cells stay 0.0. Any value that is not a double, including
		/// strings, booleans and dates, is stored as 0.0. With ignoreErrors false the first
		/// ErrorType is returned instead of the array; with it true errors are stored as 0.0.
		/// </summary>
		private object EvaluateProductArray(FormulaNode node, Worksheet sheet, Cell formulaCell, int startRow, int endRow, int startColumn, int endColumn, bool ignoreErrors)
		{
			double[][] array = new double[endRow - startRow + 1][];
			for (int i = 0; i <= endRow - startRow; i++)
			{
				array[i] = new double[endColumn - startColumn + 1];
			}
			IRowEnumerator rows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
			while (rows.MoveNext())
			{
				Row row = rows.imethod_1();
				double[] values = array[row.Index - startRow];
				ICellEnumerator cells = row.RowData.vmethod_10(startColumn, endColumn, false);
				if (cells != null)
				{
					int column;
					while ((column = cells.MoveNext()) >= 0)
					{
						Cell cell = new Cell(row, column);
						object obj = this.method_210(cell);
						if (cell.method_10())
						{
							rows.imethod_3();
						}
						if (!ignoreErrors && obj is ErrorType)
						{
							return obj;
						}
						if (obj is double)
						{
							// Indexing by the cell's own column keeps values aligned, so a gap in
							// stored cells leaves a zero instead of shifting later values left.
							values[cell.Column - startColumn] = (double)obj;
						}
						else
						{
							values[cell.Column - startColumn] = 0.0;
						}
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Flattens a two-level argument list into a single one-row array. Each SheetArea is first
		/// resolved through ResolveRange on the sheet at int_1. A jagged array then contributes its
		/// non-null elements in row order, and any other non-null value, including an ErrorType, is
		/// added as one item. Nulls are dropped at every level: an area holding {1, null} followed
		/// by a scalar 5 gives [[1, 5]].
		/// </summary>
		internal object CollectArguments(FormulaNode node, Cell formulaCell, object[][] arguments)
		{
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < arguments.Length; i++)
			{
				object[] array = arguments[i];
				if (array != null)
				{
					for (int j = 0; j < array.Length; j++)
					{
						object obj = array[j];
						if (obj is SheetArea)
						{
							SheetArea area = (SheetArea)obj;
							Worksheet sheet = this.workbook.Worksheets[area.int_1];
							obj = this.ResolveRange(node, sheet, formulaCell, area.cellArea_0.StartRow, area.cellArea_0.EndRow, area.cellArea_0.StartColumn, area.cellArea_0.EndColumn);
						}
						if (obj != null)
						{
							if (obj is object[][])
							{
								object[][] values = (object[][])obj;
								for (int k = 0; k < values.Length; k++)
								{
									if (values[k] != null)
									{
										for (int l = 0; l < values[k].Length; l++)
										{
											if (values[k][l] != null)
											{
												arrayList.Add(values[k][l]);
											}
										}
									}
								}
							}
							else
							{
								arrayList.Add(obj);
							}
						}
					}
				}
			}
			return new object[][]
			{
				arrayList.ToArray()
			};
		}

		/// <summary>
		/// Returns a range's values, normally the object_0 of the LoadRangeCache entry for the
		/// sheet and bounds, or null when there is no entry. LoadRangeCache takes start row, start
		/// column, end row, end column, an order that differs from this method's.
		/// </summary>
		internal object ResolveRange(FormulaNode node, Worksheet sheet, Cell formulaCell, int startRow, int endRow, int startColumn, int endColumn)
		{
			if (node.GetParent() != null && formulaCell != null && !formulaCell.method_40())
			{
				string text = node.GetParent().GetLabel();
				if (text != null)
				{
					// For a TYPE argument spanning several rows, only a single-column range is
					// accepted, and the value comes from the formula's own row. With the formula
					// at row 7 and range rows 2..10, row 7 is read; with the formula at row 12,
					// the result is ErrorType.Value.
					if (text == "TYPE" && startRow != endRow)
					{
						if (startColumn != endColumn)
						{
							return ErrorType.Value;
						}
						if (formulaCell.Row >= startRow && formulaCell.Row <= endRow)
						{
							return this.EvaluateReference(node, sheet, formulaCell, formulaCell.Row, startColumn);
						}
						return ErrorType.Value;
					}
				}
			}
			RangeCacheEntry entry = this.LoadRangeCache(sheet.Index, startRow, startColumn, endRow, endColumn, true, true, true);
			if (entry != null)
			{
				return entry.object_0;
			}
			return null;
		}

		/// <summary>
		/// Passes false for option, which is used only by ArgumentChecker.smethod_0.
		/// </summary>
		private object CalculateRange(FormulaNode node, Worksheet sheet, Cell formulaCell, int startRow, int endRow, int startColumn, int endColumn, bool asArray)
		{
			return this.CalculateRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn, asArray, false);
		}

		/// <summary>
		/// Decides how a range reference is delivered to the function that consumes it, chosen by
		/// the parent node's label. It can stay a SheetArea for the function to walk, or be read as
		/// values through ResolveRange. It can also be narrowed to one cell through
		/// EvaluateReference, turned into a numeric array, or reduced directly to a row count or an
		/// AND/OR result. For several labels the end row is capped at GetRowCount or GetMaxDataRow
		/// before reading.
		/// </summary>
		private object CalculateRange(FormulaNode node, Worksheet sheet, Cell formulaCell, int startRow, int endRow, int startColumn, int endColumn, bool asArray, bool option)
		{
			// With allowDirectRange set, a top-level range is resolved at once, skipping corner
			// normalisation and calc-chain registration; the later top-level return does both
			// first.
			if (node.GetParent() == null && this.allowDirectRange)
			{
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			}
			bool flag = false;
			// The array check falls back to the formula cell's method_40.
			// ArgumentChecker.smethod_0 is consulted only when neither asks for an array, and its
			// answer decides whether the range is evaluated as a single cell.
			if (!asArray)
			{
				asArray = (formulaCell != null && formulaCell.method_40());
			}
			if (!asArray)
			{
				flag = ArgumentChecker.smethod_0(node, option);
			}
			if (flag)
			{
				// CompatibilityMode uses the first corner as written. Otherwise
				// ArgumentChecker.smethod_1 picks the row and column from the formula cell and the
				// bounds, and when it picks none the result is ErrorType.Value.
				if (this.CompatibilityMode)
				{
					return this.EvaluateReference(node, sheet, formulaCell, startRow, startColumn);
				}
				int[] array = ArgumentChecker.smethod_1(formulaCell, startRow, startColumn, endRow, endColumn);
				if (array != null)
				{
					return this.EvaluateReference(node, sheet, formulaCell, array[0], array[1]);
				}
				return ErrorType.Value;
			}
			bool flag2 = true;
			double num = 0.0;
			// The end bounds as written are kept because the LOOKUP case returns them instead of
			// the normalised ones.
			int originalEndRow = endRow;
			int originalEndColumn = endColumn;
			// Corners are swapped so that start is never after end: rows written 9..4 become 4..9.
			if (startRow > endRow)
			{
				int swap = startRow;
				startRow = endRow;
				endRow = swap;
			}
			if (startColumn > endColumn)
			{
				int swap = startColumn;
				startColumn = endColumn;
				endColumn = swap;
			}
			// The whole normalised rectangle goes to the listener's method_1; RegisterCellRef is
			// the single-cell counterpart through method_0.
			if (this.calculationMode == CalculationMode.Automatic && this.createCalcChain && formulaCell != null)
			{
				formulaCell.cells_0.formulas.Listener.method_1(((CellFormula)formulaCell.cellValue.object_0).Index, sheet.Index, startRow, startColumn, endRow, endColumn);
			}
			if (node.GetParent() == null)
			{
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			}
			switch (node.GetParent().GetLabel())
			{
			// COLUMN and ROW give the 1-based first column or row, while COLUMNS and ROWS give the
			// inclusive size, so columns 2..5 give 4.0.
			case "COLUMN":
				return (double)(startColumn + 1);
			case "COLUMNS":
				return (double)(endColumn - startColumn + 1);
			case "CONCATENATE":
				return ErrorType.Value;
			case "DATE":
				return ErrorType.Value;
			case "IF":
			{
				// In array context the whole range is read with the end row capped at the sheet's
				// MaxRow.
				if (asArray || formulaCell.method_40())
				{
					int maxRow = sheet.Cells.MaxRow;
					if (endRow > maxRow)
					{
						endRow = maxRow;
					}
					return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
				}
				// Outside array context, only a parent whose first token is 34 is handled further,
				// and the outer function decides. Under SUMIF a node that is not its second child
				// stays a SheetArea capped by GetRowCount, and otherwise it is read. A LOOKUP
				// second or third child and any IF child but the first are also read. The first IF
				// child is narrowed by ArgumentChecker.smethod_1.
				if (node.GetParent().GetTokens()[0] == 34)
				{
					FormulaNode outer = node.GetParent().GetParent();
					string outerLabel = (outer != null) ? outer.GetLabel() : null;
					if (outerLabel == "SUMIF")
					{
						if (outer.GetChildren()[1] != node)
						{
							endRow = Math.Min(this.GetRowCount(sheet.Index), endRow);
							SheetArea area = default(SheetArea);
							area.cellArea_0.StartRow = startRow;
							area.cellArea_0.EndRow = endRow;
							area.cellArea_0.StartColumn = startColumn;
							area.cellArea_0.EndColumn = endColumn;
							area.int_1 = sheet.Index;
							return area;
						}
						return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
					}
					if (outerLabel == "LOOKUP" && (outer.GetChildren()[1] == node.GetParent() || (outer.GetChildren().Count > 2 && outer.GetChildren()[2] == node.GetParent())))
					{
						return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
					}
					if (node.GetParent().GetChildren()[0] != node)
					{
						return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
					}
					int[] position = ArgumentChecker.smethod_1(formulaCell, startRow, startColumn, endRow, endColumn);
					if (position != null)
					{
						return this.EvaluateReference(node, sheet, formulaCell, position[0], position[1]);
					}
				}
				return ErrorType.Value;
			}
			// AND walks only stored cells and ignores types other than Double and Boolean. A
			// Double counts as false only when it is exactly zero, because no nonzero magnitude is
			// below double.Epsilon. The first false returns false at once; if no number or Boolean
			// is seen the result is null, otherwise true. Cells 3, TRUE and "x" give true, while
			// "x" alone gives null.
			case "AND":
			{
				IRowEnumerator rows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
				while (rows.MoveNext())
				{
					Row row = rows.imethod_1();
					ICellEnumerator cells = row.RowData.vmethod_10(startColumn, endColumn, false);
					if (cells != null)
					{
						int column;
						while ((column = cells.MoveNext()) >= 0)
						{
							Cell cell = new Cell(row, column);
							object obj = this.method_210(cell);
							if (cell.method_10())
							{
								rows.imethod_3();
							}
							if (obj != null)
							{
								if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
								{
									num = (double)obj;
									if (Math.Abs(num) < double.Epsilon)
									{
										return false;
									}
									flag2 = false;
								}
								if (Type.GetTypeCode(obj.GetType()) == TypeCode.Boolean)
								{
									if (!(bool)obj)
									{
										return false;
									}
									flag2 = false;
								}
							}
						}
					}
				}
				if (flag2)
				{
					return null;
				}
				return true;
			}
			// OR mirrors AND: the first nonzero Double or true Boolean returns true at once, null
			// means no number or Boolean was seen, and otherwise the result is false.
			case "OR":
			{
				IRowEnumerator rows = sheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
				while (rows.MoveNext())
				{
					Row row = rows.imethod_1();
					ICellEnumerator cells = row.RowData.vmethod_10(startColumn, endColumn, false);
					if (cells != null)
					{
						int column;
						while ((column = cells.MoveNext()) >= 0)
						{
							Cell cell = new Cell(row, column);
							object obj = this.method_210(cell);
							if (cell.method_10())
							{
								rows.imethod_3();
							}
							if (obj != null)
							{
								if (Type.GetTypeCode(obj.GetType()) == TypeCode.Double)
								{
									num = (double)obj;
									if (Math.Abs(num) >= double.Epsilon)
									{
										return true;
									}
									flag2 = false;
								}
								if (Type.GetTypeCode(obj.GetType()) == TypeCode.Boolean)
								{
									if ((bool)obj)
									{
										return true;
									}
									flag2 = false;
								}
							}
						}
					}
				}
				if (flag2)
				{
					return null;
				}
				return false;
			}
			case "INDEX":
				// INDEX's first child stays a SheetArea without int_0 or worksheet_0; its other
				// arguments are read as values.
				if (node.GetParent().GetChildren()[0] == node)
				{
					SheetArea area = default(SheetArea);
					area.cellArea_0.StartRow = startRow;
					area.cellArea_0.EndRow = endRow;
					area.cellArea_0.StartColumn = startColumn;
					area.cellArea_0.EndColumn = endColumn;
					area.int_1 = sheet.Index;
					return area;
				}
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			case "VLOOKUP":
			case "HLOOKUP":
			case "MATCH":
				// For these lookups only the second child, the table or lookup range, stays a
				// SheetArea; other children are read.
				if (node.GetParent().GetChildren()[1] == node)
				{
					SheetArea area = default(SheetArea);
					area.cellArea_0.StartRow = startRow;
					area.cellArea_0.EndRow = endRow;
					area.cellArea_0.StartColumn = startColumn;
					area.cellArea_0.EndColumn = endColumn;
					area.int_1 = sheet.Index;
					return area;
				}
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			case "LOOKUP":
				// Only LOOKUP's third child becomes a SheetArea, and it carries the end row and
				// column as written rather than the normalised ones.
				if (node.GetParent().GetChildren().Count <= 2 || node.GetParent().GetChildren()[2] != node)
				{
					return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
				}
				{
					SheetArea area = default(SheetArea);
					area.cellArea_0.StartRow = startRow;
					area.cellArea_0.EndRow = originalEndRow;
					area.cellArea_0.StartColumn = startColumn;
					area.cellArea_0.EndColumn = originalEndColumn;
					area.int_1 = sheet.Index;
					return area;
				}
			case "OFFSET":
			{
				SheetArea area = default(SheetArea);
				area.cellArea_0.StartRow = startRow;
				area.cellArea_0.EndRow = endRow;
				area.cellArea_0.StartColumn = startColumn;
				area.cellArea_0.EndColumn = endColumn;
				area.int_1 = sheet.Index;
				area.int_0 = this.workbook.Worksheets.method_32();
				return area;
			}
			case "SUMIF":
			case "COUNTIF":
			case "AVERAGEIF":
			{
				// The second child is read as values. Other children stay SheetAreas whose end row
				// is capped, so rows 0..5000 with a GetRowCount of 120 end at row 120.
				if (node.GetParent().GetChildren()[1] == node)
				{
					return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
				}
				endRow = Math.Min(this.GetRowCount(sheet.Index), endRow);
				SheetArea area = default(SheetArea);
				area.cellArea_0.StartRow = startRow;
				area.cellArea_0.EndRow = endRow;
				area.cellArea_0.StartColumn = startColumn;
				area.cellArea_0.EndColumn = endColumn;
				area.int_1 = sheet.Index;
				return area;
			}
			case "SUMIFS":
			case "_xlfn.SUMIFS":
			case "COUNTIFS":
			case "_xlfn.COUNTIFS":
			case "AVERAGEIFS":
			case "_xlfn.AVERAGEIFS":
			{
				// For the multi-criteria forms every child stays a SheetArea with the same end-row
				// cap, whatever its position.
				SheetArea area = default(SheetArea);
				area.cellArea_0.StartRow = startRow;
				area.cellArea_0.EndRow = Math.Min(this.GetRowCount(sheet.Index), endRow);
				area.cellArea_0.StartColumn = startColumn;
				area.cellArea_0.EndColumn = endColumn;
				area.int_1 = sheet.Index;
				return area;
			}
			case "ROW":
				// In array context ROW returns a column of 1-based row numbers, so rows 4..6 give
				// {{5},{6},{7}}; otherwise it returns the first row's number.
				if (formulaCell != null && formulaCell.method_40())
				{
					object[][] rowNumbers = new object[endRow - startRow + 1][];
					for (int i = 0; i < rowNumbers.Length; i++)
					{
						rowNumbers[i] = new object[]
						{
							(double)(startRow + i + 1)
						};
					}
					return rowNumbers;
				}
				return (double)(startRow + 1);
			case "ROWS":
				return (double)(endRow - startRow + 1);
			case "SUBTOTAL":
			{
				// SUBTOTAL's first child is read as values, and the ranges after it stay
				// SheetAreas.
				if (node.GetParent().GetChildren()[0] == node)
				{
					return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
				}
				SheetArea area = default(SheetArea);
				area.cellArea_0.StartRow = startRow;
				area.cellArea_0.StartColumn = startColumn;
				area.cellArea_0.EndRow = endRow;
				area.cellArea_0.EndColumn = endColumn;
				area.int_1 = sheet.Index;
				return area;
			}
			case "SUMPRODUCT":
				// SUMPRODUCT returns the first cell error, while the labels below store errors as
				// 0.0.
				return this.EvaluateProductArray(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn, false);
			case "LOGEST":
			case "MCORRELS":
			case "REGRESSN":
			case "PEARSON":
			case "RSQ":
				return this.EvaluateProductArray(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn, true);
			case "FREQUENCY":
				// The end row is capped at GetMaxDataRow, and if that falls above startRow the
				// range collapses to that single row. Start 50, end 200 and a max data row of 30
				// read only row 30.
				if (endRow > this.GetMaxDataRow(sheet.Index))
				{
					endRow = this.GetMaxDataRow(sheet.Index);
					if (endRow < startRow)
					{
						startRow = endRow;
					}
				}
				return this.EvaluateProductArray(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn, true);
			case "LINEST":
				return this.EvaluateLinest(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			case "SMALL":
			case "AVERAGE":
			case "AVERAGEA":
			case "COUNT":
			case "COUNTA":
			case "MIN":
			case "MINA":
			case "MAX":
			case "MAXA":
			case "RANK":
				if (endRow > this.GetMaxDataRow(sheet.Index))
				{
					endRow = this.GetMaxDataRow(sheet.Index);
					if (endRow < startRow)
					{
						startRow = endRow;
					}
				}
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			// SUM and the ' ', ',' and ':' labels get a SheetArea with the worksheet set but int_0
			// left at its default.
			case "SUM":
			case " ":
			case ",":
			case ":":
			{
				SheetArea area = default(SheetArea);
				area.cellArea_0.StartRow = startRow;
				area.cellArea_0.EndRow = endRow;
				area.cellArea_0.StartColumn = startColumn;
				area.cellArea_0.EndColumn = endColumn;
				area.int_1 = sheet.Index;
				area.worksheet_0 = sheet;
				return area;
			}
			case "GETPIVOTDATA":
				if (node.GetParent().GetChildren()[1] == node)
				{
					SheetArea area = default(SheetArea);
					area.cellArea_0.StartRow = startRow;
					area.cellArea_0.EndRow = endRow;
					area.cellArea_0.StartColumn = startColumn;
					area.cellArea_0.EndColumn = endColumn;
					area.int_1 = sheet.Index;
					area.worksheet_0 = sheet;
					return area;
				}
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			default:
				// Any other label is capped like FREQUENCY and then read through ResolveRange.
				if (endRow > this.GetMaxDataRow(sheet.Index))
				{
					endRow = this.GetMaxDataRow(sheet.Index);
					if (endRow < startRow)
					{
						startRow = endRow;
					}
				}
				return this.ResolveRange(node, sheet, formulaCell, startRow, endRow, startColumn, endColumn);
			}
		}

		/// <summary>
		/// Records that the formula in formulaCell depends on one cell, passing the formula's
		/// Index, the sheet, the row and the column to the listener's method_0. It does nothing
		/// unless calculation is automatic, createCalcChain is set and formulaCell is not null. It
		/// casts the formula cell's cellValue.object_0 to CellFormula.
		/// </summary>
		internal void RegisterCellRef(Cell formulaCell, int sheetIndex, int row, int column)
		{
			if (this.calculationMode == CalculationMode.Automatic && this.createCalcChain && formulaCell != null)
			{
				formulaCell.cells_0.formulas.Listener.method_0(((CellFormula)formulaCell.cellValue.object_0).Index, sheetIndex, row, column);
			}
		}
	}
}
