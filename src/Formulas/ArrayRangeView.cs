/*
 * Presents one column of a jagged array of expressions as a single-column range of rowCount rows,
 * where range row r reads values[r - rowOffset][columnIndex]. The constructor finds the first and
 * last filled entries once, and every lookup, iteration step and Min/Max bound is clamped to that
 * span, so leading and trailing empty rows are never visited. MoveNext and Current walk a private
 * position over the array and skip rows that are null, too short to hold the column, or hold a
 * null in it.
 */
using System;

namespace Formulas
{
	internal class ArrayRangeView : ICellIterator
	{
		public ArrayRangeView(IExpression[][] values, int columnIndex, int rowOffset, int rowCount, CalcResultType kind)
		{
			this.rowOffset = rowOffset;
			this.columnIndex = columnIndex;
			this.rowCount = rowCount;
			this.kind = kind;
			if (values != null && values.Length > 0)
			{
				this.values = values;
				// end is an exclusive local index, because range rows map to local rows -rowOffset
				// up to rowCount - rowOffset - 1, cut to the array length; for example rowCount
				// 10, rowOffset 2 and 20 array rows give end 8, so array rows 0..7 are scanned.
				int end = Math.Min(rowCount - rowOffset, values.Length);
				int first = -1;
				int last = -1;
				int index = Math.Max(0, -rowOffset);
				while (index < end)
				{
					IExpression[] row = values[index];
					if (row != null && row.Length > columnIndex && row[columnIndex] != null)
					{
						first = index;
						// After the first filled entry is found, the scan goes backward from the
						// top end for the last one; if no other entry is filled, last stays equal
						// to first.
						end--;
						if (index < end)
						{
							while (end > index)
							{
								row = values[end];
								if (row != null && row.Length > columnIndex && row[columnIndex] != null)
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
				// With nothing filled, firstIndex becomes -rowOffset - 1 and lastIndex one less,
				// an empty span for which MinRow and MaxRow report -1 and -2.
				if (last < 0)
				{
					this.lastIndex = -this.rowOffset - 2;
					this.firstIndex = -this.rowOffset - 1;
					return;
				}
				this.lastIndex = last;
				this.firstIndex = first;
				return;
			}
			this.lastIndex = -this.rowOffset - 2;
			this.firstIndex = -this.rowOffset - 1;
		}

		public int RowCount
		{
			get
			{
				return this.rowCount;
			}
		}

		public int ColumnCount
		{
			get
			{
				return 1;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CellCount()
		{
			return this.rowCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsDegenerate()
		{
			return this.rowCount < 2;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsHorizontal()
		{
			return this.rowCount < 2;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVertical()
		{
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public CalcResultType Kind()
		{
			return this.kind;
		}

		public IExpression GetCell(int row, int column)
		{
			// A one-row view answers every requested row with its single cell.
			if (this.rowCount == 1)
			{
				row = 0;
			}
			row -= this.rowOffset;
			// Rows outside the filled span are empty without touching the array.
			if (row >= this.firstIndex && row <= this.lastIndex)
			{
				IExpression[] array = this.values[row];
				if (array != null && this.columnIndex < array.Length)
				{
					return array[this.columnIndex];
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
			// Starting one before the target lets MoveNext land on the target row when it is
			// filled, or on the next filled row after it; targets before the span start from
			// firstIndex.
			this.position = Math.Max(row - this.rowOffset, this.firstIndex) - 1;
			return this.MoveNext();
		}

		public bool MoveTo(int index)
		{
			this.position = Math.Max(index - this.rowOffset, this.firstIndex) - 1;
			return this.MoveNext();
		}

		public bool MoveNext()
		{
			this.position++;
			if (this.position <= this.lastIndex)
			{
				IExpression[] array = this.values[this.position];
				// Leaving the loop past lastIndex means no filled row remains, so false is
				// returned.
				while (array == null || this.columnIndex >= array.Length || array[this.columnIndex] == null)
				{
					this.position++;
					if (this.position > this.lastIndex)
					{
						return false;
					}
					array = this.values[this.position];
				}
				return true;
			}
			return false;
		}

		public IExpression Current
		{
			get
			{
				return this.values[this.position][this.columnIndex];
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			return this.position + this.rowOffset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			return this.position + this.rowOffset;
		}

		public ICellIterator GetRow(int row)
		{
			if (this.RowCount == 1)
			{
				return this;
			}
			// In a multi-row column each row is one cell, so it is wrapped as a single value.
			return new SingleValueReference(this.GetCell(row, 0));
		}

		public ICellIterator GetColumn(int column)
		{
			return this;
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
			return this.lastIndex + this.rowOffset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MinRow()
		{
			return this.firstIndex + this.rowOffset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MaxColumn()
		{
			if (this.lastIndex >= 0)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int MinColumn()
		{
			if (this.firstIndex >= 0)
			{
				return 0;
			}
			return -1;
		}

		private readonly IExpression[][] values;

		private readonly int columnIndex;

		private readonly int rowCount;

		private readonly int rowOffset;

		private readonly int firstIndex;

		private readonly int lastIndex;

		private CalcResultType kind;

		private int position = -1;
	}
}
