/*
 * Caches the cells of one rectangular worksheet area so repeated formula evaluations read from
 * compact arrays. The area can be on one sheet, or on several sheets with one AreaPart per sheet.
 * The constructor wraps the incoming iterator, or each block of a BlockStackCursor, in an AreaPart
 * that starts unloaded (layout 0). The first GetSubArea call loads each unloaded part, from
 * context.Worksheets for the current workbook or through FormulaOperations for another one. Every
 * call then materializes an iterator positioned for the requested sub-area.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Helpers;

namespace Formulas {
	internal class CellAreaReference {
		/// <summary>
		/// Holds one sheet's cached data, read according to layout: 0 is the original iterator not
		/// yet loaded, 1 a one-row array, 2 a one-column array, 3 an object pair of jagged row
		/// arrays plus optional per-row start columns, 4 an iterator kept as it is. rowOffset and
		/// columnOffset record where element 0 of the stored arrays sits.
		/// </summary>
		private class AreaPart {
			private object data;

			private int rowOffset;

			private int columnOffset;

			private byte layout;

			internal AreaPart(ICellIterator cells) {
				layout = 0;
				data = cells;
			}

			[System.Runtime.CompilerServices.SpecialName]
			internal bool IsDirect() {
				return layout == 0;
			}

			/// <summary>
			/// Each array layout shifts by owner start minus requested start plus the stored
			/// offset, so a request for the owner's own area starts at the stored offset. Layout 0
			/// falls to default and gives null, so GetSubArea loads a direct part before calling
			/// this.
			/// </summary>
			internal ICellIterator Materialize(CellAreaReference owner, AreaToken area, CalcContext2 context) {
				switch (layout) {
					case 1:
						return new FlatArrayView((IExpression[])data, false, owner.StartColumn - area.StartColumn + columnOffset, area.Width, owner.StartRow - area.StartRow + rowOffset, area.Height, CalcResultType.Standard);
					case 2:
						return new FlatArrayView((IExpression[])data, true, owner.StartRow - area.StartRow + rowOffset, area.Height, owner.StartColumn - area.StartColumn + columnOffset, area.Width, CalcResultType.Standard);
					case 3: {
							object[] parts = (object[])data;
							return new JaggedCellCursor((IExpression[][])parts[0], owner.StartRow - area.StartRow + rowOffset, owner.StartColumn - area.StartColumn + columnOffset, (int[])parts[1], area.Height, area.Width, CalcResultType.Standard);
						}
					case 4:
						return (ICellIterator)data;
					default:
						return null;
				}
			}

			/// <summary>
			/// Null data becomes layout 1 with no array, and an iterator that is not a
			/// RangeIteratorBase is kept as layout 4. A negative MaxRow likewise leaves layout 1
			/// with a null array. Offsets stored by this method are the cursor's own minimum row
			/// and column, not values relative to the owner.
			/// </summary>
			internal void LoadFromCells(CellAreaReference owner, Aspose.Cells.Cells cells, CalcContext2 context) {
				if (data == null) {
					layout = 1;
					return;
				}
				if (!(data is RangeIteratorBase)) {
					layout = 4;
					return;
				}
				RangeIteratorBase cursor = (RangeIteratorBase)data;
				if (!cursor.IsTransposed()) {
					cursor = cursor.Clone();
				}
				data = null;
				int lastRow = cursor.MaxRow();
				if (lastRow < 0) {
					layout = 1;
					return;
				}
				int firstRow = cursor.MinRow();
				int firstColumn = cursor.MinColumn();
				int lastColumn = cursor.MaxColumn();
				// With skipping set, only the cells the cursor yields fill slots; every other slot
				// stays null.
				cursor.SetSkipEmpty(true);
				cursor.SetPageSize(5);
				cursor.Reset();
				if (lastRow == firstRow) {
					layout = 1;
					// For one cell, a missing first value leaves data null without setting the
					// offsets.
					if (lastColumn == firstColumn) {
						if (!cursor.MoveNext()) {
							return;
						}
						IExpression value = cursor.Current;
						if (value == null) {
							return;
						}
						value.Refresh();
						CellAreaReference.AreaPart single = this;
						IExpression[] singleArray = new IExpression[1];
						singleArray[0] = value;
						single.data = singleArray;
						rowOffset = firstRow;
						columnOffset = firstColumn;
					} else {
						rowOffset = firstRow;
						columnOffset = firstColumn;
						// The array spans the full column range, e.g. columns 3 to 7 give 5 slots,
						// and a cell in column 5 lands at index 2.
						IExpression[] rowValues = (IExpression[])(data = new IExpression[lastColumn - firstColumn + 1]);
						while (cursor.MoveNext()) {
							cursor.Current.Refresh();
							rowValues[cursor.CurrentColumn() - firstColumn] = cursor.Current;
						}
					}
				} else if (lastColumn == firstColumn) {
					layout = 2;
					rowOffset = firstRow;
					columnOffset = firstColumn;
					IExpression[] columnValues = (IExpression[])(data = new IExpression[lastRow - firstRow + 1]);
					while (cursor.MoveNext()) {
						cursor.Current.Refresh();
						columnValues[cursor.CurrentRow() - firstRow] = cursor.Current;
					}
				} else {
					// Each row keeps only the span from its first to its last yielded column, and
					// rows with no yielded cells stay null. lastColumn becomes relative, e.g.
					// columns 2 to 5 make it 3 and the buffer 4 wide.
					layout = 3;
					rowOffset = firstRow;
					IExpression[][] rows = new IExpression[lastRow - firstRow + 1][];
					int[] rowStarts = new int[rows.Length];
					lastColumn -= firstColumn;
					IExpression[] buffer = new IExpression[lastColumn + 1];
					int column = -1;
					int previousRow = -1;
					int row = -1;
					bool sameStart = true;
					while (cursor.MoveNext()) {
						row = cursor.CurrentRow() - firstRow;
						if (row != previousRow) {
							if (column > -1) {
								// The previous row is flushed here, while column still holds its
								// last column. A row starting at relative column 0 and reaching
								// lastColumn stores the buffer itself and gets a fresh one. Any
								// other row gets a trimmed copy and the buffer is cleared, e.g.
								// width 4 with cells at columns 1 and 2 stores a 2-element array.
								if (rowStarts[previousRow] != 0 || column != lastColumn) {
									IExpression[] trimmed = new IExpression[column - rowStarts[previousRow] + 1];
									Array.Copy(buffer, rowStarts[previousRow], trimmed, 0, trimmed.Length);
									rows[previousRow] = trimmed;
									ArrayDimensionHelper.Fill(buffer, 0, buffer.Length, null);
								} else {
									rows[previousRow] = buffer;
									buffer = new IExpression[buffer.Length];
								}
								column = cursor.CurrentColumn() - firstColumn;
								// sameStart stays true only while each new row starts at the same
								// column as the row before it.
								if (sameStart && column != rowStarts[previousRow]) {
									sameStart = false;
								}
							} else {
								column = cursor.CurrentColumn() - firstColumn;
							}
							previousRow = row;
							rowStarts[row] = column;
						} else {
							column = cursor.CurrentColumn() - firstColumn;
						}
						cursor.Current.Refresh();
						buffer[column] = cursor.Current;
					}
					// The loop flushes only on a row change, so the final row is flushed here.
					if (rowStarts[previousRow] != 0 || column != lastColumn) {
						IExpression[] lastTrimmed = new IExpression[column - rowStarts[previousRow] + 1];
						Array.Copy(buffer, rowStarts[previousRow], lastTrimmed, 0, lastTrimmed.Length);
						rows[previousRow] = lastTrimmed;
					} else {
						rows[previousRow] = buffer;
					}
					// If every row starts alike, the common start is folded into columnOffset and
					// the start array is dropped. Otherwise per-row starts are kept, e.g. rows
					// starting at relative columns 1 and 0 keep [1, 0] with columnOffset at
					// firstColumn.
					if (sameStart) {
						columnOffset = firstColumn + rowStarts[previousRow];
						rowStarts = null;
					} else {
						columnOffset = firstColumn;
					}
					CellAreaReference.AreaPart jagged = this;
					object[] jaggedData = new object[2];
					jaggedData[0] = rows;
					jaggedData[1] = rowStarts;
					jagged.data = jaggedData;
				}
			}

			/// <summary>
			/// Reads each cell of the owner's area on the given sheet through FormulaOperations.
			/// Unlike LoadFromCells, the offsets stored here are relative to the owner's start row
			/// and column.
			/// </summary>
			internal void LoadFromEvaluator(CellAreaReference owner, int sheetIndex, CalcContext2 context) {
				data = null;
				if (owner.StartRow == owner.EndRow) {
					layout = 1;
					if (owner.StartColumn == owner.EndColumn) {
						IExpression value = FormulaOperations.GetWorksheetCellNode(context, owner.Link.Major, sheetIndex, owner.StartRow, owner.StartColumn);
						if (value == null) {
							return;
						}
						CellAreaReference.AreaPart single = this;
						IExpression[] singleArray = new IExpression[1];
						singleArray[0] = value;
						single.data = singleArray;
						return;
					}
					data = LoadRow(owner, sheetIndex, owner.StartRow, context);
				} else if (owner.StartColumn == owner.EndColumn) {
					layout = 2;
					data = LoadColumn(owner, sheetIndex, context);
				} else {
					// The first row with any value is found from the top. The scan then works up
					// from the bottom, so the first non-empty row it meets fixes the array height.
					// Rows with no values stay null, and no row at all leaves layout 1 with a null
					// array.
					IExpression[][] rows = null;
					int[] rowStarts = null;
					for (int i = owner.StartRow; i <= owner.EndRow; i++) {
						IExpression[] rowValues = LoadRow(owner, sheetIndex, i, context);
						if (rowValues == null) {
							continue;
						}
						rowOffset = i - owner.StartRow;
						if (i >= owner.EndRow) {
							layout = 1;
							data = rowValues;
							break;
						}
						// LoadRow sets columnOffset to the start of each row that has values, so
						// firstStart is the first row's start.
						int firstStart = columnOffset;
						IExpression[] firstRowValues = rowValues;
						for (int row = owner.EndRow; row > i; row--) {
							rowValues = LoadRow(owner, sheetIndex, row, context);
							if (rowValues == null) {
								continue;
							}
							if (rows == null) {
								rows = new IExpression[row - i + 1][];
								rows[0] = firstRowValues;
							}
							rows[row - i] = rowValues;
							// Per-row starts are created only once a row starts elsewhere than the
							// first row. Rows already read below it are given firstStart, e.g.
							// three rows where only the middle one starts later give [s, m, s].
							if (rowStarts != null) {
								rowStarts[row - i] = columnOffset;
							} else if (columnOffset != firstStart) {
								rowStarts = new int[rows.Length];
								rowStarts[0] = firstStart;
								for (int j = row - i + 1; j < rows.Length; j++) {
									rowStarts[j] = firstStart;
								}
								rowStarts[row - i] = columnOffset;
							}
						}
						if (rows != null) {
							layout = 3;
							CellAreaReference.AreaPart jagged = this;
							object[] jaggedData = new object[2];
							jaggedData[0] = rows;
							jaggedData[1] = rowStarts;
							jagged.data = jaggedData;
							// Each row's start is already stored in the per-row array, so the
							// shared offset is cleared to 0; otherwise columnOffset keeps the
							// common start.
							if (rowStarts != null) {
								columnOffset = 0;
							}
						} else {
							layout = 1;
							data = firstRowValues;
						}
						break;
					}
					if (rows == null) {
						layout = 1;
					}
				}
			}

			/// <summary>
			/// Returns an array spanning the row's first to last non-empty column, or null for an
			/// empty row. As a side effect it sets columnOffset relative to StartColumn, e.g.
			/// columns 2 to 6 with values in 3 and 5 set columnOffset 1 and return [v3, null, v5].
			/// </summary>
			private IExpression[] LoadRow(CellAreaReference owner, int sheetIndex, int row, CalcContext2 context) {
				IExpression[] result = null;
				for (int i = owner.StartColumn; i <= owner.EndColumn; i++) {
					IExpression value = FormulaOperations.GetWorksheetCellNode(context, owner.Link.Major, sheetIndex, row, i);
					if (value == null) {
						continue;
					}
					columnOffset = i - owner.StartColumn;
					if (i >= owner.EndColumn) {
						IExpression[] single = new IExpression[1];
						single[0] = value;
						result = single;
						break;
					}
					IExpression firstValue = value;
					// Scanning back from the right end lets the first hit fix the array length, so
					// later hits fill in without resizing.
					for (int column = owner.EndColumn; column > i; column--) {
						value = FormulaOperations.GetWorksheetCellNode(context, owner.Link.Major, sheetIndex, row, column);
						if (value != null) {
							if (result == null) {
								result = new IExpression[column - i + 1];
								result[0] = firstValue;
							}
							result[column - i] = value;
						}
					}
					if (result == null) {
						IExpression[] single = new IExpression[1];
						single[0] = firstValue;
						result = single;
					}
					break;
				}
				return result;
			}

			/// <summary>
			/// Mirrors LoadRow down the owner's start column, setting rowOffset to the first
			/// non-empty row relative to StartRow.
			/// </summary>
			private IExpression[] LoadColumn(CellAreaReference owner, int sheetIndex, CalcContext2 context) {
				IExpression[] result = null;
				for (int i = owner.StartRow; i <= owner.EndRow; i++) {
					IExpression value = FormulaOperations.GetWorksheetCellNode(context, owner.Link.Major, sheetIndex, i, owner.StartColumn);
					if (value == null) {
						continue;
					}
					rowOffset = i - owner.StartRow;
					if (i >= owner.EndRow) {
						IExpression[] single = new IExpression[1];
						single[0] = value;
						result = single;
						break;
					}
					IExpression firstValue = value;
					for (int row = owner.EndRow; row > i; row--) {
						value = FormulaOperations.GetWorksheetCellNode(context, owner.Link.Major, sheetIndex, row, owner.StartColumn);
						if (value != null) {
							if (result == null) {
								result = new IExpression[row - i + 1];
								result[0] = firstValue;
							}
							result[row - i] = value;
						}
					}
					if (result == null) {
						IExpression[] single = new IExpression[1];
						single[0] = firstValue;
						result = single;
					}
					break;
				}
				return result;
			}
		}

		/// <summary>
		/// Major is compared with the current book index to choose how parts load. When Minor
		/// differs from Revision, part i maps to sheet Minor + i.
		/// </summary>
		internal CompositeKey Link;

		internal int StartRow;

		internal int EndRow;

		internal short StartColumn;

		internal short EndColumn;

		/// <summary>
		/// Either one AreaPart or an AreaPart array; GetSubArea treats it as an array whenever
		/// Minor differs from Revision.
		/// </summary>
		private object parts;

		internal int EvaluationCount = 1;

		public CellAreaReference(AreaToken area, CompositeKey link, ICellIterator cells) {
			Link = link;
			StartRow = area.StartRow;
			StartColumn = (short)area.StartColumn;
			EndRow = area.EndRow;
			EndColumn = (short)area.EndColumn;
			if (link.Minor != link.Revision && cells is BlockStackCursor) {
				ICellIterator[] blocks = ((BlockStackCursor)cells).GetBlocks();
				CellAreaReference.AreaPart[] areaParts = (CellAreaReference.AreaPart[])(parts = new CellAreaReference.AreaPart[blocks.Length]);
				for (int i = 0; i < areaParts.Length; i++) {
					areaParts[i] = new CellAreaReference.AreaPart(blocks[i]);
				}
			} else {
				parts = new CellAreaReference.AreaPart(cells);
			}
		}

		/// <summary>
		/// Returns 0 for no overlap, 1 for partial overlap, 2 when this area lies inside the given
		/// one without equalling it, 3 when they are equal, and 4 when this area covers it without
		/// equalling it. E.g. rows 0-2, columns 0-2 against row 1, column 1 gives 4, and against
		/// rows 0-2, columns 0-5 gives 2.
		/// </summary>
		internal int GetOverlapKind(int startRow, int startColumn, int endRow, int endColumn) {
			if (EndRow >= startRow && StartRow <= endRow && EndColumn >= startColumn && StartColumn <= endColumn) {
				if (StartRow < startRow) {
					if (EndRow < endRow || StartColumn > startColumn || EndColumn < endColumn) {
						return 1;
					}
					return 4;
				}
				if (StartRow == startRow) {
					if (EndRow < endRow) {
						if (StartColumn >= startColumn && EndColumn <= endColumn) {
							return 2;
						}
						return 1;
					}
					if (EndRow == endRow) {
						if (StartColumn >= startColumn) {
							if (StartColumn == startColumn) {
								if (EndColumn < endColumn) {
									return 2;
								}
								if (EndColumn == endColumn) {
									return 3;
								}
								return 4;
							}
							if (EndColumn > endColumn) {
								return 1;
							}
							return 2;
						}
						if (EndColumn < endColumn) {
							return 1;
						}
						return 4;
					}
					if (StartColumn > startColumn || EndColumn < endColumn) {
						return 1;
					}
					return 4;
				}
				if (EndRow > endRow || StartColumn < startColumn || EndColumn > endColumn) {
					return 1;
				}
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// For several sheets, the per-sheet views are stacked into a BlockStackCursor sized to the
		/// requested area.
		/// </summary>
		public ICellIterator GetSubArea(AreaToken area, CalcContext2 context) {
			EvaluationCount++;
			bool external = Link.Major != context.GetBookIndex();
			if (Link.Minor != Link.Revision) {
				CellAreaReference.AreaPart[] areaParts = (CellAreaReference.AreaPart[])parts;
				ICellIterator[] cursors = new ICellIterator[areaParts.Length];
				for (int i = 0; i < cursors.Length; i++) {
					if (areaParts[i].IsDirect()) {
						if (external) {
							areaParts[i].LoadFromEvaluator(this, Link.Minor + i, context);
						} else {
							areaParts[i].LoadFromCells(this, context.Worksheets[Link.Minor + i].Cells, context);
						}
					}
					cursors[i] = areaParts[i].Materialize(this, area, context);
				}
				return new BlockStackCursor(cursors, area.Height, area.Width);
			}
			CellAreaReference.AreaPart part = (CellAreaReference.AreaPart)parts;
			if (part.IsDirect()) {
				if (external) {
					part.LoadFromEvaluator(this, Link.Minor, context);
				} else {
					part.LoadFromCells(this, context.Worksheets[Link.Minor].Cells, context);
				}
			}
			return part.Materialize(this, area, context);
		}

		/// <summary>
		/// Writes the area in A1 style, e.g. rows 0-2 and columns 0-2 give A1:C3.
		/// </summary>
		public override string ToString() {
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(CellsHelper.CellIndexToName(StartRow, StartColumn));
			stringBuilder.Append(':');
			stringBuilder.Append(CellsHelper.CellIndexToName(EndRow, EndColumn));
			return stringBuilder.ToString();
		}
	}
}
