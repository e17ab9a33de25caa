/*
 * Presents a one-dimensional array of expressions as a line of cells inside a range: vertical
 * views lay entries down rows, horizontal views across columns, with entry i at line position i +
 * offset and the line placed at fixedIndex among width parallel lines that are otherwise empty. As
 * in ArrayRangeView, the constructor fixes the span of filled entries once, and lookup, iteration
 * and the Min/Max bounds work from it. Cell coordinates map to row-major indexes, so MoveTo(index)
 * and CurrentIndex convert in both directions, and GetRow and GetColumn cut single cells,
 * one-entry views or empty views out of the line.
 */
using System;

namespace Formulas
{
	internal class FlatArrayView : ICellIterator
	{
		public FlatArrayView(IExpression[] values, bool vertical, int offset, int length, int fixedIndex, int width, CalcResultType kind)
		{
			this.values = values;
			this.kind = kind;
			this.vertical = vertical;
			this.offset = offset;
			this.length = length;
			this.fixedIndex = fixedIndex;
			this.width = width;
			if (values != null && values.Length > 0)
			{
				// end is an exclusive array index capped by both length - offset and the array
				// size; the filled span runs from the first to the last non-null entry found below
				// it.
				int end = Math.Min(length - offset, values.Length);
				int first = -1;
				int last = -1;
				int index = Math.Max(0, -offset);
				while (index < end)
				{
					if (values[index] != null)
					{
						first = index;
						end--;
						if (index < end)
						{
							while (end > index)
							{
								if (values[end] != null)
								{
									last = end;
									break;
								}
								end--;
							}
							if (last < 0)
							{
								last = first;
							}
							break;
						}
						last = first;
						break;
					}
					else
					{
						index++;
					}
				}
				// With no filled entry, firstIndex becomes -offset - 1 and lastIndex one less, an
				// empty span whose Min and Max along the line come out as -1 and -2.
				if (last < 0)
				{
					this.lastIndex = -this.offset - 2;
					this.firstIndex = -this.offset - 1;
					return;
				}
				this.lastIndex = last;
				this.firstIndex = first;
				return;
			}
			this.lastIndex = -this.offset - 2;
			this.firstIndex = -this.offset - 1;
		}

		public int RowCount
		{
			get
			{
				if (!this.vertical)
				{
					return this.width;
				}
				return this.length;
			}
		}

		public int ColumnCount
		{
			get
			{
				if (!this.vertical)
				{
					return this.length;
				}
				return this.width;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CellCount()
		{
			return this.length * this.width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsDegenerate()
		{
			return this.length < 2 && this.width < 2;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsHorizontal()
		{
			if (!this.vertical)
			{
				return this.width < 2;
			}
			return this.length < 2;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVertical()
		{
			if (!this.vertical)
			{
				return this.length < 2;
			}
			return this.width < 2;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public CalcResultType Kind()
		{
			return this.kind;
		}

		public IExpression GetCell(int row, int column)
		{
			if (this.vertical)
			{
				// A line of length one answers every position along it with its single entry; the
				// cross coordinate must still equal fixedIndex unless width is 1.
				if (this.length == 1)
				{
					row = 0;
				}
				row -= this.offset;
				// The cross coordinate is compared with fixedIndex as given, without subtracting
				// offset.
				if (row >= this.firstIndex && row <= this.lastIndex && (this.width == 1 || column == this.fixedIndex))
				{
					return this.values[row];
				}
			}
			else
			{
				if (this.length == 1)
				{
					column = 0;
				}
				column -= this.offset;
				if (column >= this.firstIndex && column <= this.lastIndex && (this.width == 1 || row == this.fixedIndex))
				{
					return this.values[column];
				}
			}
			return null;
		}

		public void Reset()
		{
			this.position = this.firstIndex - 1;
		}

		public bool MoveTo(int row, int column)
		{
			if (this.vertical)
			{
				// In row-major order the cell of a vertical line in row r comes after the cells
				// left of fixedIndex; if the target column is at or before fixedIndex that cell is
				// still ahead, so position steps back for MoveNext to land on it, otherwise
				// MoveNext starts at the next row. For example fixedIndex 1, offset 0 and target
				// row 5, column 2 send MoveNext to row 6 or later.
				this.position = Math.Max(row - this.offset, this.firstIndex);
				if (column <= this.fixedIndex)
				{
					this.position--;
				}
			}
			else if (row < this.fixedIndex)
			{
				// For a horizontal line, a target row above it leaves the whole line ahead, a row
				// below it leaves nothing (position lastIndex makes MoveNext return false), and
				// the line's own row starts from the target column.
				this.position = this.firstIndex - 1;
			}
			else if (row > this.fixedIndex)
			{
				this.position = this.lastIndex;
			}
			else
			{
				this.position = Math.Max(column - this.offset, this.firstIndex) - 1;
			}
			return this.MoveNext();
		}

		public bool MoveTo(int index)
		{
			int column;
			int row;
			if (this.vertical)
			{
				// A vertical view has width cells per row and a horizontal one length cells per
				// row; for example width 3 and index 7 give row 2, column 1.
				column = index % this.width;
				row = index / this.width;
			}
			else
			{
				column = index % this.length;
				row = index / this.length;
			}
			return this.MoveTo(row, column);
		}

		public bool MoveNext()
		{
			this.position++;
			if (this.position <= this.lastIndex)
			{
				// Null entries are empty cells and are skipped; running past lastIndex ends the
				// walk with false.
				while (this.values[this.position] == null)
				{
					this.position++;
					if (this.position > this.lastIndex)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public IExpression Current
		{
			get
			{
				return this.values[this.position];
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			if (!this.vertical)
			{
				return this.fixedIndex;
			}
			return this.position + this.offset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			if (!this.vertical)
			{
				return this.position + this.offset;
			}
			return this.fixedIndex;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			if (!this.vertical)
			{
				return this.fixedIndex * this.length + (this.position + this.offset);
			}
			// Row-major index, the inverse of MoveTo(index): vertical, position 2, offset 0, width
			// 3 and fixedIndex 1 give 2 * 3 + 1 = 7, which MoveTo(7) splits back into row 2,
			// column 1.
			return (this.position + this.offset) * this.width + this.fixedIndex;
		}

		public ICellIterator GetRow(int row)
		{
			if (this.vertical)
			{
				row -= this.offset;
				if (this.width <= 1)
				{
					IExpression value;
					if (row >= this.firstIndex && row <= this.lastIndex)
					{
						value = this.values[row];
					}
					else
					{
						value = null;
					}
					return new SingleValueReference(value, this.kind);
				}
				// With several parallel columns the row becomes a horizontal view of width cells;
				// passing fixedIndex as its offset puts the one-element array at column
				// fixedIndex.
				IExpression[] array;
				if (row >= this.firstIndex && row <= this.lastIndex && this.values[row] != null)
				{
					array = new IExpression[1];
					array[0] = this.values[row];
				}
				else
				{
					// A missing entry gives a view over a null array, which the constructor treats
					// as empty.
					array = null;
				}
				return new FlatArrayView(array, false, this.fixedIndex, this.width, 0, 1, this.kind);
			}
			else
			{
				if (row == this.fixedIndex)
				{
					return this;
				}
				if (this.width == 1)
				{
					return this;
				}
				// Any other row of a horizontal view crosses no entry, so it is an empty
				// horizontal view of the same length.
				return new FlatArrayView(null, false, 0, this.length, 0, 1, this.kind);
			}
		}

		public ICellIterator GetColumn(int column)
		{
			if (this.vertical)
			{
				if (column == this.fixedIndex)
				{
					return this;
				}
				if (this.width == 1)
				{
					return this;
				}
				return new FlatArrayView(null, true, 0, this.length, 0, 1, this.kind);
			}
			else
			{
				// Mirrors GetRow for a vertical line: the column is made local to the array before
				// the span test.
				column -= this.offset;
				if (this.width <= 1)
				{
					IExpression value;
					if (column >= this.firstIndex && column <= this.lastIndex)
					{
						value = this.values[column];
					}
					else
					{
						value = null;
					}
					return new SingleValueReference(value, this.kind);
				}
				IExpression[] array;
				if (column >= this.firstIndex && column <= this.lastIndex && this.values[column] != null)
				{
					array = new IExpression[1];
					array[0] = this.values[column];
				}
				else
				{
					array = null;
				}
				return new FlatArrayView(array, true, this.fixedIndex, this.width, 0, 1, this.kind);
			}
		}

		public ICellIterator EnableCache()
		{
			return this;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetTransposed(bool value)
		{
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MaxRow()
		{
			// A horizontal view reports row 0 when lastIndex is non-negative and -1 otherwise;
			// along the line the bounds are the filled span shifted by offset.
			if (!this.vertical)
			{
				if (this.lastIndex >= 0)
				{
					return 0;
				}
				return -1;
			}
			return this.lastIndex + this.offset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MinRow()
		{
			if (!this.vertical)
			{
				if (this.firstIndex >= 0)
				{
					return 0;
				}
				return -1;
			}
			return this.firstIndex + this.offset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MaxColumn()
		{
			if (!this.vertical)
			{
				return this.lastIndex + this.offset;
			}
			if (this.lastIndex >= 0)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MinColumn()
		{
			if (!this.vertical)
			{
				return this.firstIndex + this.offset;
			}
			if (this.firstIndex >= 0)
			{
				return 0;
			}
			return -1;
		}

		private readonly IExpression[] values;

		private readonly CalcResultType kind;

		private readonly bool vertical;

		private readonly int offset;

		private readonly int fixedIndex;

		private readonly int width;

		private readonly int length;

		private readonly int firstIndex;

		private readonly int lastIndex;

		private int position = -1;
	}
}
