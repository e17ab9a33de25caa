/*
 * Abstract store of rows on IndexRangeBase: subclasses keep the RowData objects and their formats.
 * GetRowRange turns a span of row numbers into the stored rows inside it, using LowerBound,
 * FindIndexFrom, FindEdge and SpanLength. InsertRow(index, RowData, bool) copies a row's full
 * format and cells into a newly inserted stored row.
 */
using System;
using Aspose.Cells;

namespace App.Layout
{ 
	internal abstract class RowStore : IndexRangeBase
	{
        public abstract void ClearRows(int start, int end);
        public abstract int InsertRow(int index, CellFormat format, int capacity);
        public abstract RowData GetRow(int position);
        public abstract RowData FindRow(object key);
        public abstract void ShiftRange(int start, int end, int offset, int count);
        public abstract CellFormat GetRowFormat(int position, CellFormat format, int mask);
        public abstract void SetRowFormat(int position, CellFormat format, int mask);
        public abstract byte GetRowFlags(int position, int mask);
        public abstract void SetRowFlags(int position, int mask, byte flags);
        public abstract int GetRowSpanCount(int position);
        public abstract int InsertRows(int index, RowStore source, int sourceIndex, int count, bool copyValues);

        /// <summary>
        /// The base setter ignores the value; because it is virtual, subclasses can react to it.
        /// </summary>
        public virtual bool MultiThreadReading
        {
            set
            {
            }
        }

		public RowData[] GetRowRange(int firstRow, int lastRow)
		{
			int start = this.LowerBound(firstRow);
            // A single-row request returns only an exact hit; a row that is not stored gives null,
            // not an empty array.
            if (firstRow == lastRow)
            {
                if (start < 0)
                {
                    return null;
                }
                RowData[] single = new RowData[1];
                single[0] = this.GetRow(start);
                return single;
            }
			int end = 0;
			if (start < 0)
			{
				// firstRow is not stored, so start becomes its insertion point, and lastRow is
				// searched from there. If FindEdge on a missing lastRow lands before start, the
				// span holds no stored row.
				start = -start - 1;
				end = this.FindIndexFrom(lastRow, start, -1);
				if (end < 0)
				{
					end = this.FindEdge(-end - 1, true);
					if (end < start)
					{
						return null;
					}
				}
			}
			else
			{
				end = this.FindEdge(start, false);
				// A negative FindEdge here means that stepping on from start finds nothing, so
				// only the start row is returned.
				if (end < 0)
				{
					RowData[] only = new RowData[1];
					only[0] = this.GetRow(start);
					return only;
				}
				end = this.FindIndexFrom(lastRow, end, -1);
				if (end < 0)
				{
					end = this.FindEdge(-end - 1, true);
				}
			}
			// SpanLength sets the array size, and each pass then steps start to the next stored
			// row with FindEdge(start, false).
			RowData[] rows = new RowData[this.SpanLength(start, end)];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = this.GetRow(start);
				start = this.FindEdge(start, false);
			}
			return rows;
		}

        public virtual int InsertRow(int index, RowData row, bool copyValues)
		{
			// Mask 15 reads every format field group from the source row into a new record.
			CellFormat format = row.GetFormat(new CellFormat(), 15);
			// The index is replaced by the one the insert reports, so the return value can differ
			// from the argument; the source's cell count is passed as capacity.
			index = this.InsertRow(index, format, row.Count);
			RowData target = this.GetRow(index);
			// An empty source row inserts the format only and skips copying cells.
			if (row.Count > 0)
			{
				target.CopyFrom(-1, row, -1, row.Count, copyValues);
			}
			return index;
		}

		public virtual IRowAccessor CreateRowEnumerator(Cells cells, RowCollection rows, EnumerationMode mode)
		{
            return new RowAccessor(cells, rows);
		}

        [System.Runtime.CompilerServices.SpecialName]
		public virtual bool CanInsertRows()
		{
			return true;
		}
    }
}
