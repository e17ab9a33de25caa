/*
 * Abstract row of cells built on IndexRangeBase: subclasses supply storage, lookup, formatting and
 * per-cell access. The base class copies cells from another row by reading them through a range
 * cursor into an array and inserting them with one InsertCells call. It also maps a column span to
 * a cursor over the stored cell indexes, using the negative not-found encoding of LowerBound.
 */
using System;

namespace App.Layout
{
	internal abstract class RowData : IndexRangeBase
	{ 
        [System.Runtime.CompilerServices.SpecialName]
        public abstract bool IsEmpty();
        [System.Runtime.CompilerServices.SpecialName]
        public abstract bool IsLocked();
        public abstract int GetCellCount();
        public abstract void Compact();
        public abstract void TruncateAt(int index);
        public abstract int InsertCell(int column, CellValue value);
        public abstract int InsertCells(int index, CellValue[] values, int offset, int count);
        public abstract CellFormat GetFormat(CellFormat format, int mask);
        public abstract void SetFormat(CellFormat format, int mask);
        public abstract int FindCellIndex(int column);
        public abstract void SetRange(int start, int end);
        public abstract CellValueType2 GetCellType(int index);
        public abstract object GetCellValue(int index);
        public abstract void SetCell(int index, CellValue value);
        public abstract int GetCellStyleId(int index);
        public abstract void SwapCells(int first, int second);
        public abstract CellValue GetCellInto(int index, CellValue value);
        public abstract CellValue ReadCell(int index, CellValue buffer, int mask);
        public abstract void WriteCell(int index, CellValue value, int mask);
        [System.Runtime.CompilerServices.SpecialName]
        public abstract int Capacity();
        [System.Runtime.CompilerServices.SpecialName]
        public abstract int Count2();
        [System.Runtime.CompilerServices.SpecialName]
        public abstract void SetCount(int count);
        public abstract byte GetFlags(int index);
        public abstract void SetFlags(int index, byte flags);
        [System.Runtime.CompilerServices.SpecialName]
        public abstract int FirstIndex();
        [System.Runtime.CompilerServices.SpecialName]
        public abstract void SetFirstIndex(int index);
        public abstract bool ContainsRange2(int start, int end);
        public abstract object GetData();

		/// <summary>
		/// Returns the result of InsertCells. ReadCell with mask 7 either fills the buffer and
		/// returns it, or returns some other object from the source.
		/// </summary>
		public virtual int CopyFrom(int index, RowData source, int sourceIndex, int count, bool cloneValues)
		{
			CellValue[] values = new CellValue[count];
			ICellEnumerator cursor = source.CreateRangeCursor(sourceIndex, -1, false);
			CellValue buffer = new CellValue();
			for (int i = 0; i < values.Length; i++)
			{
				CellValue value = source.ReadCell(cursor.MoveNext(), buffer, 7);
				// The buffer was filled, so it is kept and a new one is made; this stops two array
				// entries from sharing one object.
				if ((object)value == (object)buffer)
				{
					values[i] = value;
					buffer = new CellValue();
				}
				else
				{
					// If cloneValues is false, the array holds the object ReadCell returned, so
					// the target row can share it with the source.
					if (cloneValues)
					{
						buffer.Copy(value);
						values[i] = buffer;
						buffer = new CellValue();
					}
					else
					{
						values[i] = value;
					}
				}
			}
			return this.InsertCells(index, values, 0, values.Length);
		}

		/// <summary>
		/// A cursor over the indexes of the cells in columns first..last; null when none lies
		/// there. The flag is kept for the callers' form.
		/// </summary>
		internal ICellEnumerator CreateColumnRangeCursor(int first, int last, bool flag)
		{
			int start = this.LowerBound(first);
			int end = this.LowerBound(last);
			// A negative result encodes the insertion point as -(point)-1. For first, that point
			// is the first cell after the column. For last, -end-2 is the last cell before it.
			// With cells at columns 2, 5 and 9, columns 3..8 give start 1 and end 1, a cursor over
			// the cell at column 5; columns 6..8 give start 2 and end 1, so the result is null.
			start = start < 0 ? -start - 1 : start;
			end = end < 0 ? -end - 2 : end;
			if (start > end)
			{
				return null;
			}
			return this.CreateRangeCursor(start, end, false);
		}

		internal CellValueType2 GetCellTypeAt(int index)
		{
			return this.GetCellType(index);
		}

		public virtual int CopyRowFrom(RowData source, bool cloneValues)
		{
			// The row is emptied first, so afterwards it holds only the copied cells; the return
			// value comes from CopyFrom.
			this.Clear(-1);
			return this.CopyFrom(-1, source, -1, source.Count, cloneValues);
		}
    }
}
