/*
 * Evaluates single-argument math functions, builds address text from row and column numbers, and
 * drives recalculation. CalculateCell uses a per-cell calculation state: 0 starts an evaluation, 1
 * is set while the formula is being evaluated, and 2 marks a finished cell. Cells being evaluated
 * are pushed on evaluationStack. When its depth reaches calcStackSize, a
 * CircularReferenceException unwinds to ProcessEvaluationStack, which raises the limit, resets the
 * stacked cells and resumes from the deepest one. When iteration is enabled, a cell re-entered
 * while in state 1 is registered in iterationCells, and CalculateIterations then re-evaluates
 * every registered cell until their values stop changing.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;
using App.Layout;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Exactly one argument is accepted; any other count throws CellsException naming the sheet
		/// and cell. The cast below relies on NormalizeValue producing a double for every non-error
		/// value.
		/// </summary>
		private object EvaluateExp(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			if (functionNode.GetChildren().Count == 1)
			{
				FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
				object value = this.EvaluateNode(node, cell);
				value = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
				if (value is Aspose.Cells.ErrorType)
				{
					return value;
				}
				double result = Math.Exp((double)value);
				// Overflow maps to the Number error, e.g. Math.Exp(710) exceeds double.MaxValue
				// and gives infinity.
				if (double.IsInfinity(result))
				{
					return Aspose.Cells.ErrorType.Number;
				}
				return result;
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		private object EvaluateLn(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			if (functionNode.GetChildren().Count == 1)
			{
				FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
				object value = this.EvaluateNode(node, cell);
				value = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
				if (value is Aspose.Cells.ErrorType)
				{
					return value;
				}
				double number = (double)value;
				// Zero and negative inputs return the Number error instead of the -Infinity or NaN
				// that Math.Log would produce.
				if (number <= 0.0)
				{
					return Aspose.Cells.ErrorType.Number;
				}
				return Math.Log(number);
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		private object EvaluateLog10(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			if (functionNode.GetChildren().Count == 1)
			{
				FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
				object value = this.EvaluateNode(node, cell);
				value = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
				if (value is Aspose.Cells.ErrorType)
				{
					return value;
				}
				double number = (double)value;
				// Same domain rule as EvaluateLn: non-positive input gives the Number error.
				if (number <= 0.0)
				{
					return Aspose.Cells.ErrorType.Number;
				}
				return Math.Log10(number);
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		private object EvaluateSign(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			if (functionNode.GetChildren().Count == 1)
			{
				FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
				object value = this.EvaluateNode(node, cell);
				value = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
				if (value is Aspose.Cells.ErrorType)
				{
					return value;
				}
				double number = (double)value;
				// Results are the doubles -1, 1 or 0. A NaN input fails both tests and yields 0.0.
				if (number < 0.0)
				{
					return -1.0;
				}
				if (number > 0.0)
				{
					return 1.0;
				}
				return 0.0;
			}
			throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		private object EvaluateAbs(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			// Unlike the functions above, the value is not normalized first, so each raw type is
			// handled here. An empty value gives 0, arrays are handled element-wise by
			// ArrayFormulaHelper, and any unlisted type gives the Value error.
			FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
			object thisValue = this.EvaluateNode(node, cell);
			if (thisValue == null)
			{
				return 0.0;
			}
			if (thisValue is Aspose.Cells.ErrorType)
			{
				return thisValue;
			}
			if (thisValue is Array)
			{
				return ArrayFormulaHelper.AbsoluteValues(this.Workbook, thisValue);
			}
			switch (Type.GetTypeCode(thisValue.GetType()))
			{
				case TypeCode.Boolean:
					if ((bool)thisValue)
					{
						return 1.0;
					}
					return 0.0;
				case TypeCode.Double:
					return Math.Abs((double)thisValue);
				case TypeCode.DateTime:
					// A date becomes its serial number under the workbook's 1904 date setting
					// before the absolute value is taken.
					return Math.Abs(Aspose.Cells.CellsHelper.GetDoubleFromDateTime((DateTime)thisValue, this.Workbook.Settings.Date1904));
				case TypeCode.String:
					thisValue = App.Calculation.ValueConverter.ToNumber(this.Workbook, thisValue, false, this.Workbook.Settings);
					// If ToNumber returns anything other than a double, such as an error value,
					// that value is returned unchanged.
					return thisValue is double ? (object)Math.Abs((double)thisValue) : thisValue;
			}
			return Aspose.Cells.ErrorType.Value;
		}

		private object BuildAddress(FormulaNode functionNode, Aspose.Cells.Cell cell)
		{
			int row = 0;
			int column = 0;
			FormulaNode node = (FormulaNode)functionNode.GetChildren()[0];
			object value = this.EvaluateNode(node, cell);
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
			if (value is Aspose.Cells.ErrorType)
			{
				return value;
			}
			// The int cast truncates, so 2.9 becomes row 2; anything below 1 after truncation is
			// rejected.
			row = (int)App.Helpers.ValueConverter.ToDouble(value);
			if (row < 1)
			{
				return Aspose.Cells.ErrorType.Value;
			}
			FormulaNode node2 = (FormulaNode)functionNode.GetChildren()[1];
			object value2 = this.EvaluateNode(node2, cell);
			value2 = App.Calculation.ValueConverter.NormalizeValue(value2, this.Workbook.Settings.Date1904);
			if (value2 is Aspose.Cells.ErrorType)
			{
				return value2;
			}
			column = (int)App.Helpers.ValueConverter.ToDouble(value2);
			if (column < 1)
			{
				return Aspose.Cells.ErrorType.Value;
			}
			int rowIndex = row - 1;
			int columnIndex = column - 1;
			bool absoluteRow = true;
			bool absoluteColumn = true;
			if (functionNode.GetChildren().Count > 2)
			{
				FormulaNode node3 = (FormulaNode)functionNode.GetChildren()[2];
				object value3 = this.EvaluateNode(node3, cell);
				// A null value from a node whose first token byte is 22, the same test as
				// IsParenToken, is treated as mode 1.
				if (value3 == null && node3.GetTokens()[0] == 22)
				{
					value3 = 1.0;
				}
				else
				{
					value3 = App.Calculation.ValueConverter.NormalizeValue(value3, this.Workbook.Settings.Date1904);
				}
				if (value3 is Aspose.Cells.ErrorType)
				{
					return value3;
				}
				if (value3 != null)
				{
					// Mode mapping: 1 or 5 keeps both parts absolute, 2 or 6 makes the column
					// relative, 3 or 7 makes the row relative, and 4 or 8 makes both relative. Any
					// other number gives the Value error.
					int absType = (int)App.Helpers.ValueConverter.ToDouble(value3);
					if (absType != 1 && absType != 5)
					{
						if (absType != 2 && absType != 6)
						{
							if (absType != 3 && absType != 7)
							{
								if (absType != 4 && absType != 8)
								{
									return Aspose.Cells.ErrorType.Value;
								}
								bool relative = false;
								absoluteColumn = false;
								absoluteRow = relative;
							}
							else
							{
								absoluteRow = false;
							}
						}
						else
						{
							absoluteColumn = false;
						}
					}
				}
			}
			bool includeAddress = true;
			if (functionNode.GetChildren().Count > 3)
			{
				FormulaNode node4 = (FormulaNode)functionNode.GetChildren()[3];
				this.EvaluateNode(node4, cell);
			}
			string sheetName = null;
			if (functionNode.GetChildren().Count > 4)
			{
				FormulaNode node5 = (FormulaNode)functionNode.GetChildren()[4];
				object value4 = this.EvaluateNode(node5, cell);
				if (value4 != null)
				{
					value4 = App.Calculation.ValueConverter.GetStringValue(value4);
					if (value4 is Aspose.Cells.ErrorType)
					{
						return value4;
					}
					sheetName = (string)value4;
					// The sheet name is wrapped in single quotes whenever NeedsQuotes returns
					// true.
					if (sheetName != null && global::Formulas.FormulaTextWriter.NeedsQuotes(sheetName))
					{
						sheetName = "'" + sheetName + "'";
					}
				}
			}
			string address = "";
			if (includeAddress)
			{
				// Trace for row 3, column 2, mode 1: "B3" gets '$' before its first digit to give
				// "B$3", then at index 0 to give "$B$3". Mode 3 gives "$B3", and a sheet argument
				// "Data" gives "Data!$B$3".
				address = Aspose.Cells.CellsHelper.CellIndexToName(rowIndex, columnIndex);
				if (absoluteRow)
				{
					int digitIndex;
					for (digitIndex = 0; digitIndex < address.Length; digitIndex++)
					{
						if (address[digitIndex] >= '0' && address[digitIndex] <= '9')
						{
							break;
						}
					}
					if (digitIndex < address.Length)
					{
						address = address.Insert(digitIndex, "$");
					}
				}
				if (absoluteColumn)
				{
					address = address.Insert(0, "$");
				}
			}
			if (sheetName != null)
			{
				address = sheetName + "!" + address;
			}
			return address;
		}

		/// <summary>
		/// Evaluates the not-yet-calculated cells of the array formula in arrayCell, in row order,
		/// until targetCell has a value. The flag set through SetRecalcState is cleared only when the
		/// target is reached.
		/// </summary>
		internal void RecalcDependents(Aspose.Cells.Cell arrayCell, Aspose.Cells.Cell targetCell)
		{
			Aspose.Cells.CellArea cellArea = arrayCell.GetAreaFormula().CellArea;
			// While the state is 1, CalculateCell's check for state 0 fails for cells of this
			// area, so nested evaluations cannot start a second pass over the same array formula.
			arrayCell.GetAreaFormula().SetRecalcState(1);
			bool found = false;
			bool relative = ReferenceHelper.FindReferenceToArea(arrayCell.GetAreaFormula().Formula, -1, -1, arrayCell.Row, arrayCell.Column, cellArea, out found);
			if (!found)
			{
				return;
			}
			// The flag returned by FindReferenceToArea is passed unchanged to both the row and the
			// column enumerators.
			IRowEnumerator rowEnumerator = arrayCell.row_0.rowCollection_0.Accessor.GetRowEnumerator(cellArea.StartRow, cellArea.EndRow, relative);
			while (rowEnumerator.MoveNext())
			{
				Aspose.Cells.Row row = rowEnumerator.CurrentRow();
				ICellEnumerator columnEnumerator = row.RowData.CreateColumnRangeCursor(cellArea.StartColumn, cellArea.EndColumn, relative);
				if (columnEnumerator != null)
				{
					int column;
					while ((column = columnEnumerator.MoveNext()) >= 0)
					{
						if (row.RowData.GetCellTypeAt(column) == CellValueType2.const_5)
						{
							Aspose.Cells.Cell cell = new Aspose.Cells.Cell(row, column);
							// Only cells whose stored tokens equal the anchor's are treated as
							// members of this array formula; other formula cells in the area are
							// skipped.
							if (ArrayFormulaHelper.Equals(cell.GetStoredTokens(), arrayCell.GetStoredTokens()))
							{
								// A member that is already in progress or finished ends the scan
								// of this row, and the loop moves on to the next row.
								if (cell.GetCalculationState() != 0)
								{
									break;
								}
								cell.SetCalculationState(1);
								FormulaNode node = this.Workbook.Worksheets.Formula.method_11(cell);
								if (node != null)
								{
									object thisValue = this.EvaluateCellValue(node, cell);
									rowEnumerator.Resync();
									cell.SetFormulaResult(thisValue, 2);
								}
								else
								{
									cell.SetCalculationState(2);
								}
								if (cell.Column == targetCell.Column && cell.Row == targetCell.Row)
								{
									arrayCell.GetAreaFormula().SetRecalcState(0);
									return;
								}
							}
						}
					}
				}
			}
		}

		private void CalculateIterations()
		{
			// With isCanceled set, a re-entry into the iteration branch of CalculateCell returns
			// lastValue instead of starting a nested iteration run.
			this.isCanceled = true;
			DependencyEntry[] entries = new DependencyEntry[this.iterationCells.Count];
			IEnumerator enumerator = this.iterationCells.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DependencyEntry entry = (DependencyEntry)enumerator.Current;
				// registrationIndex is the count at registration time, so the slots run from 0 up to Count - 1
				// with no gaps.
				entries[entry.registrationIndex] = entry;
				// Setting state 2 makes references between loop cells hit CalculateCell's default
				// branch, so each evaluation reads the values already written in the current pass.
				entry.cell.SetCalculationState(2);
			}
			// A pass counts as converged only if every cell's new value compares equal under "="
			// to its previous value. The first pass compares against the value captured at
			// registration, and evaluation stops after MaxIteration passes even without
			// convergence.
			for (int i = 0; i < this.Workbook.Settings.MaxIteration; i++)
			{
				bool converged = true;
				for (int j = 0; j < entries.Length; j++)
				{
					DependencyEntry current = entries[j];
					object thisValue = this.EvaluateNode(current.formulaNode, current.cell);
					object value = CriteriaComparer.Compare(thisValue, current.lastValue, "=", this.Workbook.Settings.Date1904);
					if (value == null || !(value is bool) || !(bool)value)
					{
						converged = false;
					}
					current.lastValue = thisValue;
					current.cell.SetFormulaResult(thisValue, 2);
				}
				if (converged)
				{
					break;
				}
			}
			for (int k = 0; k < entries.Length; k++)
			{
				// CalculateCell checks this flag after its own EvaluateCellValue returns, then
				// keeps the iterated value instead of writing its outer result over it.
				entries[k].cell.SetCalculated(true);
			}
			// Clearing the registry lets a later circular chain register its cells from index 0
			// again.
			this.iterationCells.Clear();
			this.isCanceled = false;
		}

		internal object CalculateCell(Aspose.Cells.Cell cell)
		{
			if (!cell.HasFormula())
			{
				return cell.GetEvaluatorValue();
			}
			switch (cell.GetCalculationState())
			{
				case 0:
					{
						// When the stored tokens pass HasToken(1, ...), GetReference yields an
						// anchor cell. If that anchor is uncalculated and holds a non-shared area
						// formula not already being recalculated, its members are evaluated up to
						// this cell first.
						if (cell.GetStoredTokens() != null && this.Workbook.Worksheets.Formula.HasToken(1, cell.GetStoredTokens()))
						{
							int row;
							int column;
							cell.cells.GetWorksheets().Formula.GetReference(cell.GetStoredTokens(), out row, out column);
							Aspose.Cells.Cell anchorCell = cell.row_0.rowCollection_0.Accessor.GetCell(row, column);
							if (anchorCell != null && anchorCell.GetCalculationState() == 0 && anchorCell.GetAreaFormula() != null && !anchorCell.GetAreaFormula().IsShared() && anchorCell.GetAreaFormula().GetRecalcState() == 0)
							{
								this.RecalcDependents(anchorCell, cell);
							}
						}
						// That pass may already have computed this cell, in which case its stored
						// value is returned without evaluating again.
						if (cell.GetCalculationState() != 0)
						{
							return cell.GetEvaluatorValue();
						}
						cell.SetCalculationState(1);
						FormulaNode node = this.Workbook.Worksheets.Formula.method_11(cell);
						if (node != null)
						{
							this.evaluationStack.Add(cell);
							// On this throw the cell is not popped, and neither are the cells of
							// the enclosing CalculateCell calls. ProcessEvaluationStack relies on
							// the whole chain still being on the stack to resume from it.
							if (this.evaluationStack.Count == this.calcStackSize)
							{
								throw new global::Formulas.CircularReferenceException();
							}
							object obj = this.EvaluateCellValue(node, cell);
							this.evaluationStack.RemoveAt(this.evaluationStack.Count - 1);
							if (cell.IsCalculated())
							{
								cell.SetCalculated(false);
								cell.SetCalculationState(2);
								return cell.GetEvaluatorValue();
							}
							// An array header spreads its result across its area; any other cell
							// stores a single result.
							if (cell.IsArrayHeader)
							{
								FormulaResultWriter.SpreadArrayResult(obj, cell);
							}
							else
							{
								cell.SetFormulaResult(obj, 2);
							}
							// For null or array results, the caller gets the value stored in the
							// cell instead of the raw object.
							if (obj == null || obj is Array)
							{
								return cell.GetEvaluatorValue();
							}
							return obj;
						}
						else
						{
							cell.SetCalculationState(2);
							return cell.Value;
						}
					}
				case 1:
					// State 1 here means the cell was reached again while its own formula was
					// still being evaluated, i.e. a circular reference. Without iteration the cell
					// is marked finished and reads as zero.
					if (this.Workbook.Settings.Iteration)
					{
						string key = cell.cells.GetWorksheet().Name + "!" + cell.GetCellName();
						// GetIterationCells creates the table on first use, so iterationCells is
						// non-null by the time registrationIndex reads its Count.
						if (this.GetIterationCells()[key] != null)
						{
							DependencyEntry existing = (DependencyEntry)this.GetIterationCells()[key];
							if (!this.isCanceled)
							{
								// The second re-entry runs the iteration loop unless one is
								// already running; either way the caller receives the last
								// recorded value.
								this.CalculateIterations();
							}
							return existing.lastValue;
						}
						else
						{
							// The first re-entry records the cell's current value as lastValue and
							// its registration order, then evaluates the formula once more in this
							// nested call.
							DependencyEntry entry = new DependencyEntry();
							FormulaNode iterationNode = this.Workbook.Worksheets.Formula.method_11(cell);
							entry.formulaNode = iterationNode;
							entry.int_0 = 1;
							entry.lastValue = cell.Value;
							entry.bool_0 = false;
							entry.registrationIndex = this.iterationCells.Count;
							entry.cell = cell;
							this.GetIterationCells()[key] = entry;
							this.EvaluateCellValue(iterationNode, cell);
							return cell.GetEvaluatorValue();
						}
					}
					else
					{
						cell.SetCalculationState(2);
						return WorkbookDefaults.ZeroDoubleValue;
					}
				default:
					return cell.GetEvaluatorValue();
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal Hashtable GetIterationCells()
		{
			if (this.iterationCells == null)
			{
				this.iterationCells = new Hashtable();
			}
			return this.iterationCells;
		}

		internal void ProcessEvaluationStack()
		{
			bool resetStates = true;
			// Each call raises the depth limit by CalcStackSize; for example, with a setting of
			// 200 and the limit at 200, it becomes 400. Evaluating the deepest stacked cell first
			// means it starts with a short chain below it.
			this.calcStackSize += this.Workbook.Settings.CalcStackSize;
			while (this.evaluationStack.Count > 0)
			{
				if (resetStates)
				{
					// The reset pass drops finished cells and sets the rest back to state 0 so
					// they are evaluated afresh. The RemoveAt(i--) keeps the index on the element
					// that moved into the removed slot.
					for (int i = 0; i < this.evaluationStack.Count; i++)
					{
						Aspose.Cells.Cell cell = (Aspose.Cells.Cell)this.evaluationStack[i];
						if (cell.GetCalculationState() == 2)
						{
							this.evaluationStack.RemoveAt(i--);
						}
						else
						{
							cell.SetCalculationState(0);
						}
					}
					resetStates = false;
				}
				try
				{
					Aspose.Cells.Cell topCell = (Aspose.Cells.Cell)this.evaluationStack[this.evaluationStack.Count - 1];
					this.evaluationStack.RemoveAt(this.evaluationStack.Count - 1);
					this.CalculateCell(topCell);
				}
				catch (global::Formulas.CircularReferenceException)
				{
					// An overflow adds another CalcStackSize to the limit and forces a reset pass
					// before the next pop.
					resetStates = true;
					this.calcStackSize += this.Workbook.Settings.CalcStackSize;
				}
			}
			// The limit returns to the configured size so the next call starts from the base
			// depth.
			this.calcStackSize = this.Workbook.Settings.CalcStackSize;
		}
	}
}
