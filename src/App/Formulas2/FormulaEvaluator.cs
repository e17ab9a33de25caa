/*
 * Evaluates parsed formula trees against the cells of a workbook. EvaluateCellValue and
 * EvaluateNode switch on the node type and send operands, operators and functions to their
 * handlers, and each operator handler evaluates its children through that same three-way switch.
 * Range and intersection operators turn SheetArea bounds into value grids through CalculateRange,
 * or through ExternalRangeResolver for another workbook, and comparisons apply Compare element by
 * element over object[][] grids. The evaluator keeps shared state for its lifetime: per-sheet row
 * limits that are filled lazily, with -1 meaning not yet computed; a cache of first non-blank
 * rows; and a list of at most 40 range grids, which BuildRangeCache clamps and LoadRangeCache
 * fills. Errors travel as ErrorType values, and the binary operators return the left operand's
 * error before the right one's.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Helpers;
using App.Calculation;
using App.Formatting.Tokens;
using App.Layout;
using Lookup;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Per-sheet cache of RowStore.GetMaxRow, floored at 0 and read through GetRowCount; -1
		/// marks a sheet not yet computed.
		/// </summary>
		private int[] columnMap;

		/// <summary>
		/// Per-sheet cache of RowStore.MaxDataRow, floored at 0 and read through GetMaxDataRow; -1
		/// marks a sheet not yet computed.
		/// </summary>
		private int[] ReferenceBuffer;

		/// <summary>
		/// Maps a "sheetIndex-column" string key to the first row index holding a non-blank cell in
		/// that column, or to -1 when there is none.
		/// </summary>
		private Hashtable firstNonBlankRowCache = new Hashtable();

		internal Cell currentCell;

		internal bool CompatibilityMode = false;

		internal bool allowDirectRange = false;

		internal CalculationMode calculationMode = CalculationMode.Automatic;

		private bool customFunctionEnabled;

		private Random random;

		private bool createCalcChain;

		/// <summary>
		/// Holds RangeCacheEntry grids in insertion order; LoadRangeCache keeps at most 40 of them
		/// and evicts the oldest first.
		/// </summary>
		private ArrayList rangeCache;

		private ArrayList pendingFormulas = new ArrayList();

		/// <summary>
		/// Passed to ExternalRangeResolver when a range operator refers to a workbook other than
		/// the local one.
		/// </summary>
		private Hashtable crossSheetCache;

		private ICustomFunction customFunction;

		private int SkippedCount;

		internal Workbook workbook;

		private bool isIterating;

		private Hashtable dependencyIndex;

		private ArrayList dependencyList;

		private int calcStackSize;

		/// <summary>
		/// Both per-sheet arrays are sized to the worksheet count at construction and start at -1,
		/// so the first lookup for each sheet reads the row store.
		/// </summary>
		internal FormulaEvaluator(Workbook workbook)
		{
			this.workbook = workbook;

			this.rangeCache = new ArrayList();
			this.crossSheetCache = new Hashtable();

			this.calcStackSize = workbook.Settings.CalcStackSize;

			this.createCalcChain = workbook.Settings.CreateCalcChain;

			this.columnMap = new int[workbook.Worksheets.Count];
			this.ReferenceBuffer = new int[this.columnMap.Length];

			for (int i = 0; i < this.columnMap.Length; i++)
			{
				this.columnMap[i] = -1;
				this.ReferenceBuffer[i] = -1;
			}
		}

		/// <summary>
		/// Stores the flag and the custom function handler together; the two values are set as a
		/// pair.
		/// </summary>
		internal void SetCustomFunction(bool enabled, ICustomFunction function)
		{
			this.customFunctionEnabled = enabled;
			this.customFunction = function;
		}

		/// <summary>
		/// Computes the value for a sheet on first use and answers later calls from
		/// ReferenceBuffer. An empty sheet yields 0 because of the Math.Max floor.
		/// </summary>
		internal int GetMaxDataRow(int sheetIndex)
		{
			if (this.ReferenceBuffer[sheetIndex] < 0)
			{
				this.ReferenceBuffer[sheetIndex] = Math.Max(this.workbook.Worksheets[sheetIndex].Cells.Rows.RowStore.MaxDataRow, 0);
			}
			return this.ReferenceBuffer[sheetIndex];
		}

		/// <summary>
		/// Works like GetMaxDataRow but caches RowStore.GetMaxRow in columnMap.
		/// </summary>
		internal int GetRowCount(int sheetIndex)
		{
			if (this.columnMap[sheetIndex] < 0)
			{
				this.columnMap[sheetIndex] = Math.Max(this.workbook.Worksheets[sheetIndex].Cells.Rows.RowStore.GetMaxRow(), 0);
			}
			return this.columnMap[sheetIndex];
		}

		/// <summary>
		/// Returns the index of the first row whose cell in the given column is non-blank, or -1
		/// when no such row exists. Both results are cached per sheet and column.
		/// </summary>
		internal int FindFirstNonBlankRow(int sheetIndex, int column)
		{
			int maxRow = this.GetMaxDataRow(sheetIndex);

			// When the max data row is 0, 0 is returned at once, without a scan and without
			// caching.
			if (maxRow == 0)
			{
				return 0;
			}

			string key = sheetIndex + "-" + column;

			// A cached -1 is not null, so a column already found empty is not scanned again.
			if (firstNonBlankRowCache[key] != null)
			{
				return (int)firstNonBlankRowCache[key];
			}

			// The enumerator walks rows in ascending order, so the first match found is the
			// smallest row index.
			IRowEnumerator rowEnumerator = this.workbook.Worksheets[sheetIndex].Cells.Rows.RowStore.GetRowEnumerator(-1, -1, true);

			while (rowEnumerator.MoveNext())
			{
				Row row = rowEnumerator.CurrentRow();

				Cell cell = row.GetCellOrNull(column);

				if (cell != null && !cell.IsBlank)
				{
					firstNonBlankRowCache[key] = row.Index;
					return row.Index;
				}
			}

			firstNonBlankRowCache[key] = -1;
			return -1;
		}

		/// <summary>
		/// Normalises and clamps an area before looking it up in the range cache. With useDataRows
		/// the row limit is the max data row, otherwise the row count. For example, rows 5..1000000
		/// on a sheet whose limit is 20 become 5..20, and rows 30..40 on that sheet are cut to 20
		/// and then raised back to 30, which leaves the single row 30.
		/// </summary>
		internal RangeCacheEntry BuildRangeCache(SheetArea area, bool create, bool load, bool useDataRows, bool resolveValues)
		{
			int sheetIndex = area.SheetIndex;
			Cells cells = this.workbook.Worksheets[sheetIndex].Cells;
			int startRow = area.Area.StartRow;

			int startColumn = area.Area.StartColumn;

			int endRow = area.Area.EndRow;

			int endColumn = area.Area.EndColumn;

			// Only the rows are swapped when reversed; the columns are clamped but never reordered
			// here.
			if (startRow > endRow)
			{
				int temp = startRow;
				startRow = endRow;
				endRow = temp;
			}

			int maxRow;

			if (useDataRows)
			{
				maxRow = this.GetMaxDataRow(sheetIndex);
			}
			else
			{
				maxRow = this.GetRowCount(sheetIndex);
			}

			if (endRow > maxRow)
			{
				endRow = maxRow;
			}

			// Keeps at least one row after clamping, so later code can always size the grid at one
			// row or more.
			if (endRow < startRow)
			{
				endRow = startRow;
			}

			if (endColumn > cells.MaxColumn)
			{
				endColumn = cells.MaxColumn;
			}

			if (endColumn < startColumn)
			{
				endColumn = startColumn;
			}

			return this.LoadRangeCache(sheetIndex, startRow, startColumn, endRow, endColumn, create, load, resolveValues);
		}

		/// <summary>
		/// Looks up a cache entry with exactly the same sheet and bounds by linear search, creates
		/// one when asked, and loads its object[][] grid when load is set. When the entry is
		/// neither found nor created, the result is null.
		/// </summary>
		internal RangeCacheEntry LoadRangeCache(int sheetIndex, int startRow, int startColumn, int endRow, int endColumn, bool create, bool load, bool resolveValues)
		{
			RangeCacheEntry entry = null;

			bool found = false;

			for (int i = 0; i < this.rangeCache.Count; i++)
			{
				entry = (RangeCacheEntry)this.rangeCache[i];

				if (entry.SheetIndex != sheetIndex || entry.StartColumn != startColumn || entry.StartRow != startRow || entry.EndRow != endRow || entry.EndColumn != endColumn)
				{
					continue;
				}

				found = true;
				// A cache hit always loads, whatever the caller passed in, so a found entry comes
				// back with data.
				load = true;

				break;
			}

			if (!found)
			{
				entry = null;

				if (create)
				{
					entry = new RangeCacheEntry();

					entry.SheetIndex = sheetIndex;
					entry.StartRow = startRow;
					entry.StartColumn = startColumn;
					entry.EndRow = endRow;
					entry.EndColumn = endColumn;

					// Fixed capacity: the 41st distinct range evicts the entry inserted first,
					// whether or not it was used recently.
					if (this.rangeCache.Count >= 40)
					{
						this.rangeCache.RemoveAt(0);
					}

					this.rangeCache.Add(entry);
				}
			}
			else if (entry.HasVolatile)
			{
				// An entry whose grid held a volatile formula drops its data on every hit, so the
				// grid is rebuilt below.
				entry.Data = null;
			}

			if (!load)
			{
				return entry;
			}

			// An existing grid built without resolving may still hold Cell objects for formula
			// cells that were not yet calculated. This pass replaces each such Cell with its
			// resolved value. The flag is set before the loop, so the pass runs only once per
			// entry.
			if (entry.Data != null && resolveValues && !entry.ValuesResolved)
			{
				entry.ValuesResolved = true;

				object[][] data = (object[][])entry.Data;

				int length = data.Length;

				for (int j = 0; j < length; j++)
				{
					object[] rowValues = data[j];

					if (rowValues != null)
					{
						for (int k = 0; k < rowValues.Length; k++)
						{
							if (rowValues[k] != null && rowValues[k] is Cell)
							{
								rowValues[k] = this.ResolveCellValue((Cell)rowValues[k]);
							}
						}
					}
				}

				return entry;
			}

			if (load && entry.Data == null)
			{
				// The grid has one slot per requested row. Rows that the enumerator does not
				// return stay null, except row 0, which is allocated up front so the first row is
				// never null.
				entry.ValuesResolved = resolveValues;

				int rowCount = endRow - startRow + 1;

				int columnCount = endColumn - startColumn + 1;

				object[][] rows = new object[rowCount][];
				rows[0] = new object[columnCount];
				Worksheet worksheet = this.workbook.Worksheets[sheetIndex];

				// Reading is limited to the max data row and to the max data column given by
				// GetMaxDataColumn(0), but the grid keeps its requested size. For example, a
				// request for rows 0..99 on a sheet with data to row 9 yields 100 row slots, and
				// slots 10..99 stay null.
				if (endRow > this.GetMaxDataRow(sheetIndex))
				{
					endRow = this.GetMaxDataRow(sheetIndex);
				}

				int maxColumn = worksheet.Cells.GetMaxDataColumn(0);

				if (endColumn > maxColumn)
				{
					endColumn = maxColumn;
				}

				// When clamping leaves no overlap with the data, the grid stays all null apart
				// from an empty row 0.
				if (startRow <= endRow && startColumn <= endColumn)
				{
					var enumerator = this.workbook.Worksheets[sheetIndex].Cells.Rows.RowStore.GetRowEnumerator(startRow, endRow, false);

					Cell cell = null;
					
					while (enumerator.MoveNext())
					{
						Row row = enumerator.CurrentRow();
						int index = row.Index;

						object[] values = new object[columnCount];
						// Rows are placed by their absolute index minus startRow, so any gaps in
						// the row store become null slots.
						rows[index - startRow] = values;

						var enumerator2 = row.CellStore.GetCellEnumerator(startColumn, endColumn, false);

						if (enumerator2 != null)
						{
							int column;

							while ((column = enumerator2.MoveNext()) >= 0)
							{
								cell = new Cell(row, column);

								// With resolveValues every cell is evaluated now. Resync is called
								// on the row enumerator after each formula cell, and a volatile
								// formula marks the entry so the next cache hit reloads it.
								if (resolveValues)
								{
									values[cell.Column - startColumn] = this.ResolveCellValue(cell);

									if (cell.IsFormula())
									{
										enumerator.Resync();

										if (cell.IsVolatile())
										{
											entry.HasVolatile = true;
										}
									}
								}
								else if (!cell.IsFormula() || cell.GetCalcState() == 2)
								{
									values[cell.Column - startColumn] = cell.GetCalculatedValue();
								}
								else
								{
									values[cell.Column - startColumn] = cell;
								}

							}
						}
						
					}


				}

				entry.Data = rows;

				return entry;
			}

			return entry;
		}

		/// <summary>
		/// Evaluates a node for a cell. Outside CompatibilityMode, an array-formula cell that is
		/// not its array's master is answered through the master cell. The master's row is read as
		/// Int32 at offset 5 of the formula data and its column as a 24-bit value at offset 9.
		/// </summary>
		internal object EvaluateCellValue(FormulaNode node, Cell cell)
		{
			object result = null;

			if (cell != null && cell.IsArrayFormula() && !this.CompatibilityMode)
			{
				byte[] data = cell.GetFormulaData();

				int row = BitConverter.ToInt32(data, 5);

				int column = ByteReader.ReadUInt24(data, 9);

				if (row != cell.Row || column != cell.Column)
				{
					Cell masterCell = cell.ParentRow.RowCollection.RowStore.GetCell(row, column);

					// A master position with no cell behind it gives the #REF error.
					if (masterCell == null)
					{
						return ErrorType.Ref;
					}

					// In calc state 0 the master's tree is evaluated and written back, and then
					// this cell's calculated value is returned. In state 1 the method returns
					// zero, and in state 2 it returns this cell's stored value. In any other
					// state, or when no tree exists, it falls through to normal evaluation.
					switch (masterCell.GetCalcState())
					{
						case 0:
							{
								FormulaNode formulaNode = this.workbook.Worksheets.Formula.GetFormulaTree(masterCell);

								if (formulaNode != null)
								{
									result = this.EvaluateNode(formulaNode, masterCell);
									FormulaResultWriter.WriteResult(result, masterCell);

									return cell.GetCalculatedValue();
								}

								break;
							}
						case 1:
							return WorkbookDefaults.ZeroDoubleValue;
						case 2:
							return cell.GetCalculatedValue();
					}
				}
			}

			switch (node.Type)
			{
				case FormulaNodeType.Operand:
					result = this.EvaluateOperand(node, cell);
					break;
				case FormulaNodeType.Operator:
					result = this.DispatchOperator(node, cell);
					break;
				case FormulaNodeType.Function:
				case FormulaNodeType.CustomFunction:
					result = this.EvaluateFunction2(node, cell);
					break;
			}

			return result;
		}

		/// <summary>
		/// Same dispatch as EvaluateCellValue without the array-master redirection; other node
		/// types yield null.
		/// </summary>
		internal object EvaluateNode(FormulaNode node, Cell cell)
		{
			object result = null;
			switch (node.Type)
			{
				case FormulaNodeType.Operand:
					result = this.EvaluateOperand(node, cell);
					break;
				case FormulaNodeType.Operator:
					result = this.DispatchOperator(node, cell);
					break;
				case FormulaNodeType.Function:
				case FormulaNodeType.CustomFunction:
					result = this.EvaluateFunction2(node, cell);
					break;
			}

			return result;
		}

		/// <summary>
		/// Routes an operator node by its first token byte; tokens with no case yield null. Tokens
		/// 36, 68 and 100 are evaluated as operands.
		/// </summary>
		private object DispatchOperator(FormulaNode node, Cell cell)
		{
			switch (node.GetTokens()[0])
			{
				case 3:
				case 18:
					return this.EvaluateEqualityComparison(node, cell); 
				case 4:
				case 19:
					return this.EvaluateNegation(node, cell);
				case 5:
					return this.EvaluateMultiply(node, cell);
				case 6:
					return this.EvaluateDivide(node, cell);
				case 7:
					return this.EvaluateArithmeticPair(node, cell);
				case 8:
					return this.EvaluateConcatenation(node, cell);
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
					return this.EvaluateComparison(node, cell);
				case 15:
					return EvaluateIntersection(node, cell);
				case 16:
					return this.EvaluateUnion(node, cell);
				case 17:
					return this.EvaluateRange(node, cell);
				case 20:
					return this.EvaluatePercent(node, cell);
				case 21:
					return this.EvaluateParenthesis(node, cell);
				case 36:
				case 68:
				case 100:
					return EvaluateOperand(node, cell);
			}

			return null;
		}

		/// <summary>
		/// Returns only the first child's value.
		/// </summary>
		private object EvaluateParenthesis(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];

			return this.EvaluateNode(child, cell);
		}

		/// <summary>
		/// Evaluates the single child, normalises it with the workbook's date system, and divides
		/// it by 100. For example, 50 gives 0.5 and an empty value gives 0.0, while any non-double,
		/// including an error, becomes #VALUE.
		/// </summary>
		private object EvaluatePercent(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];

			object value = null;
			switch (child.Type)
			{
				case FormulaNodeType.Operand:
					value = this.EvaluateOperand(child, cell);
					break;
				case FormulaNodeType.Operator:
					value = this.DispatchOperator(child, cell);
					break;
				case FormulaNodeType.Function:
					value = this.EvaluateFunction2(child, cell);
					break;
			}

			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);

			if (value == null)
			{
				return 0.0;
			}

			if (Type.GetTypeCode(value.GetType()) != TypeCode.Double)
			{
				return ErrorType.Value;
			}

			return (double)value / 100.0;
		}

		/// <summary>
		/// Evaluates both children, stopping at the first error, and appends left's values and then
		/// right's into a single one-row object[][].
		/// </summary>
		private object EvaluateUnion(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = this.EvaluateNode(first, cell);

			if (left is ErrorType)
			{
				return left;
			}

			object right = this.EvaluateNode(second, cell);

			if (right is ErrorType)
			{
				return right;
			}

			ArrayList arrayList = new ArrayList();

			App.Calculation.ValueConverter.AppendValues(arrayList, left);
			App.Calculation.ValueConverter.AppendValues(arrayList, right);

			object[][] array = new object[1][];
			array[0] = new object[arrayList.Count];

			for (int i = 0; i < arrayList.Count; i++)
			{
				array[0][i] = arrayList[i];
			}

			return array;

		}

		/// <summary>
		/// Intersects two SheetArea operands. Different sheets give #VALUE, no overlap gives #NULL,
		/// and a parent labelled AREAS gets 1.0 instead of values. Other operand types yield null.
		/// </summary>
		private object EvaluateIntersection(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = this.EvaluateNode(first, cell);

			if (left is ErrorType)
			{
				return left;
			}

			object right = this.EvaluateNode(second, cell);

			if (right is ErrorType)
			{
				return right;
			}

			if (left is SheetArea && right is SheetArea)
			{
				SheetArea leftArea = (SheetArea)left;
				SheetArea rightArea = (SheetArea)right;

				if (leftArea.SheetIndex != rightArea.SheetIndex)
				{
					return ErrorType.Value;
				}

				object intersection = AreaIntersector.Intersect(leftArea.Area, rightArea.Area);

				if (intersection == null)
				{
					return ErrorType.Null;
				}

				if (node.GetParent() != null && node.GetLabel() == "AREAS")
				{
					return 1.0;
				}

				CellArea cellArea = (CellArea)intersection;

				return this.CalculateRange(node, this.workbook.Worksheets[leftArea.SheetIndex], cell, cellArea.StartRow, cellArea.EndRow, cellArea.StartColumn, cellArea.EndColumn, false);
			}

			return null;
		}

		/// <summary>
		/// Builds the bounding box of two references. Two cell-name strings are turned into indexes
		/// and ordered on this sheet. For two SheetAreas the box takes the smaller starts and the
		/// larger ends. For example, rows 0-1 and columns 0-1 joined with rows 2-3 and columns 2-3
		/// give rows 0-3 and columns 0-3.
		/// </summary>
		private object EvaluateRange(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = this.EvaluateNode(first, cell);

			if (left is ErrorType)
			{
				return left;
			}

			object right = this.EvaluateNode(second, cell);

			if (right is ErrorType)
			{
				return right;
			}

			// A null cell counts as an array context when CalculateRange is called.
			bool isArray = cell == null || cell.IsArrayFormula();

			if (left is string)
			{
				if (right is string && ModernReferenceHelper.IsCellName((string)left) && ModernReferenceHelper.IsCellName((string)right))
				{
					int row;
					int column;

					CellsHelper.CellNameToIndex((string)left, out row, out column);

					int startRow = row;

					int startColumn = column;

					CellsHelper.CellNameToIndex((string)right, out row, out column);

					int endRow = row;

					int endColumn = column;

					if (startRow > endRow)
					{
						int temp = endRow;
						endRow = startRow;
						startRow = temp;
					}

					if (startColumn > endColumn)
					{
						int temp2 = endColumn;
						endColumn = startColumn;
						startColumn = temp2;
					}

					// Two cell names need a cell to find their worksheet; without one the result
					// is #VALUE.
					if (cell == null)
					{
						return ErrorType.Value;
					}

					return this.CalculateRange(node, cell.ParentCells.GetWorksheet(), cell, startRow, endRow, startColumn, endColumn, isArray);
				}
			}
			else if (left is SheetArea && right is SheetArea)
			{
				SheetArea leftArea = (SheetArea)left;
				SheetArea rightArea = (SheetArea)right;

				if (leftArea.WorkbookIndex == rightArea.WorkbookIndex && leftArea.SheetIndex == rightArea.SheetIndex)
				{
					int startRow;

					if (leftArea.Area.StartRow < rightArea.Area.StartRow)
					{
						startRow = leftArea.Area.StartRow;
					}
					else
					{
						startRow = rightArea.Area.StartRow;
					}

					int startColumn;

					if (leftArea.Area.StartColumn < rightArea.Area.StartColumn)
					{
						startColumn = leftArea.Area.StartColumn;
					}
					else
					{
						startColumn = rightArea.Area.StartColumn;
					}

					int endRow;

					if (leftArea.Area.EndRow < rightArea.Area.EndRow)
					{
						endRow = rightArea.Area.EndRow;
					}
					else
					{
						endRow = leftArea.Area.EndRow;
					}

					int endColumn;

					if (leftArea.Area.EndColumn < rightArea.Area.EndColumn)
					{
						endColumn = rightArea.Area.EndColumn;
					}
					else
					{
						endColumn = leftArea.Area.EndColumn;
					}

					// Under an AREAS parent only validity matters: 1.0 when the box is non-empty,
					// otherwise #NULL.
					if (node.GetParent() != null && node.GetLabel() == "AREAS")
					{
						if (endColumn >= startColumn && endRow >= startRow)
						{
							return 1d;
						}

						return ErrorType.Null;
					}

					// With no cell to evaluate for, the box is returned as a SheetArea reference
					// rather than as values.
					if (cell == null)
					{
						SheetArea result = default(SheetArea);
						result.WorkbookIndex = leftArea.WorkbookIndex;
						result.SheetIndex = leftArea.SheetIndex;
						result.Area.StartRow = startRow;
						result.Area.StartColumn = startColumn;
						result.Area.EndRow = endRow;
						result.Area.EndColumn = endColumn;
						return result;
					}

					// A reference into another workbook is resolved by ExternalRangeResolver with
					// the shared crossSheetCache.
					if (leftArea.WorkbookIndex != this.workbook.Worksheets.GetLocalWorkbookIndex())
					{
						return ExternalRangeResolver.Resolve(node, leftArea.WorkbookIndex, this.workbook.Worksheets, leftArea.SheetIndex, startRow, startColumn, endRow, endColumn, this.crossSheetCache, null);
					}

					return this.CalculateRange(node, this.workbook.Worksheets[leftArea.SheetIndex], cell, startRow, endRow, startColumn, endColumn, isArray);
				}

				// SheetAreas from different workbooks or sheets give #VALUE; any other mix of
				// operand types yields null.
				return ErrorType.Value;
			}

			return null;
		}

		/// <summary>
		/// Evaluates both sides and compares them. When both are grids they are first broadcast to
		/// one shape. When only one side is a grid, the scalar is compared with each element. A
		/// null grid row gets one shared result, which fills the whole row.
		/// </summary>
		private object EvaluateComparison(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = null;

			switch (first.Type)
			{
				case FormulaNodeType.Operand:
					left = this.EvaluateOperand(first, cell);
					break;
				case FormulaNodeType.Operator:
					left = this.DispatchOperator(first, cell);
					break;
				case FormulaNodeType.Function:
					left = this.EvaluateFunction2(first, cell);
					break;
			}

			object right = null;

			switch (second.Type)
			{
				case FormulaNodeType.Operand:
					right = this.EvaluateOperand(second, cell);
					break;
				case FormulaNodeType.Operator:
					right = this.DispatchOperator(second, cell);
					break;
				case FormulaNodeType.Function:
					right = this.EvaluateFunction2(second, cell);
					break;
			}

			if (left is object[][])
			{
				if (right != null && right is object[][])
				{
					object[] operands = new object[2];

					operands[0] = left;
					operands[1] = right;

					object[] broadcast = ArrayFormulaHelper.BroadcastArrays(operands);

					object[][] leftRows = (object[][])broadcast[0];

					object[][] rightRows = (object[][])broadcast[1];

					object[][] pairResults = new object[leftRows.Length][];

					// The width comes from the first broadcast row, so every output row has that
					// width.
					int width = leftRows[0].Length;

					for (int i = 0; i < leftRows.Length; i++)
					{
						pairResults[i] = new object[width];

						for (int j = 0; j < width; j++)
						{
							pairResults[i][j] = this.Compare((leftRows[i] == null) ? null : leftRows[i][j], (rightRows[i] == null) ? null : rightRows[i][j], node.GetTokens()[0]);
						}
					}

					return pairResults;
				}

				object[][] leftValues = (object[][])left;

				object[][] results = new object[leftValues.Length][];

				int columnCount = leftValues[0].Length;

				for (int k = 0; k < leftValues.Length; k++)
				{
					object[] rowValues = leftValues[k];

					results[k] = new object[columnCount];

					if (rowValues == null)
					{
						object shared = this.Compare(null, right, node.GetTokens()[0]);

						for (int l = 0; l < columnCount; l++)
						{
							results[k][l] = shared;
						}
					}
					else
					{
						for (int m = 0; m < rowValues.Length; m++)
						{
							object item = rowValues[m];

							results[k][m] = this.Compare(item, right, node.GetTokens()[0]);
						}
					}
				}

				return results;
			}

			if (right is object[][])
			{
				object[][] rightValues = (object[][])right;

				object[][] results = new object[rightValues.Length][];

				int columnCount = rightValues[0].Length;

				for (int n = 0; n < rightValues.Length; n++)
				{
					object[] rowValues = rightValues[n];

					results[n] = new object[columnCount];

					if (rowValues == null)
					{
						object shared = this.Compare(left, null, node.GetTokens()[0]);

						for (int p = 0; p < columnCount; p++)
						{
							results[n][p] = shared;
						}
					}
					else
					{
						for (int q = 0; q < rowValues.Length; q++)
						{
							object item = rowValues[q];

							results[n][q] = this.Compare(left, item, node.GetTokens()[0]);
						}
					}
				}

				return results;
			}

			// In transition evaluation, a text value compared with a non-text value is replaced by
			// 0.0. For example, "a" < 5 becomes 0.0 < 5.
			if (cell != null && cell.ParentCells.GetWorksheet().IsTransitionEvaluation())
			{
				bool isLeftText = left is string;
				bool isRightText = right is string;

				if ((!isLeftText && isRightText) || (isLeftText && !isRightText))
				{
					if (isLeftText)
					{
						left = 0.0;
					}

					if (isRightText)
					{
						right = 0.0;
					}
				}

			}

			return this.Compare(left, right, node.GetTokens()[0]);
		}

		/// <summary>
		/// Compares two scalars for tokens 9 to 14, which map to &lt;, &lt;=, =, &gt;=, &gt; and
		/// &lt;&gt; in the final switch. Errors come first, left before right, and other tokens
		/// yield null. A null side is handled before CriteriaComparer is called.
		/// </summary>
		private object Compare(object left, object right, byte token)
		{
			if (left != null && left is ErrorType)
			{
				return left;
			}

			if (right != null && right is ErrorType)
			{
				return right;
			}

			if (left == null)
			{
				// Two empty values count as equal: tokens 10, 11 and 12 are true and 9, 13 and 14
				// are false.
				if (right == null)
				{
					switch (token)
					{
						case 9:
						case 13:
							return false;
						case 10:
						case 11:
						case 12:
							return true;
						case 14:
							return false;
					}

					return null;
				}

				// An empty left acts like zero, empty text or false against right. For example,
				// with token 9, null against 3 is true and null against "" is false. For some
				// tokens, types outside the listed cases fall back to true or false.
				switch (token)
				{
					case 9:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								if ((double)right > 0.0) return true;
								return false;
							case TypeCode.DateTime:
								if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) > 0.0) return true;
								return false;
							case TypeCode.String:
								if ((string)right != "") return true;
								return false;
							case TypeCode.Boolean:
								if ((bool)right) return true;
								return false;
						}
						return true;

					case 10:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								return (double)right >= 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) >= 0.0;
						}

						return true;

					case 11:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								if ((double)right == 0.0) return true;
								return false;
							case TypeCode.DateTime:
								if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) == 0.0) return true;
								return false;
							case TypeCode.String:
								if ((string)right == "") return true;
								return false;
							case TypeCode.Boolean:
								return (bool)right == false;
						}
						return false;
					case 12:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								return (double)right <= 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) <= 0.0;
							case TypeCode.Boolean:
								return (bool)right == false;
						}

						return false;

					case 13:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								return (double)right < 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) < 0.0;
						}

						return false;

					case 14:
						switch (Type.GetTypeCode(right.GetType()))
						{
							case TypeCode.Double:
								if ((double)right == 0.0) return false;
								return true;
							case TypeCode.DateTime:
								if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904) == 0.0) return false;
								return true;
							case TypeCode.String:
								if ((string)right == "") return false;
								return true;
							case TypeCode.Boolean:
								return (bool)right;
						}
						return true;
				}

				return null;
			}

			// The mirror case for an empty right. For example, with token 9, 3 against null is
			// false because 3 < 0 fails, and with token 11 "" against null is true.
			if (right == null)
			{
				switch (token)
				{
					case 9:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left < 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) < 0.0;
						}
						return false;
					case 10:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left <= 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) <= 0.0;
							case TypeCode.Boolean:
								return (bool)left == false;
						}
						return false;

					case 11:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left == 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) == 0.0;
							case TypeCode.String:
								return ((string)left).Length == 0;
							case TypeCode.Boolean:
								return (bool)left == false;
						}
						return false;
					case 12:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left >= 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) >= 0.0;
						}

						return true;

					case 13:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left > 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) > 0.0;
							case TypeCode.Boolean:
								return (bool)left;
						}

						return true;

					case 14:
						switch (Type.GetTypeCode(left.GetType()))
						{
							case TypeCode.Double:
								return (double)left != 0.0;
							case TypeCode.DateTime:
								return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904) != 0.0;
							case TypeCode.Boolean:
								return (bool)left;
						}

						return true;
				}

				return null;
			}

			// Both sides are non-null here, so CriteriaComparer decides. Only the equality test
			// passes the extra false argument.
			switch (token)
			{
				case 9:
					return CriteriaComparer.Compare(left, right, "<", this.workbook.Settings.Date1904);
				case 10:
					return CriteriaComparer.Compare(left, right, "<=", this.workbook.Settings.Date1904);
				case 11:
					return CriteriaComparer.Compare(left, right, "=", this.workbook.Settings.Date1904, false);
				case 12:
					return CriteriaComparer.Compare(left, right, ">=", this.workbook.Settings.Date1904);
				case 13:
					return CriteriaComparer.Compare(left, right, ">", this.workbook.Settings.Date1904);
				case 14:
					return CriteriaComparer.Compare(left, right, "<>", this.workbook.Settings.Date1904);
			}

			return null;
		}

		/// <summary>
		/// Turns the left child into a DateTime under the workbook's date system and passes it to
		/// DateCalculator with the right child cut to an int. For example, 2.7 becomes 2. A
		/// non-double left or right is returned as it stands, so errors pass through.
		/// </summary>
		private object EvaluateDate(FormulaNode node, Cell cell)
		{
			DateTime dateTime = new DateTime(1900, 1, 1);

			object left = App.Calculation.ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.workbook.Settings.Date1904);

			if (left is double)
			{
				dateTime = CellsHelper.GetDateTimeFromDouble((double)left, this.workbook.Settings.Date1904);

				object right = App.Calculation.ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.workbook.Settings.Date1904);

				if (right is double)
				{
					int amount = (int)App.Helpers.ValueConverter.ToDouble(right);

					return DateCalculator.Calculate(dateTime, amount);
				}

				return right;
			}

			return left;
		}

		/// <summary>
		/// Equality with its own empty-value rules. Two empties are equal, and an empty value
		/// equals "". An error is returned only when the other side is empty.
		/// </summary>
		private object EvaluateEquality(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = null;

			switch (first.Type)
			{
				case FormulaNodeType.Operand:
					left = this.EvaluateOperand(first, cell);
					break;
				case FormulaNodeType.Operator:
					left = this.DispatchOperator(first, cell);
					break;
				case FormulaNodeType.Function:
					left = this.EvaluateFunction2(first, cell);
					break;
			}

			object right = null;

			switch (second.Type)
			{
				case FormulaNodeType.Operand:
					right = this.EvaluateOperand(second, cell);
					break;
				case FormulaNodeType.Operator:
					right = this.DispatchOperator(second, cell);
					break;
				case FormulaNodeType.Function:
					right = this.EvaluateFunction2(second, cell);
					break;
			}

			if (left == null)
			{
				if (right == null)
				{
					return true;
				}

				if (right is ErrorType)
				{
					return right;
				}

				if (right is string && (string)right == "")
				{
					return true;
				}

				return false;
			}

			if (right == null)
			{
				if (left is ErrorType)
				{
					return left;
				}

				if (left is string && (string)left == "")
				{
					return true;
				}

				return false;
			}

			// From here both sides are non-null and cell is dereferenced, so it must not be null.
			// A non-array formula uses AreEqual unless the token is 97; every other case goes
			// through ApplyBinaryOperation.
			if (!cell.IsArrayFormula())
			{
				if (node.GetTokens()[0] != 97)
				{
					return NumericFunctions.AreEqual(this.workbook, left, right);
				}
			}

			return ArrayFormulaHelper.ApplyBinaryOperation(this.workbook, left, right);
		}

		/// <summary>
		/// Joins two values as text. Two arrays are joined element-wise. An array on the left is
		/// joined with a scalar only when the first child's token is 101 or 123.
		/// </summary>
		private object EvaluateConcatenation(FormulaNode node, Cell cell)
		{
			FormulaNode first = (FormulaNode)node.GetChildren()[0];

			FormulaNode second = (FormulaNode)node.GetChildren()[1];

			object left = null;

			switch (first.Type)
			{
				case FormulaNodeType.Operand:
					left = this.EvaluateOperand(first, cell);
					break;
				case FormulaNodeType.Operator:
					left = this.DispatchOperator(first, cell);
					break;
				case FormulaNodeType.Function:
					left = this.EvaluateFunction2(first, cell);
					break;
			}

			object right = null;

			switch (second.Type)
			{
				case FormulaNodeType.Operand:
					right = this.EvaluateOperand(second, cell);
					break;
				case FormulaNodeType.Operator:
					right = this.DispatchOperator(second, cell);
					break;
				case FormulaNodeType.Function:
					right = this.EvaluateFunction2(second, cell);
					break;
			}

			if (left is Array)
			{
				Array array = (Array)left;

				if (right is Array)
				{
					Array array2 = (Array)right;

					return ArrayFormulaHelper.ConcatenateArrays(array, array2);
				}

				byte token = first.GetTokens()[0];

				if (token == 101 || token == 123)
				{
					return ArrayFormulaHelper.ConcatenateWithScalar(array, right);
				}
			}

			// An empty value becomes "". For example, null joined with "x" gives "x".
			if (left == null)
			{
				left = "";
			}
			else if (left is DateTime)
			{
				left = CellsHelper.GetDoubleFromDateTime((DateTime)left, this.workbook.Settings.Date1904).ToString();
			}
			else
			{
				// ToText can return an error; the left side's error is returned before the right
				// side is converted.
				left = App.Calculation.ValueConverter.ToText(left);

				if (left is ErrorType)
				{
					return left;
				}
			}

			if (right == null)
			{
				right = "";
			}
			else if (right is DateTime)
			{
				right = CellsHelper.GetDoubleFromDateTime((DateTime)right, this.workbook.Settings.Date1904).ToString();
			}
			else
			{
				right = App.Calculation.ValueConverter.ToText(right);

				if (right is ErrorType)
				{
					return right;
				}
			}

			return left.ToString() + right.ToString();
		}
	}
}
