/*
 * Evaluates a group of worksheet functions over parsed formula trees: a resolver that turns text
 * into references, date and time parsers, IS-family and error tests, and several numeric and
 * currency functions. Most methods take a function node and the calling cell, evaluate child nodes
 * through EvaluateNode, and return an error from a child as their own result. The reference
 * resolver reads the label of the parent node to choose what to return. That is a SheetArea
 * describing cells, a single number for ROW, COLUMN, ROWS or COLUMNS, or values read through
 * CalculateRange, ResolveRangeValue or ResolveFunctionValue. Numeric arguments are normalised with
 * the workbook's 1904 date setting before use.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;
using CellWriting;
using System.Runtime;

namespace App.Formulas
{    	
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Resolves the text produced by the first child as a reference. The text is trimmed and,
		/// when isA1Style is false, converted from R1C1 to A1 relative to the calling cell. It is
		/// then tried in order as sheet-qualified text, a single A1 cell, an unqualified A1 range
		/// and finally a range name; anything else gives #REF. An error from the child is returned
		/// unchanged and any non-string gives #REF.
		/// </summary>
		private object EvaluateReference(FormulaNode node, Cell cell, bool isA1Style)
		{
			// flag is true only when a calling cell exists and is calculated as an array; it
			// reaches CalculateRange for named areas and makes the range-name path skip its parent
			// checks.
			bool flag = (cell != null) && cell.IsCalculatedAsArray();
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object ooo = EvaluateNode(child, cell);
			if (ooo is ErrorType)
			{
				return ooo;
			}
			if (!(ooo is string))
			{
				return ErrorType.Ref;
			}

			string text = ((string) ooo).Trim();
			if (!isA1Style)
			{
				// R1C1 text must contain an uppercase R or C. The conversion reads cell.Row and
				// cell.Column, so this branch needs a calling cell.
				if ((text.IndexOf('R') == -1) && (text.IndexOf('C') == -1))
				{
					return ErrorType.Ref;
				}
				text = ReferenceParser.R1C1ToA1(text, cell.Row, cell.Column);
			}

			if (text.IndexOf("!") != -1)
			{
				// Splitting on every '!' means text with two or more '!' yields three or more
				// parts and ends in #REF; an empty sheet part such as "!A1" is rejected first.
				string[] array = text.Split(new char[] { '!' });
				if (array[0] == null || array[0] == "")
				{
					return ErrorType.Ref;
				}

				if (array.Length == 2)
				{
					string _str = array[0];
					// A quoted sheet name is unwrapped by dropping its first and last characters:
					// "'My Sheet'" has length 10, so Substring(1, 8) gives "My Sheet".
					if (_str[0] == '\'') 
					{
					 _str = array[0].Substring(1, (array[0].Length - 2) - 1 + 1);
					}

					// An unknown sheet name yields #REF before any cell part is read.
					int sheetIndex = Workbook.Worksheets.Formula.GetSheetIndex(_str);
					if (sheetIndex == -1) return ErrorType.Ref;
					Worksheet worksheet = Workbook.Worksheets[sheetIndex];

					// The cell part is upper-cased so "a1:b2" parses the same as "A1:B2".
					array[1] = array[1].ToUpper();

					//sheetname!A:A
					if (array[1].IndexOf(":") != -1)
					{
						string[] textRangeStrings = array[1].Split(new char[] { ':' });
						bool sft = false, eft = false, sfl = false, efl = false, sf5 = false, ef6 = false, sf7 = false, ef8 = false;
						int startRow; int startColumn;
						// Both ends are parsed by the same call. The range is accepted only when
						// both parses succeed and the third and fourth ref flags agree between
						// start and end; otherwise the result is #REF.
						bool ret1 = CellReferenceParser.CellNameToIndex(textRangeStrings[0], out startRow, out startColumn, true, ref sft, ref sfl, ref sf5, ref sf7);

						int endRow; int endColumn;
						bool ret2 = CellReferenceParser.CellNameToIndex(textRangeStrings[1], out endRow, out endColumn, true, ref eft, ref efl, ref ef6, ref ef8);

						if (ret1 == true && ret2 == true)
						{
	 						if (sf5 == ef6 && 
							sf7 == ef8)
							{
								// When the end's third flag is set the end column becomes 255,
								// when its fourth is set the end row becomes 65535, and the end
								// row is then capped by GetMaxRow for that sheet; if GetMaxRow
								// returns 40, an end row of 65535 becomes 40.
								if (ef6 == true) endColumn = 255;
	 							if (ef8 == true) endRow = 65535;
								endRow = Math.Min(this.GetMaxRow(worksheet.Index), endRow);
	 							// Under MATCH, VLOOKUP, OFFSET or the range operator the area
	 							// itself is returned as a SheetArea, so the caller works on the
	 							// cells rather than on values read here.
	 							if (node.GetParent() != null )
  								{
									string funName = node.GetParent().GetLabel();
									switch (funName)
									{
										case "MATCH": 
										case "VLOOKUP":
										case "OFFSET":
										case ":":
											SheetArea scope = new SheetArea();
											scope.cellArea = new CellArea();
											 scope.cellArea.StartRow = startRow;
											 scope.cellArea.EndRow = endRow;
											 scope.cellArea.StartColumn = startColumn;
											 scope.cellArea.EndColumn = endColumn;
											scope.sheetIndex = worksheet.Index;
											return scope;
									}
								}

								// Row and column indexes are passed on as parsed, so the range is
								// read at the indexes the text names.
								return CalculateRange(node, worksheet, cell, startRow, endRow, startColumn, endColumn, false, true);
							}
						}
						return ErrorType.Ref;
					} // sheetname!A1
					else if (LegacyReferenceHelper.IsCellName(array[1]))
					{						
						// Dollar signs are removed before the name becomes zero-based indexes, so
						// "$B$3" gives row 2, column 1.
						int r, c;
						CellsHelper.CellNameToIndex(array[1].Replace("$", ""), out r, out c);

						// Under ROW or COLUMN the one-based index is returned, so row 2 gives 3;
						// ROWS and COLUMNS give 1 for one cell; OFFSET and the range operator get
						// a one-cell SheetArea.
						if (node.GetParent() != null)
						{
 							string funName = node.GetParent().GetLabel();
							switch (funName)
							{
								case "OFFSET": 
								case ":":
									SheetArea scope = new SheetArea();
									scope.cellArea = new CellArea();
									scope.cellArea.StartRow = r;
									scope.cellArea.EndRow = r;
									scope.cellArea.StartColumn = c;
									scope.cellArea.EndColumn = c;
									scope.sheetIndex = worksheet.Index;
									return scope;
								case "ROW":
									return r + 1d;
								case "COLUMN":
									return c + 1d;
								case "ROWS":
									return 1d;
								case "COLUMNS":
									return 1d;
							}
						}
						return ResolveFunctionValue(null, worksheet, cell, r, c);
					}
					else
					{
						// Any other text after the '!' is looked up as a name scoped to that
						// sheet; the second element of the returned pair is the name's index, -1
						// when it is absent.
						int[] nameIndex = Workbook.Worksheets.Names.FindNameIndexes(sheetIndex, array[1], false, false);
						int index = nameIndex[1];
						if (index != -1)
						{
							Name worksheetName = Workbook.Worksheets.Names[index];

							// Only names that refer to cells are resolved; any other name falls
							// through to #REF.
							if (worksheetName.RefersToCells())
							{
								int c0 = 0;
								int c1 = 0;
								int r0 = 0;
								int r1 = 0;
								int num8 = 0;
								// GetCellArea returns five integers: the first is used as an
								// extern-sheet entry, the second and fourth as start and end row,
								// the third and fifth as start and end column. The extern-sheet
								// entry is then resolved to a book index and a first sheet index.
								int[] cellArea = worksheetName.GetCellArea(0, 0, false);
								c0 = cellArea[0];
								c1 = cellArea[1];
								r1 = cellArea[2];
								r0 = cellArea[3];
								num8 = cellArea[4];
								int sheetIndex2 = Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(c0);
								int num10 = Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(c0);

								if (node.GetParent() != null)
								{
									string funName = node.GetParent().GetLabel();
									switch (funName)
									{
										case "OFFSET": 
										case ":":
											SheetArea scope = new SheetArea();
											scope.cellArea = new CellArea();
											scope.cellArea.StartRow = c1;
											scope.cellArea.EndRow = r0; 
											scope.cellArea.StartColumn = r1;
											scope.cellArea.EndColumn = num8;
											scope.sheetIndex = num10;
											return scope;
										case "ROW":
											return c1 + 1d;
										case "COLUMN":
											return r1 + 1d;
										case "ROWS":
											// ROWS and COLUMNS count inclusively, so rows 4 to 6
											// give 6 - 4 + 1 = 3.
											return (double)r0 - (double)c1 + 1d;
										case "COLUMNS":
											return (double)num8 - (double)r1 + 1d;
									}
								}

								// A one-cell name yields a single value, read locally when the
								// name's book is this workbook and through ExternalRangeResolver
								// otherwise.
								if (c1 == r0 && r1 == num8)
								{
									if (sheetIndex2 == Workbook.Worksheets.GetSelfBookIndex())
										return ResolveFunctionValue(node, Workbook.Worksheets[num10], cell, c1, r1);
									else
										return ExternalRangeResolver.GetCellValue(Workbook.Worksheets, sheetIndex2, num10, c1, r1);
								}
								else if (sheetIndex2 == Workbook.Worksheets.GetSelfBookIndex())
								{
									// The casts keep only the low 16 bits of the rows and the low
									// 8 bits of the columns, so a row index of 70000 would be read
									// as 4464.
									return CalculateRange(node, Workbook.Worksheets[num10], cell, 
										(int)(ushort)c1, (int)(ushort)r0, (int)(byte)r1, (int)(byte)num8, flag, true);
								}
								else
									return ExternalRangeResolver.GetAreaValues(node, sheetIndex2, Workbook.Worksheets, num10, c1, r1, r0, num8, this.cacheTable, null);
							}
						}
						return ErrorType.Ref;
					}
				}
				else
				{
					return ErrorType.Ref;
				}
			}

			// Convert the Range name from A1 with $ symbol
			if (LegacyReferenceHelper.IsCellName(text))
			{
				// Text without a sheet part that names one cell resolves on the calling cell's
				// sheet, or on the active sheet when there is no cell. ROWS and COLUMNS get no
				// special case here and fall through to the cell's value.
				int r, c;
				CellsHelper.CellNameToIndex(text.Replace("$", ""), out r, out c);
 
				if (node.GetParent() != null)
				{
					string funName = node.GetParent().GetLabel();
					switch (funName)
					{
						case ":":
						case "OFFSET":
							SheetArea scope = new SheetArea();
							scope.cellArea = new CellArea();
							scope.cellArea.StartRow = r;
							scope.cellArea.EndRow = r;
							scope.cellArea.StartColumn = c;
							scope.cellArea.EndColumn = c;
							// A plain A1 reference without a sheet part resolves on the calling
							// cell's sheet, or on the active sheet when there is no cell.
							scope.sheetIndex = (cell != null) ? cell.cells.GetWorksheet().Index : Workbook.Worksheets.ActiveSheetIndex;
							return scope;
						case "ROW":
							return r + 1d;
						case "COLUMN":
							return c + 1d;
					}
				}

				return ResolveFunctionValue(null, (cell != null) ? cell.cells.GetWorksheet() : Workbook.Worksheets[Workbook.Worksheets.ActiveSheetIndex], cell, r, c);
			}

			// An unqualified range always uses the calling cell's sheet, so this branch needs a
			// calling cell. The text is not upper-cased here. The flag checks match the
			// sheet-qualified case, and COUNT and COUNTA read the range through ResolveRangeValue.
			if (text.IndexOf(":") != -1)
			{
				string[] arraystr = text.Split(new char[] { ':' });

				bool sft = false, eft = false, sfl = false, efl = false, sf5 = false, ef6 = false, sf7 = false, ef8 = false;
				int startRow; int startColumn;
				bool ret1 = CellReferenceParser.CellNameToIndex(arraystr[0], out startRow, out startColumn, true, ref sft, ref sfl, ref sf5, ref sf7);

				int endRow; int endColumn;
				bool ret2 = CellReferenceParser.CellNameToIndex(arraystr[1], out endRow, out endColumn, true, ref eft, ref efl, ref ef6, ref ef8);

				if (ret1 == true && ret2 == true)
				{
	 				if (sf5 == ef6 && 
						sf7 == ef8)
					{
						if (ef6 == true) endColumn = 255;
	 					if (ef8 == true) endRow = 65535;
						endRow = Math.Min(this.GetMaxRow(cell.Worksheet.Index), endRow);
	 					if (node.GetParent() != null )
  						{
							string funName = node.GetParent().GetLabel();
							switch (funName)
							{
								case "MATCH": 
								case "VLOOKUP":
								case "OFFSET":
								case ":":
									SheetArea scope = new SheetArea();
									scope.cellArea = new CellArea();
									 scope.cellArea.StartRow = startRow;
									 scope.cellArea.EndRow = endRow;
									 scope.cellArea.StartColumn = startColumn;
									 scope.cellArea.EndColumn = endColumn;
									  scope.sheetIndex = cell.cells.GetWorksheet().Index;
									return scope;
								case "COUNT":
								case "COUNTA":
                                    return this.ResolveRangeValue(node, cell.cells.GetWorksheet(), cell, startRow, endRow, startColumn, endColumn);

							}
						}
 
						return CalculateRange(node, cell.cells.GetWorksheet(), cell, startRow, endRow, startColumn, endColumn, true);
					}
				}
	
				return ErrorType.Ref;
			}

			// Remaining text is tried as a range name known to the workbook; if none matches, the
			// result is #REF.
			Range nameRange = this.Workbook.Worksheets.GetRangeByName(text);
			if (nameRange != null)
			{
				bool useFirstValue = false;
				// In array calculation all checks below are skipped and the whole named range is
				// read through ResolveRangeValue.
				if (!flag)
				{
					// Without a calling cell the named area itself is returned.
					if (cell == null)
						return new SheetArea() { sheetIndex = nameRange.Worksheet.Index, cellArea = nameRange.Area };

					// When the node has no parent or the parent has no label, useFirstValue is set
					// and only the top-left cell's value is returned.
					if ((node.GetParent() != null) && (node.GetParent().GetLabel() != null))
					{
						if (node.GetParent() != null && (node.GetParent().GetLabel() != null))
						{
							string funName = node.GetParent().GetLabel();
							switch (funName)
							{
								// Lookup functions leave useFirstValue false, so they receive the
								// whole range through ResolveRangeValue.
								case "VLOOKUP":
								case "HLOOKUP":
								case "MATCH":
								case "INDEX":
									break;
								case "OFFSET":
								case ":":
							return new SheetArea() {sheetIndex = nameRange.Worksheet.Index, cellArea = nameRange.Area};
								case "COUNTIF":
									//Only if the name range is the first argument of COUNTIF function should the referenced range be returned
						            if (node.GetParent().GetChildren()[0] == node) return new SheetArea() {sheetIndex = nameRange.Worksheet.Index, cellArea = nameRange.Area};
									else
										useFirstValue = true;
									break;
								case "ROW":
									return (double)(nameRange.FirstRow + 1);
								case "COLUMN":
									return (double)(nameRange.FirstColumn + 1);
								case "ROWS":
									return (double)nameRange.RowCount;
								case "COLUMNS":
									return (double)nameRange.ColumnCount;
								default:
									// For any other parent, only the first cell is used when
									// IsReferenceInConditional reports so for this node.
									useFirstValue = App.Web.ArgumentChecker.IsReferenceInConditional(node, true);
									break;
							}
						}
						else
						{
							useFirstValue = true;
						}
					}
					else
					{
						useFirstValue = true;
					}
				}
				if (useFirstValue)
				{
					// nameRange[0, 0] is the top-left cell; its own sheet and indexes are used to
					// read its value.
					Cell firstCell = nameRange[0, 0];
					return ResolveFunctionValue(null, firstCell.cells.GetWorksheet(), cell, firstCell.Row, firstCell.Column);
				}
                // Inclusive end indexes come from the counts: FirstRow 4 with RowCount 3 covers
                // rows 4 to 6.
                return this.ResolveRangeValue(node, nameRange.Worksheet, cell, nameRange.FirstRow, nameRange.FirstRow + nameRange.RowCount - 1, nameRange.FirstColumn, nameRange.FirstColumn + nameRange.ColumnCount - 1);
			}
			return ErrorType.Ref;
		}

		/// <summary>
		/// Evaluates the single argument and passes it, with the workbook's 1904 setting, to
		/// ValueConverter.ToWholeDateSerial, whose result is returned as is.
		/// </summary>
		private object EvaluateDateValue(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
  			return ValueConverter.ToWholeDateSerial(obj2, Workbook.Settings.Date1904);
		}

		/// <summary>
		/// Reads four required and two optional arguments in order, stopping at the first that does
		/// not normalise to a double and returning that value. The second must lie between 1 and
		/// the third, so 3 with a third of 2 gives #NUM. The fifth and sixth default to 0, and a
		/// negative sixth gives #NUM before ComputeInterestPayment runs.
		/// </summary>
		private object EvaluateFinancialSeries(FormulaNode node, Cell cell)
		{
			int count = node.GetChildren().Count;
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object ooo0 = this.EvaluateNode(child, cell);
			object double0 = ValueConverter.NormalizeValue(ooo0, Workbook.Settings.Date1904);
			if (double0 is double)
			{
				double num2 = (double) double0;
				FormulaNode item = (FormulaNode) node.GetChildren()[1];
				object ooo1 = this.EvaluateNode(item, cell);
				object double1 = ValueConverter.NormalizeValue(ooo1, Workbook.Settings.Date1904);
				if (double1 is double)
				{
					double num3 = (double) double1;
					FormulaNode class5 = (FormulaNode) node.GetChildren()[2];
					object ooo2 = this.EvaluateNode(class5, cell);
					object double2 = ValueConverter.NormalizeValue(ooo2, Workbook.Settings.Date1904);
					if (double2 is double)
					{
						double num4 = (double) double2;
						if ((num3 >= 1.0) && (num3 <= num4))
						{
							FormulaNode class2 = (FormulaNode) node.GetChildren()[3];
							object ooo3 = this.EvaluateNode(class2, cell);
							object double3 = ValueConverter.NormalizeValue(ooo3, Workbook.Settings.Date1904);
							if (double3 is double)
							{
								double num5 = (double) double3;
								double num6 = 0.0;
								double num7 = 0.0;
								if (count > 4)
								{
									FormulaNode class3 = (FormulaNode) node.GetChildren()[4];
									object ooo4 = this.EvaluateNode(class3, cell);
									object double4 = ValueConverter.NormalizeValue(ooo4, Workbook.Settings.Date1904);
									if (double4 is double)
									{
										num6 = (double) double4;
										if (count > 5)
										{
											FormulaNode class4 = (FormulaNode) node.GetChildren()[5];
											object ooo5 = this.EvaluateNode(class4, cell);
											object double5 = ValueConverter.NormalizeValue(ooo5, Workbook.Settings.Date1904);
											if (double5 is double) num7 = (double) double5;
											else return double5; //Return the Cells Error
 										}
									}
									else return double4; //Return the Cells Error
								}
								if (num7 < 0.0) return ErrorType.Number;
									return FinancialFunctions.ComputeInterestPayment(num2, num3, num4, num5, num6, num7);
							}
							return double3;
						}
						return ErrorType.Number;
					}
					return double2;
				}
				return double1;
 			}
			return double0;
		}

		/// <summary>
		/// Treats the first argument as an array whose top-left value becomes the first input to
		/// PercentRankCalculator.Calculate and whose remaining numbers form the data set. Empty
		/// data gives #NUM. The second argument defaults to 0.1 when absent or not a double.
		/// </summary>
		private object ComputeTrimmedMean(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is System.Array)
			{
				System.Array values = (System.Array) obj2;
				object valueRow1 = values.GetValue(0);
				double num2 = 0.0;
				if (valueRow1 is System.Array)
				{
					object itemStart2 = ValueConverter.NormalizeValue(((System.Array) valueRow1).GetValue(0), Workbook.Settings.Date1904);
					if (itemStart2 is double)
					{
						num2 = (double) itemStart2;
					
						ArrayList list = new ArrayList();
						// With several rows only the first item of each later row is collected.
						if (values.Length > 1)
						{
							for (int i = 1; i < values.Length; i++)
							{
								valueRow1 = values.GetValue(i);
								if (valueRow1 is System.Array)
								{
									object obj3 = ((System.Array) valueRow1).GetValue(0);
									if (obj3 != null)
									{
										// In the multi-row case an error in a later row is
										// returned at once; doubles are kept, DateTime values
										// become serials, and strings, booleans and other types
										// are skipped.
										if (obj3 is ErrorType)
										{
											return obj3;
										}
										switch (System.Type.GetTypeCode(obj3.GetType()))
										{
											case TypeCode.Double:
												list.Add(obj3);
												break;

											case TypeCode.DateTime:
												list.Add(CellsHelper.GetDoubleFromDateTime((DateTime) obj3, Workbook.Settings.Date1904));
												break;
										}
									}
								}
							}
						}
						else
						{
							// A single row is read across its columns after the first item, and
							// any entry that does not normalise to a double is returned instead of
							// a result.
							values = (System.Array) values.GetValue(0);
							for (int j = 1; j < values.Length; j++)
							{
								object obj15 = values.GetValue(j);
								if (obj15 != null)
								{
									itemStart2 = ValueConverter.NormalizeValue(obj15, Workbook.Settings.Date1904);
									if (!(itemStart2 is double))
									{
										return itemStart2;
									}
									list.Add(itemStart2);
								}
							}
						}
						if (list.Count < 1) return ErrorType.Number;
						double[] arrray1 = (double[]) list.ToArray(typeof(double));
						double permil1 = 0.1;
						if (node.GetChildren().Count > 1)
						{
							child = (FormulaNode) node.GetChildren()[1];
							obj2 = EvaluateNode(child, cell);
							if (obj2 is double) permil1 = (double) obj2;
						}
						PercentRankCalculator class2 = new PercentRankCalculator();
						return class2.Calculate(num2, arrray1, permil1);
					}
					return itemStart2;
				}
				return ErrorType.Number;
			}

			else if (obj2 is ErrorType)
			{
				return obj2;
			}

			else if (obj2 is double)
			{
				// A plain number as first argument never gives a value. A second argument of about
				// -1 or below gives #VALUE, since -1 + 1 = 0 is at most Epsilon. Any other number
				// gives #NUM, a non-error non-number gives #VALUE, and an error is returned.
				if (node.GetChildren().Count > 1)
				{
					child = (FormulaNode) node.GetChildren()[1];
					obj2 = EvaluateNode(child, cell);
					if (obj2 is double)
					{
						if (((double) obj2) + 1 <= double.Epsilon)
						{
							return ErrorType.Value;
						}
						return ErrorType.Number;
					}
					else if (!(obj2 is ErrorType))
					{
						return ErrorType.Value;
					}
					return obj2;
				}
				return ErrorType.Number;
			}

			// Strings, booleans and other non-array values give #VALUE.
			return ErrorType.Value;
		}

		/// <summary>
		/// Errors and jagged arrays are checked by CellInfoFunctions; every other value, including
		/// null, gives false.
		/// </summary>
		private object ToLogicalValue(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is ErrorType)
			{
				return CellInfoFunctions.IsErrorOfError((ErrorType) obj2);
			}
			if (obj2 is object[][])
			{
				return CellInfoFunctions.IsErrorOfArray((object[][]) obj2);
			}
			return false;
		}

		/// <summary>
		/// The second argument is evaluated only for the seven listed error kinds; any other value,
		/// including an ErrorType not listed, is returned unchanged.
		/// </summary>
		private object IfError(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is ErrorType)
			{
				switch ((ErrorType) obj2)
				{
					case ErrorType.Null:
					case ErrorType.Div:
					case ErrorType.Value:
					case ErrorType.Ref:
					case ErrorType.Name:
					case ErrorType.Number:
					case ErrorType.NA:
						child = (FormulaNode) node.GetChildren()[1];
						return this.EvaluateNode(child, cell);
				}
			}
			return obj2;
		}

		/// <summary>
		/// Builds a jagged array with the same row count and the first row's width, holding
		/// ValueInspector.IsErr for each element. A null row is filled with
		/// WorkbookDefaults.FalseValue, and a non-array argument gives a single IsErr result.
		/// </summary>
		private object ToValueArray(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is object[][])
			{
				object[][] ary1 = (object[][]) obj2;
				int num1 = ary1[0].Length;
				object[][] _array = new object[ary1.Length][];
				for (int i = 0; i < ary1.Length; i++)
				{
					_array[i] = new object[num1];

					if (ary1[i] == null)
					{
						for (int j = 0; j < num1; j++)
						{
							_array[i][j] = WorkbookDefaults.FalseValue;
						}
					}
					else
					{
						for (int j = 0; j < num1; j++)
						{
							_array[i][j] = ValueInspector.IsErr(ary1[i][j]);
						}
					}
				}
				return _array;
			}
			return ValueInspector.IsErr(obj2);
		}

		/// <summary>
		/// Only the NA error gives true; other errors and all values give false.
		/// </summary>
		private object IsNa(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is ErrorType)
			{
				return (((ErrorType) obj2) == ErrorType.NA);
			}
			return false;
		}

		/// <summary>
		/// An array goes whole to NumericCellMask for a per-element result; otherwise only double
		/// and DateTime count as numbers, and null gives false.
		/// </summary>
		private object IsNumber(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 == null)
			{
				return false;
			}
			if (obj2 is System.Array)
			{
				return ArrayFormulaHelper.NumericCellMask(obj2);
			}
			switch (System.Type.GetTypeCode(obj2.GetType()))
			{
				case TypeCode.Double:
				case TypeCode.DateTime:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Looks only at the first token byte of the argument: 0x15 returns the child count as an
		/// int, 0x11 evaluates the argument, and any other token gives 1.0 without evaluation.
		/// </summary>
		private object ReferenceCountOrValue(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			switch (child.GetTokens()[0])
			{
				case 0x15:
				{
					return child.GetChildren().Count;
				}

				case 0x11:
				{
					return EvaluateNode(child, cell);
				}
			}
			return 1d;
		}

		/// <summary>
		/// Evaluates the argument once and dispatches on this node's own label. ISLOGICAL is true
		/// only for a bool and false for null, and an unrecognised label gives null.
		/// </summary>
		private object EvaluateIsFunction(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			switch (node.GetLabel())
			{
				case "ISLOGICAL":
					if (obj2 != null)
					{
						return ((obj2 is bool));
					}
					break;

				case "ISTEXT":
					return ValueInspector.IsText(obj2);

				case "ISNONTEXT":
					return ValueInspector.IsNonText(obj2);

				case "ISEVEN":
					return ValueInspector.IsEven(obj2, Workbook.Settings.Date1904);

				case "ISODD":
					return ValueInspector.IsOdd(obj2, Workbook.Settings.Date1904);

				case "ERROR.TYPE":
					return ValueInspector.GetErrorTypeNumber(obj2);

				case "N":
					return ValueInspector.ToNumberOrZero(obj2, Workbook.Settings.Date1904);

				case "TYPE":
					return ValueInspector.GetTypeNumber(obj2);

				default:
					return null;
			}
			return false;
		}

		/// <summary>
		/// Decides from the argument's first token byte where it can, without evaluating: the first
		/// listed tokens always give false and the last group always true. Tokens outside the lists
		/// are evaluated and count only when they yield a CellArea.
		/// </summary>
		private object IsReference(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			if ((child.GetTokens() != null) && (child.GetTokens().Length != 0))
			{
				byte token = child.GetTokens()[0];
				switch (token)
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

					case 35:
					case 67:
					case 99:
						// For these tokens the two bytes after the first are read as a one-based
						// index into the workbook names, and the answer is whether that name has a
						// cell area; with no names defined the answer is false.
						if (Workbook.Worksheets.Names.Count == 0)
						{
							return false;
						}
						// BitConverter uses the platform's byte order; bytes 0x02 0x00 on a
						// little-endian machine give 2, the second name.
						ushort num = System.BitConverter.ToUInt16(child.GetTokens(), 1);
						if (Workbook.Worksheets.Names[(int) num - 1].GetCellArea(0, 0, false) != null)
						{
							return true;
						}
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

					default:
						object obj3 = this.EvaluateNode(child, cell);
						if (obj3 == null)
						{
							return false;
						}
						if (obj3 is CellArea)
						{
							return true;
						}
						return false;
				}
			}
			else
			{
				// Without tokens the argument is evaluated; a CellArea counts as a reference, and
				// any other non-null result counts only when the argument node is INDEX.
				object obj4 = this.EvaluateNode(child, cell);
				if (obj4 == null)
				{
					return false;
				}
				if (obj4 is string)
				{
					if (child.GetLabel() == "INDEX")
					{
						return true;
					}
					return false;
				}
				if (!(obj4 is CellArea))
				{
					if (child.GetLabel() == "INDEX")
					{
						return true;
					}
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// A null argument is blank. For a jagged array each element is true where its row or the
		/// element itself is null, with the width taken from the first row; any other value gives
		/// false.
		/// </summary>
		private object IsBlank(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 == null)
			{
				return true;
			}
			if (obj2 is object[][])
			{
				object[][] ary1 = (object[][]) obj2;
				object[][] _array2 = new object[ary1.Length][];
				int num = ary1[0].Length;
				for (int i = 0; i < ary1.Length; i++)
				{
					_array2[i] = new object[num];
					for (int j = 0; j < num; j++)
					{
						object[] objArray1 = _array2[i];
						int num4 = j;
						int num3;
						// num3 is 0 for a present element and 1 otherwise, so the stored bool is
						// true only for missing entries.
						if ((ary1[i] != null) && (ary1[i][j] != null)) num3 = 0; else num3 = 1;
						objArray1[num4] = num3 != 0;
					}
				}
				return _array2;
			}
			return false;
		}

		/// <summary>
		/// Null gives 0 and non-string values give #VALUE. Strings are parsed by DateTime.Parse
		/// under the current culture and the serial is floored, so 43895.75 becomes 43895; a serial
		/// of 0 or less, or text that fails to parse, gives #VALUE.
		/// </summary>
		private object DateValue(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 == null)
			{
				return 0.0;
			}
			if (obj2 is ErrorType)
			{
				return obj2;
			}
			System.TypeCode numberTypeCode = System.Type.GetTypeCode(obj2.GetType());
			if (numberTypeCode == System.TypeCode.String)
			{
				string text = (string) obj2;
				object o;
				try
				{
					DateTime time1 = DateTime.Parse(text);
					double double1 = Math.Floor(CellsHelper.GetDoubleFromDateTime(time1, Workbook.Settings.Date1904));
					if (double1 <= 0.0)
					{
						o = ErrorType.Value;
					}
					else
					{
						o = double1;
					}
				}
				catch
				{
					o = ErrorType.Value;
				}
				return o;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Parses text the same way as DateValue but keeps only the fraction of the serial, so
		/// 43895.75 gives 0.75; null gives 0.
		/// </summary>
		private object TimeValue(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 == null)
			{
				return 0.0;
			}
			if (obj2 is ErrorType)
			{
				return obj2;
			}
			System.TypeCode numberTypeCode = System.Type.GetTypeCode(obj2.GetType());
			if (numberTypeCode == System.TypeCode.String)
			{
				string text1 = (string) obj2;
				object o;
				try
				{
					DateTime time1 = DateTime.Parse(text1);
					double double1 = CellsHelper.GetDoubleFromDateTime(time1, Workbook.Settings.Date1904);
					if (double1 <= 0.0)
					{
						o = ErrorType.Value;
					}
					else
					{
						o = double1 - ((int) double1);
					}
				}
				catch
				{
					o = ErrorType.Value;
				}
				return o;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Reads two numeric arguments and a text unit and returns DateFunctions.DateDif of them. A
		/// null or non-string unit gives #NUM, and a first or second argument that does not
		/// normalise to a double is returned as is.
		/// </summary>
		private object FormatText(FormulaNode node, Cell cell)
		{
			object obj2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (obj2 is double)
			{
				double fyear = (double) obj2;
				object fmonth = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell), Workbook.Settings.Date1904);
				if (fmonth is double)
				{
					double num2 = (double) fmonth;					
					object ooo2 = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
					if (ooo2 == null)
					{
						return ErrorType.Number;
					}
					if (ooo2 is string)
					{
						return DateFunctions.DateDif(fyear, num2, (string) ooo2, Workbook.Settings.Date1904);
					}
					return ErrorType.Number;
				}
				return fmonth;
			}
			return obj2;
		}

		/// <summary>
		/// Evaluates exactly three arguments, replacing null with 0 and returning the first error
		/// met; later arguments are not evaluated after it. The array check reads the calling cell,
		/// so this needs a cell. Three jagged arrays in an array-calculated cell go to
		/// DateOfArrays, everything else to DateFunctions.Date.
		/// </summary>
		private object EvaluateIf(FormulaNode node, Cell cell)
		{
			object[] oooArray3 = new object[3];
			for (int i = 0; i < 3; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				oooArray3[i] = this.EvaluateNode(argument, cell);
				if (oooArray3[i] == null)
				{
					oooArray3[i] = 0d;
				}
				else if (oooArray3[i] is ErrorType)
				{
					return oooArray3[i];
				}
			}
			if (cell.IsCalculatedAsArray() && (oooArray3[0] is object[][]) && (oooArray3[1] is object[][]) && (oooArray3[2] is object[][]))
			{
				return DateFunctions.DateOfArrays(oooArray3, Workbook);
			}
			return DateFunctions.Date(oooArray3, Workbook);
		}

		/// <summary>
		/// Reads two numeric arguments and an optional third; any nonzero third sets the flag
		/// passed to GetDays360, so 1 gives true and 0 false. A non-double argument is returned as
		/// is.
		/// </summary>
		private object EvaluateBinaryFunction(FormulaNode node, Cell cell)
		{
			object obj2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (obj2 is double)
			{
				double num2 = (double) obj2;
				object ooo2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell), Workbook.Settings.Date1904);
				if (ooo2 is double)
				{
					double num3 = (double) ooo2;
					bool dette = false;
					if (node.GetChildren().Count > 2)
					{
						object ooo3 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell), Workbook.Settings.Date1904);
						if (ooo3 is double)
						{
							if (((double) ooo3) != 0.0) dette = true;
						}
						else return ooo3;
					}
					return DateCalculator.GetDays360(num2, num3, dette, Workbook.Settings.Date1904);
				}
				return ooo2;
			}
			return obj2;
		}

		/// <summary>
		/// Formats the first argument as currency with a leading dollar sign and parentheses for
		/// negatives. The optional second argument sets the decimals, 2 by default, and more than
		/// 127 gives #VALUE.
		/// </summary>
		private object FormatDollar(FormulaNode node, Cell cell)
		{
			int num = 2;
			object ooo1 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (ooo1 is ErrorType)
			{
				return ooo1;
			}
			double arg_1 = (double)ooo1;
			if (node.GetChildren().Count == 2)
			{
				ooo1 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell), Workbook.Settings.Date1904);
				if (ooo1 is ErrorType)
				{
					return ooo1;
				}
				num = (int) App.Helpers.ValueConverter.ToDouble(ooo1);
			}
			if (num > 0x7f)
			{
				return ErrorType.Value;
			}
			bool flag = false;
			if (arg_1 < 0)
			{
				flag = true;
				arg_1 = System.Math.Abs(arg_1);
			}
			// With zero or more decimals the absolute value is formatted with group separators, so
			// -1234.5 with 2 gives "($1,234.50)" under a culture that groups with commas.
			if (num >= 0)
			{
				string text1;
				if (num == 0)
				{
					text1 = "#,##0";
				}
				else
				{
					text1 = "#,##0." + new string('0', num);
				}
				if (flag)
				{
					return "($" + arg_1.ToString(text1) + ")";
				}
				return ("$" + arg_1.ToString(text1));
			}
			// Negative decimals round to a power of ten by adding 0.5 and truncating: 1234.5 with
			// -2 gives 12.345 + 0.5 = 12.845, truncated to 12, times 100 = 1200, written without
			// grouping.
			arg_1 = ((int) ((arg_1 / System.Math.Pow(10, -num)) + 0.5)) * System.Math.Pow(10, -num);
			if (flag)
			{
				return "($" + arg_1.ToString() + ")";
			}
			return ("$" + arg_1.ToString());
		}
	}
}
