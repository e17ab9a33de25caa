/*
 * Walks a jagged array of expressions as a cell range, skipping null rows and null cells. Each
 * stored row can be shifted by its own entry in shifts on top of a common column offset, and the
 * array starts rowStart rows into the range. The constructor scans once for the first and last
 * rows holding a cell and the outermost columns, and later moves stay inside those bounds.
 * LoadRow, NextRow and NextInRow keep the row index, current row, shift and row end in step.
 */
using System;

namespace Formulas;

internal class JaggedCellCursor : ICellIterator
{
	private readonly IExpression[][] rows;

	private readonly int rowCount;

	private readonly int columnCount;

	private readonly int rowOffset;

	private readonly int columnOffset;

	private readonly int firstRow;

	private readonly int lastRow;

	private readonly int firstColumn;

	private readonly int lastColumn;

	private readonly int[] rowShifts;

	private readonly CalcResultType scanOrder;

	private int rowIndex;

	private int columnIndex;

	private IExpression[] currentRow;

	private int rowEnd;

	private int currentShift;

	public int RowCount => rowCount;

	public int ColumnCount => columnCount;

	public IExpression Current => rows[rowIndex][columnIndex];

	/// <summary>
	/// Takes the width from the first row, so values needs at least one row.
	/// </summary>
	public JaggedCellCursor(IExpression[][] values)
		: this(values, 0, 0, null, values.Length, values[0].Length, CalcResultType.Jagged)
	{
	}

	public JaggedCellCursor(IExpression[][] values, int rowStart, int columnStart, int[] shifts, int totalRows, int totalColumns, CalcResultType order)
	{
		rows = values;
		rowCount = totalRows;
		columnCount = totalColumns;
		rowOffset = rowStart;
		columnOffset = columnStart;
		rowShifts = shifts;
		scanOrder = order;
		// Rows beyond the range height are not scanned. With totalRows 5 and rowStart 2, only 3
		// rows of a 10-row array are read.
		int rowLimit = Math.Min(totalRows - rowStart, values.Length);
		int firstFound = -1;
		int lastFound = -1;
		int minColumn = totalColumns;
		int maxColumn = -1;
		currentShift = columnOffset;
		// A negative rowStart skips array rows above the range: rowStart -2 starts at array row 2.
		rowIndex = Math.Max(0, -rowOffset);
		while (rowIndex < rowLimit)
		{
			IExpression[] row = rows[rowIndex];
			// A row past the end of shifts uses the base offset.
			if (shifts != null && rowIndex < shifts.Length)
			{
				currentShift = columnOffset + shifts[rowIndex];
			}
			else
			{
				currentShift = columnOffset;
			}
			// With a negative shift, entries left of range column 0 are skipped.
			int minIndex = Math.Max(0, -currentShift);
			if (row != null)
			{
				// The scan runs from the right, starting at the last entry that still falls inside
				// the range width.
				columnIndex = Math.Min(columnCount - currentShift, row.Length) - 1;
				while (columnIndex >= minIndex)
				{
					IExpression value = row[columnIndex];
					if (value != null)
					{
						lastFound = rowIndex;
						if (firstFound < 0)
						{
							firstFound = rowIndex;
						}
						int column = columnIndex + currentShift;
						if (column > maxColumn)
						{
							maxColumn = column;
						}
						if (column < minColumn)
						{
							minColumn = column;
						}
					}
					columnIndex--;
				}
			}
			rowIndex++;
		}
		if (lastFound < 0)
		{
			// With no non-null cell, MinRow() gives -1 and MaxRow() -2, so the maximum lies below
			// both the minimum and 0.
			lastRow = -rowOffset - 2;
			firstRow = -rowOffset - 1;
			lastColumn = -2;
			firstColumn = -1;
		}
		else
		{
			firstRow = firstFound;
			lastRow = lastFound;
			firstColumn = minColumn;
			lastColumn = maxColumn;
		}
		// Leaves the cursor before the first row, so CurrentRow() gives -1 until Reset or MoveTo
		// places it.
		rowIndex = -rowOffset - 1;
		columnIndex = int.MinValue;
	}

	public int CellCount()
	{
		return RowCount * ColumnCount;
	}

	public bool IsDegenerate()
	{
		// True only for a single-cell range.
		if (rowCount < 2)
		{
			return columnCount < 2;
		}
		return false;
	}

	public bool IsHorizontal()
	{
		return rowCount < 2;
	}

	public bool IsVertical()
	{
		return columnCount < 2;
	}

	public CalcResultType Kind()
	{
		return scanOrder;
	}

	public IExpression GetCell(int row, int column)
	{
		// A one-row or one-column range answers every row or column index with its only row or
		// column.
		if (rowCount == 1)
		{
			row = 0;
		}
		row -= rowOffset;
		if (row >= firstRow && row <= lastRow)
		{
			IExpression[] values = rows[row];
			if (values != null)
			{
				if (columnCount == 1)
				{
					column = 0;
				}
				// Range column to array index: with columnOffset 1 and a row shift of 2, column 5
				// reads entry 2.
				column -= columnOffset;
				if (rowShifts != null && row < rowShifts.Length)
				{
					column -= rowShifts[row];
				}
				if (column >= 0 && column < values.Length)
				{
					return values[column];
				}
			}
		}
		return null;
	}

	public void Reset()
	{
		// NextRow lands on the first non-null cell, and stepping back one makes the first MoveNext
		// return that same cell.
		rowIndex = firstRow - 1;
		if (NextRow())
		{
			columnIndex--;
		}
	}

	public bool MoveTo(int row, int column)
	{
		row -= rowOffset;
		if (row > lastRow)
		{
			return false;
		}
		if (row < firstRow)
		{
			rowIndex = firstRow - 1;
			return NextRow();
		}
		// Entering a new row loads it and, if the row has no cell at or after its start, moves on
		// to the next row.
		if (rowIndex != row)
		{
			rowIndex = row;
			if (!LoadRow())
			{
				return NextRow();
			}
			if (currentRow[columnIndex] == null && !NextInRow())
			{
				return NextRow();
			}
		}
		// The column is turned into an index in the current row. If the cursor is already there,
		// it stays.
		column -= currentShift;
		if (column == columnIndex)
		{
			return true;
		}
		// Places the cursor one before the target or the first used column, whichever is later, so
		// MoveNext finds the first cell at or after it.
		columnIndex = Math.Max(column, firstColumn - currentShift) - 1;
		return MoveNext();
	}

	public bool MoveTo(int index)
	{
		int column = index % columnCount;
		int row = index / columnCount;
		return MoveTo(row, column);
	}

	public bool MoveNext()
	{
		if (rowIndex <= lastRow)
		{
			columnIndex++;
			if (columnIndex < rowEnd)
			{
				if (currentRow[columnIndex] != null)
				{
					return true;
				}
				if (NextInRow())
				{
					return true;
				}
			}
			return NextRow();
		}
		return false;
	}

	private bool LoadRow()
	{
		currentRow = rows[rowIndex];
		if (rowShifts != null)
		{
			if (rowIndex < rowShifts.Length)
			{
				currentShift = columnOffset + rowShifts[rowIndex];
			}
			else
			{
				currentShift = columnOffset;
			}
		}
		if (currentRow == null)
		{
			return false;
		}
		// Stops the row at lastColumn. With lastColumn 6, a shift of 2 and a row of length 10,
		// rowEnd is 5.
		rowEnd = Math.Min(currentRow.Length, lastColumn - currentShift + 1);
		if (rowEnd < 1)
		{
			return false;
		}
		// Starts at firstColumn expressed as an index in this row.
		columnIndex = Math.Max(0, firstColumn - currentShift);
		return columnIndex < rowEnd;
	}

	private bool NextRow()
	{
		while (++rowIndex <= lastRow)
		{
			if (!LoadRow())
			{
				continue;
			}
			if (currentRow[columnIndex] == null)
			{
				if (NextInRow())
				{
					return true;
				}
				continue;
			}
			return true;
		}
		return false;
	}

	private bool NextInRow()
	{
		while (++columnIndex < rowEnd)
		{
			if (currentRow[columnIndex] != null)
			{
				return true;
			}
		}
		return false;
	}

	public int CurrentRow()
	{
		return rowIndex + rowOffset;
	}

	public int CurrentColumn()
	{
		return columnIndex + currentShift;
	}

	public int CurrentIndex()
	{
		return (rowIndex + rowOffset) * columnCount + columnIndex + currentShift;
	}

	public ICellIterator GetRow(int row)
	{
		if (rowCount == 1)
		{
			return this;
		}
		row -= rowOffset;
		// The row view receives this row's shift as its column offset.
		return new FlatArrayView(rows[row], false, (rowShifts != null && row < rowShifts.Length) ? (columnOffset + rowShifts[row]) : columnOffset, columnCount, 0, 1, scanOrder);
	}

	public ICellIterator GetColumn(int column)
	{
		if (columnCount == 1)
		{
			return this;
		}
		return new ArrayRangeView(rows, column, rowOffset, rowCount, scanOrder);
	}

	public ICellIterator EnableCache()
	{
		return this;
	}

	public void SetTransposed(bool value)
	{
	}

	public int MinRow()
	{
		return firstRow + rowOffset;
	}

	public int MaxRow()
	{
		return lastRow + rowOffset;
	}

	public int MinColumn()
	{
		return firstColumn;
	}

	public int MaxColumn()
	{
		return lastColumn;
	}
}
