/*
 * Walks a rectangular area, possibly spanning several sheets, in row-major order, yielding each
 * cell as a one-cell RangeValue. Sheets are stacked vertically, so logical row r lies on sheet
 * firstSheet + r / rowsPerSheet at row r % rowsPerSheet within it. For 3D areas the iterator keeps
 * its own key narrowed to one sheet, and Reset, MoveTo and MoveNext rewrite that key in place so
 * Current reports the sheet reached. Reset, which the constructor also calls, places the column
 * one before the first so MoveNext starts correctly.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace Formulas;

class RangeIterator : ICellIterator
{
	private readonly int firstRow;

	private readonly int lastRow;

	private readonly int firstColumn;

	private readonly int lastColumn;

	private readonly int firstSheet;

	private readonly int lastSheet;

	private readonly int rowsPerSheet;

	private CompositeKey key;

	private int currentSheet;

	private int currentRow;

	private int currentColumn;

	/// <summary>
	/// Rows 1 to 3 over sheets 2 to 4 give 3 * 3 = 9 logical rows.
	/// </summary>
	public int RowCount => rowsPerSheet * (lastSheet - firstSheet + 1);

	public int ColumnCount => lastColumn - firstColumn + 1;

	public RangeIterator(AreaToken area)
	{
		key = area.GetSheetKey();
		if (key != null)
		{
			firstSheet = key.Minor;
			lastSheet = key.Revision;
			// A new key is built for the first sheet alone, so the later in-place updates never
			// touch the area's own key.
			if (lastSheet > firstSheet)
			{
				key = new CompositeKey(key.Major, (ushort)firstSheet, (ushort)firstSheet);
			}
		}
		else
		{
			// With no sheet key, both bounds are -1, which counts as one sheet in every sheet test
			// and count.
			lastSheet = (firstSheet = -1);
		}
		firstRow = area.StartRow;
		lastRow = area.EndRow;
		firstColumn = area.StartColumn;
		lastColumn = area.EndColumn;
		rowsPerSheet = lastRow - firstRow + 1;
		Reset();
	}

	[SpecialName]
	public int CellCount()
	{
		return RowCount * ColumnCount;
	}

	[SpecialName]
	public bool IsDegenerate()
	{
		if (firstRow == lastRow && firstColumn == lastColumn)
		{
			return lastSheet == firstSheet;
		}
		return false;
	}

	[SpecialName]
	public bool IsHorizontal()
	{
		if (rowsPerSheet < 2)
		{
			return lastSheet == firstSheet;
		}
		return false;
	}

	[SpecialName]
	public bool IsVertical()
	{
		return firstColumn == lastColumn;
	}

	public IExpression GetCell(int row, int column)
	{
		// A single-row or single-column area ignores the requested index in that dimension, so a
		// 1-row area answers row 0 for any row asked.
		if (rowsPerSheet == 1 && lastSheet == firstSheet)
		{
			row = 0;
		}
		if (firstColumn == lastColumn)
		{
			column = 0;
		}
		CompositeKey cellKey = key;
		if (firstSheet < lastSheet)
		{
			ushort num;
			// With rowsPerSheet 3, firstSheet 2 and row 7, the sheet is 2 + 7 / 3 = 4 and the
			// local row is 7 % 3 = 1.
			if (row >= rowsPerSheet)
			{
				num = (ushort)(firstSheet + row / rowsPerSheet);
				row %= rowsPerSheet;
			}
			else
			{
				num = (ushort)firstSheet;
			}
			cellKey = new CompositeKey(key.Major, num, num);
		}
		return new RangeValue(ArgumentKind.Value, new AreaToken(cellKey, firstRow + row, firstColumn + column, firstRow + row, firstColumn + column));
	}

	[SpecialName]
	public CalcResultType Kind()
	{
		return CalcResultType.Standard;
	}

	public void Reset()
	{
		currentSheet = firstSheet;
		currentRow = firstRow;
		// Starting one column early lets the first MoveNext land on the first cell.
		currentColumn = firstColumn - 1;
		if (firstSheet < lastSheet)
		{
			key.Minor = (key.Revision = (ushort)firstSheet);
		}
	}

	public bool MoveTo(int row, int column)
	{
		// With rowsPerSheet 4, row 9 gives sheet offset 2 and local row 1.
		currentSheet = firstSheet + row / rowsPerSheet;
		currentRow = firstRow + row % rowsPerSheet;
		currentColumn = firstColumn + column;
		// A row past the last sheet returns false.
		if (currentSheet > lastSheet)
		{
			return false;
		}
		// A column past the last wraps to the first column of the next row, carrying into the next
		// sheet when the rows run out.
		if (currentColumn > lastColumn)
		{
			currentRow++;
			if (currentRow > lastRow)
			{
				currentSheet++;
				if (currentSheet > lastSheet)
				{
					return false;
				}
				currentRow = firstRow;
			}
			currentColumn = firstColumn;
		}
		// As in MoveNext, the shared key is moved to the sheet reached for 3D areas.
		if (firstSheet < lastSheet)
		{
			key.Minor = (key.Revision = (ushort)currentSheet);
		}
		return true;
	}

	public bool MoveTo(int index)
	{
		int columnCount = ColumnCount;
		// The index is row-major: with 3 columns, index 7 is row 2, column 1.
		int column = index % columnCount;
		int row = index / columnCount;
		return MoveTo(row, column);
	}

	public bool MoveNext()
	{
		// Steps along the row, then to the next row's first column, then to the first row of the
		// next sheet. For 3D areas the shared key is updated on each new sheet, and the method
		// gives false once past the last sheet.
		if (currentSheet <= lastSheet)
		{
			if (currentRow <= lastRow)
			{
				if (currentColumn < lastColumn)
				{
					currentColumn++;
					return true;
				}
				currentRow++;
				if (currentRow <= lastRow)
				{
					currentColumn = firstColumn;
					return true;
				}
			}
			currentSheet++;
			if (currentSheet <= lastSheet)
			{
				if (firstSheet < lastSheet)
				{
					key.Minor = (key.Revision = (ushort)currentSheet);
				}
				currentRow = firstRow;
				currentColumn = firstColumn;
				return true;
			}
		}
		return false;
	}

	public IExpression Current => new RangeValue(ArgumentKind.Value, new AreaToken(key, currentRow, currentColumn, currentRow, currentColumn));

	[SpecialName]
	public int CurrentRow()
	{
		// Full earlier sheets are counted in: sheet offset 1, rowsPerSheet 5 and local row 2 give
		// 7.
		return currentRow - firstRow + rowsPerSheet * (currentSheet - firstSheet);
	}

	[SpecialName]
	public int CurrentColumn()
	{
		return currentColumn - firstColumn;
	}

	[SpecialName]
	public int CurrentIndex()
	{
		// This equals CurrentRow() * ColumnCount + CurrentColumn().
		return (currentRow - firstRow + rowsPerSheet * (currentSheet - firstSheet)) * (lastColumn - firstColumn + 1) + currentColumn - firstColumn;
	}

	public ICellIterator GetRow(int row)
	{
		if (firstRow == lastRow && firstSheet == lastSheet)
		{
			return this;
		}
		// For 3D areas the logical row picks a sheet and a fresh key, so the slice does not share
		// this iterator's changing key.
		CompositeKey sliceKey = key;
		if (firstSheet < lastSheet)
		{
			ushort sheet = (ushort)(firstSheet + row / rowsPerSheet);
			sliceKey = new CompositeKey(key.Major, sheet, sheet);
			row %= rowsPerSheet;
		}
		int num = firstRow + row;
		return new RangeIterator(new AreaToken(sliceKey, num, firstColumn, num, lastColumn));
	}

	public ICellIterator GetColumn(int column)
	{
		if (firstColumn == lastColumn)
		{
			return this;
		}
		CompositeKey sliceKey;
		// A column slice spans all sheets, so a key covering firstSheet to lastSheet is rebuilt,
		// because this iterator's own key covers one sheet.
		if (firstSheet < lastSheet)
		{
			sliceKey = new CompositeKey(key.Major, (ushort)firstSheet, (ushort)lastSheet);
		}
		else
		{
			sliceKey = key;
		}
		int num = firstColumn + column;
		return new RangeIterator(new AreaToken(sliceKey, firstRow, num, lastRow, num));
	}

	public ICellIterator EnableCache()
	{
		return this;
	}

	[SpecialName]
	public void SetTransposed(bool enabled)
	{
	}

	[SpecialName]
	public virtual int MinRow()
	{
		return 0;
	}

	[SpecialName]
	public virtual int MinColumn()
	{
		return 0;
	}

	[SpecialName]
	public virtual int MaxRow()
	{
		return RowCount - 1;
	}

	[SpecialName]
	public virtual int MaxColumn()
	{
		return ColumnCount - 1;
	}
}
