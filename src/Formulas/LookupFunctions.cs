/*
 * Evaluates three lookup-style functions. The first is a table lookup that searches the first
 * column or row and returns a value offset from the match. The second is a vector lookup with an
 * optional separate result vector, and the third returns a 1-based position. Each dereferences the
 * lookup value (missing becomes 0), resolves its array by calculating formulas and value-taking
 * calls, and iterates it through an ICellIterator. FindPosition searches the first column or row
 * by binary search, an exact linear scan, or a descending linear scan. Ranges are narrowed to the
 * searched line before iterating, and results come from the iterator or from a split-off result
 * range.
 */
using System;

namespace Formulas {
	internal abstract class LookupFunctions {
		/// <summary>
		/// vertical searches down the first column and offsets by columns; otherwise it searches
		/// the first row and offsets by rows.
		/// </summary>
		internal static IExpression EvaluateLookupValue(IExpression[] args, CalcContext2 context, bool vertical) {
			IExpression lookupValue = args[0];
			if (lookupValue != null) {
				lookupValue = lookupValue.Dereference(context);
			}
			if (lookupValue == null) {
				lookupValue = new NumberValue(0.0);
			} else if (lookupValue.GetValueCategory() == CalcResultType.Error) {
				return lookupValue;
			}
			IExpression table = args[1];
			if (table == null) {
				return NotAvailableError.Instance;
			}
			if (table.GetValueCategory() == CalcResultType.Error) {
				return table;
			}
			IExpression resultArea = null;
			int offset = 0;
			double[] indexValue = new double[1];
			// On success the index becomes a zero-based offset, e.g. 3 gives 2. A non-null return
			// is kept in resultArea with offset 0 and is only acted on after a match is found.
			resultArea = FormulaOperations.CollectNumbers(args, context, 2, indexValue, CalculationMode.Integer);
			if (resultArea == null) {
				offset = (int)indexValue[0] - 1;
			}
			// With a positive offset, a range table is cut to its first column (or row) and the
			// result line is split off. E.g. vertical B2:D10 with index 3 searches B2:B10 and
			// reads D2:D10. An index past the width gets no split and later yields #REF!.
			if (offset > 0) {
				IExpression[] split = new IExpression[1];
				table = ResolveLookupTable(table, split, offset, vertical, context);
				resultArea = split[0];
			} else {
				table = ResolveLookupTable(table, null, 0, vertical, context);
			}
			if (table.GetValueCategory() == CalcResultType.Error) {
				return table;
			}
			// Every return from here on first calls SetTransposed(true) on this iterator.
			ICellIterator cells = table.CreateReference(context, false);
			// A one-cell table that holds an error returns that error.
			if (cells.IsDegenerate()) {
				if (cells.Kind() == CalcResultType.Error) {
					cells.SetTransposed(true);
					return cells.GetCell(0, 0);
				}
			}
			int matchMode = 1;
			// Text lookups switch to exact matching when the worksheet setting from IsTransitionEvaluation is
			// on.
			if (lookupValue.GetValueCategory() == CalcResultType.Text && context.Sheet.IsTransitionEvaluation()) {
				matchMode = 0;
			}
			// A false fourth argument forces exact matching. A true one keeps the mode chosen
			// above, so a text lookup under the worksheet setting stays exact.
			if (args.Length > 3) {
				bool[] approximate = new bool[1];
				ErrorResult error = FormulaOperations.CollectBooleans(args, context, 3, approximate);
				if (error != null) {
					cells.SetTransposed(true);
					return error;
				}
				if (!approximate[0]) {
					matchMode = 0;
				}
			}
			int position = FindPosition(lookupValue, cells, matchMode, vertical, context);
			cells.SetTransposed(true);
			if (position == -1) {
				return NotAvailableError.Instance;
			}
			// A zero or negative index gives #VALUE! only when the value was found; otherwise #N/A
			// is returned first.
			if (offset < 0) {
				return ValueError.Instance;
			}
			if (resultArea != null) {
				if (resultArea.GetValueCategory() == CalcResultType.Error) {
					return resultArea;
				}
				// The split-off range gets position as the row part of the dims pair for a
				// vertical lookup, and as the column part otherwise.
				if (vertical) {
					IExpression rowSource = resultArea;
					int[] rowDims = new int[2];
					rowDims[0] = position;
					return rowSource.MarkReferenceDims(rowDims, context, false);
				}
				IExpression columnSource = resultArea;
				int[] columnDims = new int[2];
				columnDims[1] = position;
				return columnSource.MarkReferenceDims(columnDims, context, false);
			}
			// A range table was narrowed to one line, so only offset 0 reads from it and larger
			// offsets give #REF!. Other table kinds are not narrowed here.
			if (vertical) {
				if (offset >= cells.ColumnCount) {
					return RefErrorValue.Instance;
				}
				return cells.GetCell(position, offset);
			}
			if (offset >= cells.RowCount) {
				return RefErrorValue.Instance;
			}
			return cells.GetCell(offset, position);
		}

		/// <summary>
		/// Formulas are always calculated, while function calls are calculated only outside array
		/// context and when their leading parameter takes values. Each result is resolved again,
		/// and ranges are narrowed by SplitLookupRange.
		/// </summary>
		private static IExpression ResolveLookupTable(IExpression table, IExpression[] split, int offset, bool vertical, CalcContext2 context) {
			switch (table.GetValueCategory()) {
				case CalcResultType.Composite: {
						CompositeExpression call = (CompositeExpression)table;
						if (!context.InArrayContext && call.Function.ParameterSpec().GetLeadingKind() == App.Calculation.ArgumentKind.Value) {
							return ResolveLookupTable(call.Calculate(context), split, offset, vertical, context);
						}
						break;
					}
				case CalcResultType.Formula:
					return ResolveLookupTable(table.Calculate(context), split, offset, vertical, context);
				case CalcResultType.Standard:
					return SplitLookupRange((RangeValue)table, offset, vertical, split);
			}
			return table;
		}

		/// <summary>
		/// Returns the first column (vertical) or first row, leaving one-wide ranges untouched.
		/// When split is given and 0 &lt; offset &lt; width (or height), split[0] gets the single
		/// line that lies offset away from the start.
		/// </summary>
		private static RangeValue SplitLookupRange(RangeValue range, int offset, bool vertical, IExpression[] split) {
			AreaToken area = range.Area();
			if (vertical) {
				if (area.Width == 1) {
					return range;
				}
				AreaToken columnArea = new AreaToken(area);
				columnArea.SetEndColumn(area.StartColumn);
				RangeValue result = new RangeValue(range.GetValueMode(), columnArea);
				if (split != null && offset > 0 && offset < area.Width) {
					columnArea = new AreaToken(area);
					columnArea.SetStartColumn(area.StartColumn + offset);
					columnArea.SetEndColumn(columnArea.StartColumn);
					split[0] = new RangeValue(range.GetValueMode(), columnArea);
				}
				return result;
			}
			if (area.Height == 1) {
				return range;
			}
			AreaToken rowArea = new AreaToken(area);
			rowArea.SetEndRow(area.StartRow);
			RangeValue rowResult = new RangeValue(range.GetValueMode(), rowArea);
			if (split != null && offset > 0 && offset < area.Height) {
				rowArea = new AreaToken(area);
				rowArea.SetStartRow(area.StartRow + offset);
				rowArea.SetEndRow(rowArea.StartRow);
				split[0] = new RangeValue(range.GetValueMode(), rowArea);
			}
			return rowResult;
		}

		/// <summary>
		/// Searches ascending only. With two arguments the range is split: the first and last
		/// column when it is at least as tall as wide, otherwise the first and last row. E.g. A1:C5
		/// searches A1:A5 and reads C1:C5.
		/// </summary>
		internal static IExpression EvaluateIndex(IExpression[] args, CalcContext2 context) {
			IExpression lookupValue = args[0];
			if (lookupValue != null) {
				lookupValue = lookupValue.Dereference(context);
			}
			if (lookupValue == null) {
				lookupValue = new NumberValue(0.0);
			} else if (lookupValue.GetValueCategory() == CalcResultType.Error) {
				return lookupValue;
			}
			IExpression lookupArray = args[1];
			if (lookupArray == null) {
				return NotAvailableError.Instance;
			}
			IExpression resultVector = null;
			if (args.Length > 2) {
				lookupArray = ResolveLookupVector(lookupArray, null, context);
			} else {
				IExpression[] split = new IExpression[1];
				lookupArray = ResolveLookupVector(lookupArray, split, context);
				resultVector = split[0];
			}
			if (lookupArray.GetValueCategory() == CalcResultType.Error) {
				return lookupArray;
			}
			ICellIterator cells = lookupArray.CreateReference(context, false);
			if (cells.Kind() == CalcResultType.Error) {
				return cells.GetCell(0, 0);
			}
			int rowCount = cells.RowCount;
			int columnCount = cells.ColumnCount;
			// A single cell counts as taller than wide, so it is searched as a column.
			bool searchRows = columnCount <= rowCount;
			bool resultInColumn = searchRows;
			ICellIterator resultCells = null;
			if (args.Length > 2) {
				resultVector = args[2];
				if (resultVector == null) {
					cells.SetTransposed(true);
					return ValueError.Instance;
				}
				// A range result vector is checked by shape: longer than 1 both ways gives #N/A.
				// Otherwise its length is forced to the searched length, e.g. searching A1:A5 with
				// D1:D3 reads D1:D5, and a lone D1 counts as a row and becomes D1:H1.
				if (resultVector.GetValueCategory() == CalcResultType.Standard) {
					AreaToken area = ((RangeValue)resultVector).Area();
					if (area.Height > 1) {
						if (area.Width > 1) {
							cells.SetTransposed(true);
							return NotAvailableError.Instance;
						}
						resultInColumn = true;
						if (area.Height != ((!searchRows) ? columnCount : rowCount)) {
							area = new AreaToken(area.GetSheets(), area.StartRow, area.StartColumn, area.StartRow + ((!searchRows) ? columnCount : rowCount) - 1, area.EndColumn);
							resultVector = new RangeValue(resultVector.GetValueMode(), area);
						}
						area.SetEndRow(area.StartRow + ((!searchRows) ? columnCount : rowCount) - 1);
					} else {
						resultInColumn = false;
						if (area.Width != ((!searchRows) ? columnCount : rowCount)) {
							area = new AreaToken(area.GetSheets(), area.StartRow, area.StartColumn, area.EndRow, area.StartColumn + ((!searchRows) ? columnCount : rowCount) - 1);
							resultVector = new RangeValue(resultVector.GetValueMode(), area);
						}
					}
				} else {
					resultCells = resultVector.CreateReference(context, false);
					if (resultCells.Kind() == CalcResultType.Error) {
						cells.SetTransposed(true);
						return resultCells.GetCell(0, 0);
					}
					if (resultCells.RowCount > 1 && resultCells.ColumnCount > 1) {
						cells.SetTransposed(true);
						return NotAvailableError.Instance;
					}
				}
			}
			int position = FindPosition(lookupValue, cells, 1, searchRows, context);
			cells.SetTransposed(true);
			if (resultCells != null) {
				resultCells.SetTransposed(true);
			}
			if (position == -1) {
				return NotAvailableError.Instance;
			}
			// An iterator result is read along its single line. A position past its end gives #N/A
			// unless the iterator's kind is Standard, in which case GetCell is called anyway.
			if (resultCells != null) {
				rowCount = resultCells.RowCount;
				columnCount = resultCells.ColumnCount;
				if (rowCount == 1) {
					if (position >= columnCount && resultCells.Kind() != CalcResultType.Standard) {
						return NotAvailableError.Instance;
					}
					return resultCells.GetCell(0, position);
				}
				if (position >= rowCount && resultCells.Kind() != CalcResultType.Standard) {
					return NotAvailableError.Instance;
				}
				return resultCells.GetCell(position, 0);
			}
			if (resultVector != null) {
				if (resultInColumn) {
					IExpression rowSource = resultVector;
					int[] rowDims = new int[2];
					rowDims[0] = position;
					return rowSource.MarkReferenceDims(rowDims, context, false);
				}
				IExpression columnSource = resultVector;
				int[] columnDims = new int[2];
				columnDims[1] = position;
				return columnSource.MarkReferenceDims(columnDims, context, false);
			}
			// With neither result form, the value comes from the lookup array's own last column
			// (or row), which for one column is the searched column itself.
			if (searchRows) {
				return cells.GetCell(position, columnCount - 1);
			}
			return cells.GetCell(rowCount - 1, position);
		}

		private static IExpression ResolveLookupVector(IExpression lookupArray, IExpression[] split, CalcContext2 context) {
			switch (lookupArray.GetValueCategory()) {
				case CalcResultType.Composite: {
						CompositeExpression call = (CompositeExpression)lookupArray;
						if (!context.InArrayContext && call.Function.ParameterSpec().GetLeadingKind() == App.Calculation.ArgumentKind.Value) {
							return ResolveLookupVector(call.Calculate(context), split, context);
						}
						break;
					}
				case CalcResultType.Formula:
					return ResolveLookupVector(lookupArray.Calculate(context), split, context);
				case CalcResultType.Standard:
					return SplitLookupVector((RangeValue)lookupArray, split);
			}
			return lookupArray;
		}

		/// <summary>
		/// Picks the first and, through split, the last column when width &lt;= height; otherwise
		/// it picks the first and last row. A range already one line wide is returned as is, with
		/// split left unset.
		/// </summary>
		private static RangeValue SplitLookupVector(RangeValue range, IExpression[] split) {
			AreaToken area = range.Area();
			if (area.Width <= area.Height) {
				if (area.Width == 1) {
					return range;
				}
				AreaToken columnArea = new AreaToken(area);
				columnArea.SetEndColumn(area.StartColumn);
				RangeValue result = new RangeValue(range.GetValueMode(), columnArea);
				if (split != null) {
					columnArea = new AreaToken(area);
					columnArea.SetStartColumn(area.EndColumn);
					split[0] = new RangeValue(range.GetValueMode(), columnArea);
				}
				return result;
			}
			if (area.Height == 1) {
				return range;
			}
			AreaToken rowArea = new AreaToken(area);
			rowArea.SetEndRow(area.StartRow);
			RangeValue rowResult = new RangeValue(range.GetValueMode(), rowArea);
			if (split != null) {
				rowArea = new AreaToken(area);
				rowArea.SetStartRow(area.EndRow);
				split[0] = new RangeValue(range.GetValueMode(), rowArea);
			}
			return rowResult;
		}

		/// <summary>
		/// Returns the zero-based match index plus one, e.g. index 2 gives 3.
		/// </summary>
		internal static IExpression EvaluateMatchPosition(IExpression[] args, CalcContext2 context) {
			IExpression lookupValue = args[0];
			if (lookupValue != null) {
				lookupValue = lookupValue.Dereference(context);
			}
			if (lookupValue == null) {
				lookupValue = new NumberValue(0.0);
			} else if (lookupValue.GetValueCategory() == CalcResultType.Error) {
				return lookupValue;
			}
			IExpression lookupArray = ResolveMatchArray(args[1], context);
			if (lookupArray == null) {
				return NotAvailableError.Instance;
			}
			if (lookupArray.GetValueCategory() == CalcResultType.Error) {
				return lookupArray;
			}
			ICellIterator cells = lookupArray.CreateReference(context, false);
			// A one-cell reference gives #N/A, while a one-cell value that is not a reference goes
			// on to be searched.
			if (cells.IsDegenerate()) {
				if (cells.Kind() == CalcResultType.Error) {
					cells.SetTransposed(true);
					return cells.GetCell(0, 0);
				}
				if (lookupArray.GetValueMode() == App.Calculation.ArgumentKind.Reference) {
					cells.SetTransposed(true);
					return NotAvailableError.Instance;
				}
			}
			bool vertical;
			if (cells.IsHorizontal()) {
				vertical = false;
			} else if (cells.IsVertical()) {
				vertical = true;
			} else {
				cells.SetTransposed(true);
				return NotAvailableError.Instance;
			}
			int matchType = 1;
			// Only the sign counts: positive means ascending, negative descending, zero exact.
			if (args.Length > 2) {
				double[] typeValue = new double[1];
				ErrorResult error = FormulaOperations.CollectNumbers(args, context, 2, typeValue, CalculationMode.Integer);
				if (error != null) {
					return error;
				}
				if (typeValue[0] > 0.0) {
					matchType = 1;
				} else if (typeValue[0] < 0.0) {
					matchType = -1;
				} else {
					matchType = 0;
				}
			}
			int position = FindPosition(lookupValue, cells, matchType, vertical, context);
			cells.SetTransposed(true);
			if (position == -1) {
				return NotAvailableError.Instance;
			}
			return new NumberValue(position + 1);
		}

		/// <summary>
		/// Ranges are not narrowed here, and a null argument stays null so the caller returns #N/A.
		/// </summary>
		private static IExpression ResolveMatchArray(IExpression lookupArray, CalcContext2 context) {
			if (lookupArray == null) {
				return null;
			}
			switch (lookupArray.GetValueCategory()) {
				case CalcResultType.Composite: {
						CompositeExpression call = (CompositeExpression)lookupArray;
						if (!context.InArrayContext && call.Function.ParameterSpec().GetLeadingKind() == App.Calculation.ArgumentKind.Value) {
							return ResolveMatchArray(call.Calculate(context), context);
						}
						return lookupArray;
					}
				case CalcResultType.Formula:
					return ResolveMatchArray(lookupArray.Calculate(context), context);
				default:
					return lookupArray;
			}
		}

		/// <summary>
		/// Narrows to the first column or row, then dispatches: -1 to the descending scan, 0 to the
		/// exact scan, any other value to the binary search.
		/// </summary>
		private static int FindPosition(IExpression lookupValue, ICellIterator cells, int matchMode, bool vertical, CalcContext2 context) {
			cells = ((!vertical) ? cells.GetRow(0) : cells.GetColumn(0));
			switch (matchMode) {
				default:
					return FindInAscending(lookupValue, cells, context);
				case -1:
					return FindInDescending(lookupValue, cells, context);
				case 0:
					return FindExact(lookupValue, cells, context);
			}
		}

		/// <summary>
		/// Compares only cells of the lookup value's category, after preparing text with
		/// CompilePattern. Returns the iterator index of the first NodesEqual match, or -1.
		/// </summary>
		private static int FindExact(IExpression lookupValue, ICellIterator cells, CalcContext2 context) {
			if (lookupValue.GetValueCategory() == CalcResultType.Text) {
				ResultKind text = (ResultKind)lookupValue;
				text.CompilePattern(context);
			}
			cells.Reset();
			while (cells.MoveNext()) {
				IExpression candidate = cells.Current.Dereference(context);
				if (candidate != null && candidate.GetValueCategory() == lookupValue.GetValueCategory() && FormulaOperations.NodesEqual(lookupValue, candidate, context)) {
					return cells.CurrentIndex();
				}
			}
			return -1;
		}

		/// <summary>
		/// Checks same-category cells in order. An equal cell returns at once, a negative
		/// comparison records the index and continues, and a positive one stops. E.g. comparisons
		/// negative, negative, positive at indices 0, 1, 2 return 1.
		/// </summary>
		private static int FindInDescending(IExpression lookupValue, ICellIterator cells, CalcContext2 context) {
			if (lookupValue.GetValueCategory() == CalcResultType.Text) {
				ResultKind text = (ResultKind)lookupValue;
				text.CompilePattern(context);
			}
			int result = -1;
			cells.Reset();
			while (cells.MoveNext()) {
				IExpression candidate = cells.Current.Dereference(context);
				if (candidate == null || candidate.GetValueCategory() != lookupValue.GetValueCategory()) {
					continue;
				}
				int comparison = FormulaOperations.Compare(lookupValue, candidate, context);
				if (comparison == 0) {
					return cells.CurrentIndex();
				}
				if (comparison >= 0) {
					break;
				}
				result = cells.CurrentIndex();
			}
			return result;
		}

		/// <summary>
		/// A midpoint that cannot be reached, or that has no same-category cell at or after it,
		/// lowers the upper bound. A positive comparison records the midpoint and raises the lower
		/// bound. E.g. five cells, positive at 2 then negative at 3, return 2.
		/// </summary>
		private static int FindInAscending(IExpression lookupValue, ICellIterator cells, CalcContext2 context) {
			int low = 0;
			int high = cells.CellCount() - 1;
			int result = -1;
			int comparison = 0;
			CalcResultType kind = lookupValue.GetValueCategory();
			while (low <= high) {
				int index = (low + high) / 2;
				if (!cells.MoveTo(index)) {
					high = index - 1;
					continue;
				}
				IExpression candidate = cells.Current.Dereference(context);
				// A midpoint of another category is replaced by the next same-category cell after
				// it for comparing, but the bounds still move from the midpoint.
				if (candidate == null || candidate.GetValueCategory() != lookupValue.GetValueCategory()) {
					bool found = false;
					while (cells.MoveNext()) {
						candidate = cells.Current.Dereference(context);
						if (candidate != null && candidate.GetValueCategory() == kind) {
							found = true;
							break;
						}
					}
					if (!found) {
						high = index - 1;
						continue;
					}
				}
				comparison = FormulaOperations.Compare(lookupValue, candidate, context);
				if (comparison == 0) {
					// FindLastEqual follows the run of equal cells to its end but returns -1 when
					// the next cell differs, hence the Max.
					return Math.Max(cells.CurrentIndex(), FindLastEqual(lookupValue, cells, context));
				}
				if (comparison > 0) {
					low = index + 1;
					result = index;
				} else {
					high = index - 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Steps forward from the current cell while cells equal the lookup value, returning the
		/// last such index.
		/// </summary>
		private static int FindLastEqual(IExpression lookupValue, ICellIterator cells, CalcContext2 context) {
			int result = -1;
			while (cells.MoveNext()) {
				IExpression candidate = cells.Current.Dereference(context);
				if (candidate == null || candidate.GetValueCategory() != lookupValue.GetValueCategory() || !FormulaOperations.NodesEqual(lookupValue, candidate, context)) {
					break;
				}
				result = cells.CurrentIndex();
			}
			return result;
		}
	}
}
