/*
 * Turns formula arguments into references, error tests and converted values for a partial class
 * whose other parts supply EvaluateNode, CalculateRange, ResolveRange, EvaluateReference and the
 * workbook. Nearly every method first evaluates its first child node with EvaluateNode and
 * branches on the runtime type of the result (ErrorType, string, double, DateTime, Array or jagged
 * object array). Failures are returned as ErrorType values rather than thrown, so callers must
 * check the result type. For references built from text, the label of the parent node decides the
 * shape of the result: a SheetArea, a single 1-based row or column number, a count, a single
 * cell's value or a whole range.
 */
using System;
using System.Collections;
using Aspose.Cells;
using Aspose.Cells.Tables;
using App.Calculation;
using App.Formatting.Tokens;
using Lookup;
using TableReferences;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Evaluates the first child to text, trims it and resolves it as a sheet-qualified cell,
		/// range or name, an unqualified range or cell, a workbook name, or a table reference. When
		/// isA1 is false the text is R1C1 and is first converted relative to the formula cell. Any
		/// non-string argument, or any text that matches none of these forms, yields ErrorType.Ref.
		/// </summary>
		private object ResolveReference(FormulaNode node, Cell cell, bool isA1)
		{
			// With no formula cell the flag is false. When true, the workbook-name branch below
			// skips the parent-label shaping and returns the whole range.
			bool cellFlag = cell?.method_40() ?? false;
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is ErrorType)
			{
				return obj;
			}
			if (obj is string)
			{
				string text = ((string)obj).Trim();
				if (!isA1)
				{
					// R1C1 text must contain an uppercase R or C before conversion. The conversion
					// reads cell.Row and cell.Column, so this mode needs a formula cell.
					if (text.IndexOf('R') == -1 && text.IndexOf('C') == -1)
					{
						return ErrorType.Ref;
					}
					text = CellWriting.ReferenceParser.smethod_9(text, cell.Row, cell.Column);
				}
				if (text.IndexOf("!") != -1)
				{
					char[] separator = new char[1] { '!' };
					string[] parts = text.Split(separator);
					// Text that starts with "!" has an empty sheet part and skips this block,
					// ending in ErrorType.Ref.
					if (parts[0] != null && !(parts[0] == ""))
					{
						// A second "!" gives three or more parts and is rejected.
						if (parts.Length != 2)
						{
							return ErrorType.Ref;
						}
						string sheetName = parts[0];
						// A quoted sheet name loses its first and last characters, so 'My Sheet'
						// becomes My Sheet.
						if (sheetName[0] == '\'')
						{
							sheetName = sheetName.Substring(1, sheetName.Length - 2);
						}
						int sheetIndex = workbook.Worksheets.method_20(sheetName);
						if (sheetIndex == -1)
						{
							return ErrorType.Ref;
						}
						Worksheet worksheet = workbook.Worksheets[sheetIndex];
						// The address part is uppercased before it is parsed as a range or cell
						// and before the name lookup.
						parts[1] = parts[1].ToUpper();
						if (parts[1].IndexOf(":") != -1)
						{
							char[] separator2 = new char[1] { ':' };
							// Only the first two pieces are read, so text with more than one colon
							// uses just its first two bounds.
							string[] bounds = parts[1].Split(separator2);
							bool startFlagA = false;
							bool startFlagB = false;
							bool startRowsOnly = false;
							bool startColumnsOnly = false;
							bool endFlagA = false;
							bool endFlagB = false;
							bool endRowsOnly = false;
							bool endColumnsOnly = false;
							bool startParsed = CellAddressParser.CellNameToIndex(bounds[0], out var startRow, out var startColumn, true, ref startFlagA, ref startFlagB, ref startRowsOnly, ref startColumnsOnly);
							bool endParsed = CellAddressParser.CellNameToIndex(bounds[1], out var endRow, out var endColumn, true, ref endFlagA, ref endFlagB, ref endRowsOnly, ref endColumnsOnly);
							if (startParsed)
							{
								if (endParsed)
								{
									// Both bounds must carry the same row-only flag, and later the
									// same column-only flag. Mixing them returns ErrorType.Ref. A
									// flagged start bound starts at index 0, and a flagged end
									// bound extends to the sheet's limit taken from Cells or
									// GetRowCount.
									if (startRowsOnly != endRowsOnly)
									{
										return ErrorType.Ref;
									}
									if (startRowsOnly)
									{
										startColumn = 0;
									}
									if (endRowsOnly)
									{
										endColumn = worksheet.Cells.method_33(0);
									}
									if (startColumnsOnly != endColumnsOnly)
									{
										return ErrorType.Ref;
									}
									if (startColumnsOnly)
									{
										startRow = 0;
									}
									if (endColumnsOnly)
									{
										endRow = GetRowCount(worksheet.Index);
									}
									return CalculateRange(node, worksheet, cell, startRow, endRow, startColumn, endColumn, true);
								}
								return ErrorType.Ref;
							}
							return ErrorType.Ref;
						}
						// A single cell address on the named sheet.
						if (ModernReferenceHelper.smethod_1(parts[1]))
						{
							// Removing "$" lets absolute and relative forms parse the same way, so
							// $B$3 gives zero-based row 2 and column 1.
							CellsHelper.CellNameToIndex(parts[1].Replace("$", ""), out var row, out var column);
							if (node.GetParent() != null)
							{
								string parentLabel = node.GetParent().GetLabel();
								switch (parentLabel)
								{
								// Range operators and OFFSET receive a one-cell SheetArea so they
								// can build their own area from it.
								case ":":
								case "OFFSET":
								{
									SheetArea area = default(SheetArea);
									area.cellArea_0 = default(CellArea);
									area.cellArea_0.StartRow = row;
									area.cellArea_0.EndRow = row;
									area.cellArea_0.StartColumn = column;
									area.cellArea_0.EndColumn = column;
									area.int_1 = worksheet.Index;
									return area;
								}
								// ROW and COLUMN get 1-based numbers, so B3 gives 3 for ROW and 2
								// for COLUMN. ROWS and COLUMNS of one cell are always 1.
								case "ROW":
									return row + 1.0;
								case "COLUMN":
									return column + 1.0;
								case "ROWS":
								case "COLUMNS":
									return 1.0;
								default:
									return EvaluateReference(null, worksheet, cell, row, column);
								}
							}
							// With neither a parent node nor a formula cell there is nothing to
							// evaluate against, so the area itself is returned.
							if (cell == null)
							{
								SheetArea area = default(SheetArea);
								area.cellArea_0 = default(CellArea);
								area.cellArea_0.StartRow = row;
								area.cellArea_0.EndRow = row;
								area.cellArea_0.StartColumn = column;
								area.cellArea_0.EndColumn = column;
								area.int_1 = worksheet.Index;
								return area;
							}
							return EvaluateReference(null, worksheet, cell, row, column);
						}
						// Text that is neither a range nor a cell is looked up as a name scoped to
						// that sheet. Element 1 of the returned array is the name index, or -1
						// when no name is found.
						int[] nameInfo = workbook.Worksheets.Names.method_11(sheetIndex, parts[1], false, false);
						int nameIndex = nameInfo[1];
						if (nameIndex != -1)
						{
							Name name = workbook.Worksheets.Names[nameIndex];
							// Only names that pass this check are resolved. All others fall
							// through to ErrorType.Ref.
							if (name.method_31())
							{
								// The array holds an external index, then the first row, first
								// column, last row and last column.
								int[] cellArea = name.GetCellArea(0, 0, false);
								int externIndex = cellArea[0];
								int firstRow = cellArea[1];
								int firstColumn = cellArea[2];
								int lastRow = cellArea[3];
								int lastColumn = cellArea[4];
								// The external index is split into a book index and a sheet index.
								// The book index decides whether the area is read locally or
								// through ExternalRangeResolver.
								int bookIndex = workbook.Worksheets.method_27().method_12(externIndex);
								int nameSheetIndex = workbook.Worksheets.method_27().method_13(externIndex);
								if (node.GetParent() != null)
								{
									switch (node.GetParent().GetLabel())
									{
									// Only the range operator gets a SheetArea here. OFFSET and
									// other parents continue to the evaluation below.
									case ":":
									{
										SheetArea result = default(SheetArea);
										result.cellArea_0 = default(CellArea);
										result.cellArea_0.StartRow = firstRow;
										result.cellArea_0.EndRow = lastRow;
										result.cellArea_0.StartColumn = firstColumn;
										result.cellArea_0.EndColumn = lastColumn;
										result.int_1 = nameSheetIndex;
										return result;
									}
									case "ROW":
										return firstRow + 1.0;
									case "COLUMN":
										return firstColumn + 1.0;
									case "ROWS":
										// Counts are inclusive: rows 4 to 9 give 4 - ... rather, 9
										// - 4 + 1 = 6.
										return (double)lastRow - (double)firstRow + 1.0;
									case "COLUMNS":
										return (double)lastColumn - (double)firstColumn + 1.0;
									}
								}
								// A one-cell name evaluates to that cell's value. Larger areas go
								// to CalculateRange, or to the external resolver when the book is
								// not the current one.
								if (firstRow == lastRow && firstColumn == lastColumn)
								{
									if (bookIndex == workbook.Worksheets.method_32())
									{
										return EvaluateReference(node, workbook.Worksheets[nameSheetIndex], cell, firstRow, firstColumn);
									}
									return App.Calculation.ExternalRangeResolver.smethod_3(workbook.Worksheets, bookIndex, nameSheetIndex, firstRow, firstColumn);
								}
								if (bookIndex == workbook.Worksheets.method_32())
								{
									return CalculateRange(node, workbook.Worksheets[nameSheetIndex], cell, firstRow, lastRow, firstColumn, lastColumn, cellFlag, true);
								}
								return App.Calculation.ExternalRangeResolver.smethod_2(node, bookIndex, workbook.Worksheets, nameSheetIndex, firstRow, firstColumn, lastRow, lastColumn, crossSheetCache, null);
							}
						}
					}
					return ErrorType.Ref;
				}
				// An unqualified range such as A1:C3 is resolved on the formula cell's sheet.
				if (text.IndexOf(':') != -1)
				{
					char[] separator3 = new char[1] { ':' };
					string[] bounds = text.Split(separator3);
					bool startFlagA = false;
					bool startFlagB = false;
					bool startRowsOnly = false;
					bool startColumnsOnly = false;
					bool endFlagA = false;
					bool endFlagB = false;
					bool endRowsOnly = false;
					bool endColumnsOnly = false;
					bool startParsed = CellAddressParser.CellNameToIndex(bounds[0], out var startRow, out var startColumn, true, ref startFlagA, ref startFlagB, ref startRowsOnly, ref startColumnsOnly);
					bool endParsed = CellAddressParser.CellNameToIndex(bounds[1], out var endRow, out var endColumn, true, ref endFlagA, ref endFlagB, ref endRowsOnly, ref endColumnsOnly);
					// With no formula cell this is null. The row-only and column-only fills then
					// use fixed limits in place of the sheet's own.
					Worksheet cellSheet = cell?.cells_0.method_11();
					if (startParsed)
					{
						if (endParsed)
						{
							if (startRowsOnly != endRowsOnly)
							{
								return ErrorType.Ref;
							}
							if (startRowsOnly)
							{
								startColumn = 0;
							}
							if (endRowsOnly)
							{
								endColumn = ((cellSheet != null) ? cellSheet.Cells.method_33(0) : 16383);
							}
							if (startColumnsOnly != endColumnsOnly)
							{
								return ErrorType.Ref;
							}
							if (startColumnsOnly)
							{
								startRow = 0;
							}
							if (endColumnsOnly)
							{
								endRow = ((cellSheet != null) ? GetRowCount(cellSheet.Index) : 1048575);
							}
							// With no formula cell, the area is returned as a SheetArea on the
							// active sheet rather than evaluated.
							if (cell == null)
							{
								SheetArea area = default(SheetArea);
								area.cellArea_0 = default(CellArea);
								area.cellArea_0.StartRow = startRow;
								area.cellArea_0.EndRow = endRow;
								area.cellArea_0.StartColumn = startColumn;
								area.cellArea_0.EndColumn = endColumn;
								area.int_1 = workbook.Worksheets.ActiveSheetIndex;
								return area;
							}
							return CalculateRange(node, cellSheet, cell, startRow, endRow, startColumn, endColumn, true);
						}
						return ErrorType.Ref;
					}
					return ErrorType.Ref;
				}
				// An unqualified single cell such as $B$3, handled the same way as the
				// sheet-qualified case.
				if (ModernReferenceHelper.smethod_1(text))
				{
					CellsHelper.CellNameToIndex(text.Replace("$", ""), out var cellRow, out var cellColumn);
					if (node.GetParent() != null)
					{
						string parentLabel = node.GetParent().GetLabel();
						switch (parentLabel)
						{
						case ":":
						{
							SheetArea area = default(SheetArea);
							area.cellArea_0 = default(CellArea);
							area.cellArea_0.StartRow = cellRow;
							area.cellArea_0.EndRow = cellRow;
							area.cellArea_0.StartColumn = cellColumn;
							area.cellArea_0.EndColumn = cellColumn;
							// This path and the default below use the formula cell's sheet. With
							// no formula cell, the active sheet is used.
							area.int_1 = (cell != null) ? cell.cells_0.method_11().Index : workbook.Worksheets.ActiveSheetIndex;
							return area;
						}
						case "ROW":
							return cellRow + 1.0;
						case "COLUMN":
							return cellColumn + 1.0;
						default:
							return EvaluateReference(null, (cell != null) ? cell.cells_0.method_11() : workbook.Worksheets[workbook.Worksheets.ActiveSheetIndex], cell, cellRow, cellColumn);
						}
					}
					if (cell == null)
					{
						SheetArea area = default(SheetArea);
						area.cellArea_0 = default(CellArea);
						area.cellArea_0.StartRow = cellRow;
						area.cellArea_0.EndRow = cellRow;
						area.cellArea_0.StartColumn = cellColumn;
						area.cellArea_0.EndColumn = cellColumn;
						area.int_1 = workbook.Worksheets.ActiveSheetIndex;
						return area;
					}
					// With a formula cell and no parent, the cell is evaluated on the formula
					// cell's sheet.
					return EvaluateReference(null, cell.cells_0.method_11(), cell, cellRow, cellColumn);
				}
				// Any other text is tried as a workbook-level named range.
				Aspose.Cells.Range range = workbook.Worksheets.GetRangeByName(text, true);
				// Text ending in "]" that is not a named range is resolved as a table reference,
				// relative to the formula cell's sheet, row and column, or to 0 for each when
				// there is no cell.
				if (range == null && text.EndsWith("]"))
				{
					int[] tableArea = NamedRangeResolver.smethod_1(workbook.Worksheets, (cell != null) ? cell.cells_0.method_11().Index : 0, (cell != null) ? cell.Row : 0, (cell != null) ? cell.Column : 0, text);
					int externIndex = tableArea[0];
					int firstRow = tableArea[1];
					int firstColumn = tableArea[2];
					int lastRow = tableArea[3];
					int lastColumn = tableArea[4];
					int tableSheetIndex = workbook.Worksheets.method_27().method_13(externIndex);
					// A sheet index outside the worksheet collection leaves range null, so the
					// result is ErrorType.Ref.
					if (tableSheetIndex >= 0 && tableSheetIndex < workbook.Worksheets.Count)
					{
						// Sizes are inclusive: rows 2 to 5 give a row count of 4.
						range = new Aspose.Cells.Range(firstRow, firstColumn, lastRow - firstRow + 1, lastColumn - firstColumn + 1, workbook.Worksheets[tableSheetIndex].Cells);
					}
				}
				if (range != null)
				{
					// Chooses between the value of the range's first cell (true) and the whole
					// range (false).
					bool useFirstCell = false;
					if (!cellFlag)
					{
						if (cell == null)
						{
							return new SheetArea
							{
								cellArea_0 = range.Area,
								int_1 = range.Worksheet.Index
							};
						}
						if (node.GetParent() != null && node.GetParent().GetLabel() != null)
						{
							string parentLabel = node.GetParent().GetLabel();
							switch (parentLabel)
							{
							// Lookup functions always take the whole range.
							case "VLOOKUP":
							case "HLOOKUP":
							case "INDEX":
								break;
							// In MATCH only the second argument, the array searched, gets the
							// whole range. Any other argument position gets the first cell's
							// value.
							case "MATCH":
								if (node.GetParent().GetChildren()[1] != node)
								{
									useFirstCell = true;
								}
								break;
							case "OFFSET":
							case ":":
								return new SheetArea
								{
									cellArea_0 = range.Area,
									int_1 = range.Worksheet.Index
								};
							// The first COUNTIF argument gets an area. Any other position gets the
							// first cell's value.
							case "COUNTIF":
								if (node.GetParent().GetChildren()[0] == node)
								{
									return new SheetArea
									{
										cellArea_0 = range.Area,
										int_1 = range.Worksheet.Index
									};
								}
								useFirstCell = true;
								break;
							// ROW and COLUMN report the range's top-left corner, 1-based. ROWS and
							// COLUMNS report its size.
							case "ROW":
								return (double)(range.FirstRow + 1);
							case "COLUMN":
								return (double)(range.FirstColumn + 1);
							case "ROWS":
								return (double)range.RowCount;
							case "COLUMNS":
								return (double)range.ColumnCount;
							default:
								// For other functions, ArgumentChecker decides from the node
								// whether a single value is expected.
								useFirstCell = ArgumentChecker.smethod_0(node, true);
								break;
							}
						}
						else
						{
							// With no parent label the range collapses to its first cell's value.
							useFirstCell = true;
						}
					}
					// For a table with a header row, the header is skipped. The first data cell is
					// at offset 1, and the area runs from FirstRow + 1 to FirstRow + RowCount - 1.
					// For example, FirstRow 0 and RowCount 5 give rows 1 to 4.
					if (range.object_0 != null && range.object_0 is ListObject && ((ListObject)range.object_0).ShowHeaderRow)
					{
						if (useFirstCell)
						{
							Cell firstDataCell = range[1, 0];
							return EvaluateReference(null, firstDataCell.cells_0.method_11(), cell, firstDataCell.Row, firstDataCell.Column);
						}
						return ResolveRange(node, range.Worksheet, cell, range.FirstRow + 1, range.FirstRow + range.RowCount - 1, range.FirstColumn, range.FirstColumn + range.ColumnCount - 1);
					}
					// Without a table header, the first cell is at offset 0.
					if (useFirstCell)
					{
						Cell firstCell = range[0, 0];
						return EvaluateReference(null, firstCell.cells_0.method_11(), cell, firstCell.Row, firstCell.Column);
					}
					// Inclusive bounds: FirstRow 2 with RowCount 3 gives rows 2 to 4.
					return ResolveRange(node, range.Worksheet, cell, range.FirstRow, range.FirstRow + range.RowCount - 1, range.FirstColumn, range.FirstColumn + range.ColumnCount - 1);
				}
				return ErrorType.Ref;
			}
			return ErrorType.Ref;
		}

		/// <summary>
		/// Evaluates the single argument and converts it with ValueConverter, passing the
		/// workbook's 1904 date setting so serial numbers match the workbook's date system.
		/// </summary>
		private object EvaluateSerialDate(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			return App.Calculation.ValueConverter.smethod_22(obj, workbook.Settings.Date1904);
		}

		/// <summary>
		/// Evaluates rate, period, number of periods and present value, then an optional future
		/// value and type (both default 0), and passes them to ComputeInterestPayment. Each
		/// argument is normalized with the 1904 setting. The first one that is not a double, such
		/// as an error, is returned unchanged, and later arguments are not evaluated.
		/// </summary>
		private object EvaluateSixArgumentFunction(FormulaNode node, Cell cell)
		{
			int count = node.GetChildren().Count;
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			object value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
			if (value is double)
			{
				double rate = (double)value;
				expression = (FormulaNode)node.GetChildren()[1];
				obj = EvaluateNode(expression, cell);
				value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
				if (value is double)
				{
					double period = (double)value;
					expression = (FormulaNode)node.GetChildren()[2];
					obj = EvaluateNode(expression, cell);
					value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
					if (value is double)
					{
						double periods = (double)value;
						// The period must lie from 1 to the number of periods. Period 0, or period
						// 13 of 12, returns ErrorType.Number before the present value is
						// evaluated.
						if (period >= 1.0 && period <= periods)
						{
							expression = (FormulaNode)node.GetChildren()[3];
							obj = EvaluateNode(expression, cell);
							value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
							if (value is double)
							{
								double presentValue = (double)value;
								double futureValue = 0.0;
								double type = 0.0;
								// Arguments are read only when they exist: five children supply a
								// future value, six also supply a type.
								if (count > 4)
								{
									expression = (FormulaNode)node.GetChildren()[4];
									obj = EvaluateNode(expression, cell);
									value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
									if (!(value is double))
									{
										return value;
									}
									futureValue = (double)value;
									if (count > 5)
									{
										expression = (FormulaNode)node.GetChildren()[5];
										obj = EvaluateNode(expression, cell);
										value = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
										if (!(value is double))
										{
											return value;
										}
										type = (double)value;
									}
								}
								// Only a negative type is rejected. A type of 2, for example, is
								// passed on as is.
								if (type < 0.0)
								{
									return ErrorType.Number;
								}
								return FinancialFunctions.ComputeInterestPayment(rate, period, periods, presentValue, futureValue, type);
							}
							return value;
						}
						return ErrorType.Number;
					}
					return value;
				}
				return value;
			}
			return value;
		}

		/// <summary>
		/// Reads the first argument as an array whose first cell is the target value and whose
		/// remaining cells form the data set. Significance comes from an optional second argument
		/// and defaults to 0.1. The result comes from PercentRankCalculator. A scalar first
		/// argument never yields a rank, only an error.
		/// </summary>
		private object EvaluatePercentRank(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is Array)
			{
				Array array = (Array)obj;
				obj = array.GetValue(0);
				double target = 0.0;
				double[] values;
				// The first element must itself be a row array. A one-dimensional array returns
				// ErrorType.Number.
				if (obj is Array)
				{
					object first = App.Calculation.ValueConverter.NormalizeValue(((Array)obj).GetValue(0), workbook.Settings.Date1904);
					if (first is double)
					{
						target = (double)first;
						ArrayList arrayList = new ArrayList();
						// With several rows, the data comes from column 0 of rows 1 onward.
						// Missing rows and null cells are skipped, and an error cell is returned
						// at once. DateTime cells become serial numbers, doubles are kept, and
						// other types are dropped.
						if (array.Length > 1)
						{
							for (int i = 1; i < array.Length; i++)
							{
								obj = array.GetValue(i);
								if (!(obj is Array row))
								{
									continue;
								}
								object value = row.GetValue(0);
								if (value == null)
								{
									continue;
								}
								if (value is ErrorType)
								{
									return value;
								}
								switch (Type.GetTypeCode(value.GetType()))
								{
								case TypeCode.DateTime:
									arrayList.Add(Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904));
									break;
								case TypeCode.Double:
									arrayList.Add(value);
									break;
								}
							}
						}
						else
						{
							// With a single row, the data is that row's cells after the first.
							// Null cells are skipped, and any cell that does not normalize to a
							// double is returned as the result.
							array = (Array)array.GetValue(0);
							for (int j = 1; j < array.Length; j++)
							{
								obj = array.GetValue(j);
								if (obj == null)
								{
									continue;
								}
								obj = App.Calculation.ValueConverter.NormalizeValue(obj, workbook.Settings.Date1904);
								if (!(obj is double))
								{
									return obj;
								}
								arrayList.Add(obj);
							}
						}
						// An empty data set returns ErrorType.Number. A one-cell array always ends
						// here.
						if (arrayList.Count < 1)
						{
							return ErrorType.Number;
						}
						values = (double[])arrayList.ToArray(typeof(double));
						double significance = 0.1;
						if (node.GetChildren().Count > 1)
						{
							expression = (FormulaNode)node.GetChildren()[1];
							obj = EvaluateNode(expression, cell);
							// A second argument that does not evaluate to a double is ignored, and
							// 0.1 stays.
							if (obj is double givenSignificance)
							{
								significance = givenSignificance;
							}
						}
						PercentRankCalculator calculator = new PercentRankCalculator();
						return calculator.Calculate(target, values, significance);
					}
					return first;
				}
				return ErrorType.Number;
			}
			if (obj is ErrorType)
			{
				return obj;
			}
			// A scalar number with no second argument returns ErrorType.Number. With a numeric
			// second argument, the result is ErrorType.Value when that argument is -1 or less (for
			// example -1 gives 0 <= Epsilon) and ErrorType.Number otherwise, such as for 3.
			if (obj is double)
			{
				if (node.GetChildren().Count > 1)
				{
					expression = (FormulaNode)node.GetChildren()[1];
					obj = EvaluateNode(expression, cell);
					if (obj is double)
					{
						double second = (double)obj;
						return (second + 1.0 <= double.Epsilon) ? ((object)ErrorType.Value) : ((object)ErrorType.Number);
					}
					if (obj is ErrorType)
					{
						return obj;
					}
				}
				else
				{
					return ErrorType.Number;
				}
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Returns true for a scalar that is one of the listed error kinds and false for any other
		/// scalar. An array gives a jagged array of booleans of the same shape.
		/// </summary>
		private object EvaluateIsError(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is ErrorType)
			{
				switch ((ErrorType)obj)
				{
				case ErrorType.NA:
				case ErrorType.Name:
				case ErrorType.Number:
				case ErrorType.Ref:
				case ErrorType.Value:
				case ErrorType.Div:
				case ErrorType.Null:
				// Recursive counts as an error only for a scalar. Array elements are tested
				// against the seven kinds listed below.
				case ErrorType.Recursive:
					return true;
				}
			}
			if (obj is Array)
			{
				Array array = (Array)obj;
				obj = array.GetValue(0);
				object[][] result = new object[array.Length][];
				// A first element that is a row means a two-dimensional array. Each result row
				// takes the width of the first row, and a null source row becomes a row of false.
				if (obj is Array)
				{
					Array firstRow = (Array)obj;
					for (int i = 0; i < array.Length; i++)
					{
						result[i] = new object[firstRow.Length];
						obj = array.GetValue(i);
						if (obj == null)
						{
							for (int j = 0; j < firstRow.Length; j++)
							{
								result[i][j] = false;
							}
							continue;
						}
						Array row = (Array)obj;
						for (int k = 0; k < row.Length; k++)
						{
							obj = row.GetValue(k);
							if (obj is ErrorType)
							{
								switch ((ErrorType)obj)
								{
								case ErrorType.NA:
								case ErrorType.Name:
								case ErrorType.Number:
								case ErrorType.Ref:
								case ErrorType.Value:
								case ErrorType.Div:
								case ErrorType.Null:
									result[i][k] = true;
									continue;
								}
							}
							result[i][k] = false;
						}
					}
				}
				else
				{
					// A flat array is returned as a single column, one result row per element.
					for (int l = 0; l < array.Length; l++)
					{
						result[l] = new object[1];
						obj = array.GetValue(l);
						if (obj is ErrorType)
						{
							switch ((ErrorType)obj)
							{
							case ErrorType.NA:
							case ErrorType.Name:
							case ErrorType.Number:
							case ErrorType.Ref:
							case ErrorType.Value:
							case ErrorType.Div:
							case ErrorType.Null:
								result[l][0] = true;
								continue;
							}
						}
						result[l][0] = false;
					}
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Returns the first argument unless it is one of the seven listed error kinds. In that
		/// case the second argument is evaluated and returned. The second argument is evaluated
		/// only then, and arrays are returned unchanged, without testing each element.
		/// </summary>
		private object EvaluateIfError(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is ErrorType)
			{
				switch ((ErrorType)obj)
				{
				case ErrorType.NA:
				case ErrorType.Name:
				case ErrorType.Number:
				case ErrorType.Ref:
				case ErrorType.Value:
				case ErrorType.Div:
				case ErrorType.Null:
				{
					expression = (FormulaNode)node.GetChildren()[1];
					return EvaluateNode(expression, cell);
				}
				}
			}
			return obj;
		}

		/// <summary>
		/// Maps a jagged array element by element through ValueInspector.smethod_0. Width comes
		/// from row 0, and null rows are filled with WorkbookDefaults.FalseValue. Any other result
		/// goes straight through smethod_0.
		/// </summary>
		private object EvaluateArrayValues(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is object[][] array)
			{
				int num = array[0].Length;
				object[][] result = new object[array.Length][];
				for (int i = 0; i < array.Length; i++)
				{
					result[i] = new object[num];
					if (array[i] == null)
					{
						for (int j = 0; j < num; j++)
						{
							result[i][j] = WorkbookDefaults.FalseValue;
						}
						continue;
					}
					for (int k = 0; k < num; k++)
					{
						result[i][k] = App.Calculation.ValueInspector.smethod_0(array[i][k]);
					}
				}
				return result;
			}
			return App.Calculation.ValueInspector.smethod_0(obj);
		}

		/// <summary>
		/// Only the NA error gives true. Every other error and every non-error value gives false.
		/// </summary>
		private object EvaluateIsNA(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj is ErrorType)
			{
				return (ErrorType)obj == ErrorType.NA;
			}
			return false;
		}

		/// <summary>
		/// Null gives false, and arrays are delegated to NumericCellMask. Scalars count only when
		/// their type code is DateTime or Double, so numeric text gives false.
		/// </summary>
		private object EvaluateIsNumber(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj == null)
			{
				return false;
			}
			if (obj is Array)
			{
				return App.Calculation.ArrayFormulaHelper.NumericCellMask(obj);
			}
			switch (Type.GetTypeCode(obj.GetType()))
			{
			case TypeCode.DateTime:
			case TypeCode.Double:
				return true;
			}
			return false;
		}

		/// <summary>
		/// Branches on the first token code of the argument without evaluating it, except in the
		/// second case. The first case returns the child count as an int, while the fallback
		/// returns 1.0.
		/// </summary>
		private object EvaluateCountOrValue(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			switch (expression.GetTokens()[0])
			{
			case 21:
				return expression.GetChildren().Count;
			case 17:
				return EvaluateNode(expression, cell);
			default:
				return 1.0;
			}
		}

		/// <summary>
		/// Evaluates the argument once and then dispatches on this node's label. Checks that depend
		/// on numeric value receive the 1904 setting, and an unrecognised label returns null.
		/// </summary>
		private object EvaluateInformation(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object value = EvaluateNode(expression, cell);
			switch (node.GetLabel())
			{
			case "ISLOGICAL":
				// Only a bool is logical. Null and every other type give false.
				if (value != null)
				{
					return value is bool;
				}
				return false;
			case "ISTEXT":
				return App.Calculation.ValueInspector.smethod_8(value);
			case "ISNONTEXT":
				return App.Calculation.ValueInspector.smethod_7(value);
			case "ISEVEN":
				return App.Calculation.ValueInspector.smethod_6(value, workbook.Settings.Date1904);
			case "ISODD":
				return App.Calculation.ValueInspector.smethod_5(value, workbook.Settings.Date1904);
			case "ERROR.TYPE":
				return App.Calculation.ValueInspector.smethod_4(value);
			case "N":
				return App.Calculation.ValueInspector.smethod_2(value, workbook.Settings.Date1904);
			case "TYPE":
				return App.Calculation.ValueInspector.smethod_1(value);
			default:
				return null;
			}
		}

		/// <summary>
		/// Decides from the argument's first token code, without evaluating it, for the listed
		/// codes. Name tokens are resolved through the workbook's names. Every other token falls
		/// back to evaluation, where only a CellArea result counts.
		/// </summary>
		private object EvaluateIsReference(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			if (expression.GetTokens() != null && expression.GetTokens().Length != 0)
			{
				switch (expression.GetTokens()[0])
				{
				case 22:
				case 23:
				case 28:
				case 29:
				case 30:
				case 31:
				case 32:
				case 64:
				case 96:
					return false;
				case 36:
				case 37:
				case 44:
				case 45:
				case 58:
				case 59:
				case 68:
				case 69:
				case 76:
				case 77:
				case 90:
				case 91:
				case 100:
				case 101:
				case 108:
				case 109:
				case 122:
				case 123:
					return true;
				case 35:
				case 67:
				case 99:
				{
					if (workbook.Worksheets.Names.Count == 0)
					{
						return false;
					}
					// The name index is the 16-bit value stored after the first token byte. It is
					// 1-based, so a stored 3 selects Names[2].
					ushort num = BitConverter.ToUInt16(expression.GetTokens(), 1);
					Name name = workbook.Worksheets.Names[num - 1];
					// A name counts as a reference only when it resolves to a cell area.
					if (name.GetCellArea(0, 0, false) != null)
					{
						return true;
					}
					return false;
				}
				default:
				{
					object evaluated = EvaluateNode(expression, cell);
					if (evaluated != null)
					{
						return evaluated is Aspose.Cells.CellArea;
					}
					return false;
				}
				}
			}
			// With no tokens, the argument is evaluated. A non-null result counts as a reference
			// if it is a CellArea or if the argument is INDEX.
			object obj = EvaluateNode(expression, cell);
			if (obj == null)
			{
				return false;
			}
			if (obj is string)
			{
				if (expression.GetLabel() == "INDEX")
				{
					return true;
				}
				return false;
			}
			if (obj is Aspose.Cells.CellArea)
			{
				return true;
			}
			if (expression.GetLabel() == "INDEX")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Null is blank. Other scalars, including an empty string, are not. A jagged array gives a
		/// same-shaped array of booleans that takes its width from row 0, with null rows reported
		/// as all blank.
		/// </summary>
		private object EvaluateIsBlank(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj == null)
			{
				return true;
			}
			if (obj is object[][] array)
			{
				object[][] result = new object[array.Length][];
				int num = array[0].Length;
				for (int i = 0; i < array.Length; i++)
				{
					result[i] = new object[num];
					for (int j = 0; j < num; j++)
					{
						result[i][j] = (array[i] == null || array[i][j] == null);
					}
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Parses text with DateTime.Parse, converts it to a serial number with the 1904 setting
		/// and drops the time part, so 45000.75 gives 45000. Null gives 0.0, and errors are
		/// returned unchanged. Numbers, unparsable text and serials of 0 or less give
		/// ErrorType.Value.
		/// </summary>
		private object EvaluateDateValue(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj == null)
			{
				return 0.0;
			}
			if (obj is ErrorType)
			{
				return obj;
			}
			if (Type.GetTypeCode(obj.GetType()) == TypeCode.String)
			{
				string str = (string)obj;
				try
				{
					DateTime dateTime = DateTime.Parse(str);
					double num = Math.Floor(Aspose.Cells.CellsHelper.GetDoubleFromDateTime(dateTime, workbook.Settings.Date1904));
					return num <= 0.0 ? ((object)ErrorType.Value) : ((object)num);
				}
				catch
				{
					return ErrorType.Value;
				}
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Parses text the same way as EvaluateDateValue but keeps only the fraction of the serial
		/// number. The int cast truncates, so 45000.75 gives 0.75. Null gives 0.0, errors pass
		/// through, and any other failure, or a serial of 0 or less, gives ErrorType.Value.
		/// </summary>
		private object EvaluateTimeValue(FormulaNode node, Cell cell)
		{
			FormulaNode expression = (FormulaNode)node.GetChildren()[0];
			object obj = EvaluateNode(expression, cell);
			if (obj == null)
			{
				return 0.0;
			}
			if (obj is ErrorType)
			{
				return obj;
			}
			if (Type.GetTypeCode(obj.GetType()) == TypeCode.String)
			{
				string str = (string)obj;
				try
				{
					DateTime dateTime = DateTime.Parse(str);
					double doubleFromDateTime = Aspose.Cells.CellsHelper.GetDoubleFromDateTime(dateTime, workbook.Settings.Date1904);
					return (doubleFromDateTime <= 0.0) ? ((object)ErrorType.Value) : ((object)(doubleFromDateTime - (int)doubleFromDateTime));
				}
				catch
				{
					return ErrorType.Value;
				}
			}
			return ErrorType.Value;
		}
	}
}
