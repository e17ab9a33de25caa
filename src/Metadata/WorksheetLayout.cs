/*
 * Keeps per-worksheet layout state: row spans that carry style and level values, and row
 * descriptors read through a cursor that only moves forward. SetRange splits existing spans so
 * that a requested start begins its own span. The lookup methods scan the spans in order and use
 * the first one that covers a row. GetRow calls must come in non-decreasing row order.
 */
using System;
using System.Collections;

namespace Metadata
{
	internal class WorksheetLayout
	{
		/// <summary>
		/// Starts with no spans, descriptors or markers, and with the descriptor cursor on the
		/// first entry.
		/// </summary>
		internal WorksheetLayout(LayoutContext context, Aspose.Cells.Worksheet sheet)
		{
			this.Sheet = sheet;
			this.Context = context;
			this.Rows = new ArrayList();
			this.RowIndex = 0;
			this.Ranges = new ArrayList();
			this.Markers = new ArrayList();
		}

		/// <summary>
		/// Passes the shared context and the row to every span in list order, whether or not that
		/// span covers the row.
		/// </summary>
		internal void Apply(int row)
		{
			for (int i = 0; i < this.Ranges.Count; i++)
			{
				RangeSpan range = (RangeSpan)this.Ranges[i];
				range.Apply(this.Context, row);
			}
		}

		/// <summary>
		/// Returns the style of the first span whose range from Start up to, but not including,
		/// Start+Length holds the row, or 15 when no span does.
		/// </summary>
		internal int GetRangeStyle(int row)
		{
			int i = 0;
			RangeSpan range;
			while (i < this.Ranges.Count)
			{
				range = (RangeSpan)this.Ranges[i];
				if (row >= range.Start && row < range.Start + range.Length)
				{
					return range.Style;
				}
				i++;
			}
			return 15;
		}

		internal int GetRangeLevel(int row)
		{
			int i = 0;
			RangeSpan range;
			while (i < this.Ranges.Count)
			{
				range = (RangeSpan)this.Ranges[i];
				if (row >= range.Start && row < range.Start + range.Length)
				{
					return range.Level;
				}
				i++;
			}
			return 15;
		}

		internal RangeSpan FindRange(int row)
		{
			int i = 0;
			RangeSpan result;
			while (i < this.Ranges.Count)
			{
				RangeSpan range = (RangeSpan)this.Ranges[i];
				if (row >= range.Start && row < range.Start + range.Length)
				{
					result = range;
					return result;
				}
				i++;
			}
			result = null;
			return result;
		}

		/// <summary>
		/// Example: a span at 10 with length 8, after SetRange(10, 3), shrinks to rows 10–12, and a
		/// tail copy takes rows 13–17.
		/// </summary>
		internal RangeSpan SetRange(int start, int length)
		{
			int i = 0;
			RangeSpan range;
			RangeSpan tail;
			while (i < this.Ranges.Count)
			{
				range = (RangeSpan)this.Ranges[i];
				if (start >= range.Start && start < range.Start + range.Length)
				{
					if (range.Start == start)
					{
						if (range.Length > length)
						{
							int end = range.Start + range.Length;
							range.Length = length;
							tail = new RangeSpan();
							tail.Copy(range);
							tail.Start = start + length;
							tail.Length = end - tail.Start;
							this.Ranges.Insert(i + 1, tail);
						}
						return range;
					}
					int oldEnd = range.Start + range.Length;
					int newEnd = start + length;
					range.Length = start - range.Start + 1;
					RangeSpan split = new RangeSpan();
					split.Copy(range);
					split.Start = start;
					this.Ranges.Insert(i + 1, split);
					if (oldEnd == newEnd)
					{
						split.Length = newEnd - split.Start;
						return split;
					}
					if (oldEnd > newEnd)
					{
						int temp = oldEnd;
						oldEnd = newEnd;
						newEnd = temp;
					}
					RangeSpan rest = new RangeSpan();
					rest.Copy(range);
					rest.Start = oldEnd;
					rest.Length = newEnd - oldEnd;
					this.Ranges.Insert(i + 2, rest);
					return split;
				}
				i++;
			}
			// No span holds start, so a new span is appended at the end of the list rather than in
			// sorted position.
			RangeSpan added = new RangeSpan();
			added.Start = start;
			added.Length = length;
			this.Ranges.Add(added);
			return added;
		}

		internal SpanDescriptor GetRow(int row)
		{
			// A descriptor covers rows from firstIndex up to, but not including,
			// firstIndex+lastIndex, and the cursor never moves back.
			while (this.RowIndex < this.Rows.Count)
			{
				SpanDescriptor descriptor = (SpanDescriptor)this.Rows[this.RowIndex];
				if (row < descriptor.firstIndex)
				{
					return null;
				}
				if (row < descriptor.firstIndex + descriptor.lastIndex)
				{
					return descriptor;
				}
				this.RowIndex++;
			}
			return null;
		}

		internal Aspose.Cells.Worksheet Sheet;

		internal LayoutContext Context;

		internal ArrayList Ranges;

		internal ArrayList Rows;

		internal int RowIndex;

		internal double Ratio;

		internal ArrayList Markers;
	}
}
