using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The columns of a worksheet that have their own settings, ordered by index, and the
	/// standard width the others take.
	/// </summary>
	[ComVisible(true)]
	public class ColumnCollection : IEnumerable
	{
		private SortedList<int, Column> columns = new SortedList<int, Column>();

		/// <summary>
		/// Standard width in characters: 8.43 for a new sheet.
		/// </summary>
		private double width = 8.43;

		internal ColumnCollection()
		{
		}

		/// <summary>
		/// The column at index, made when it is not there yet.
		/// </summary>
		public Column this[int columnIndex]
		{
			get
			{
				if (columnIndex < 0 || columnIndex > 16383)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid column index: " + columnIndex);
				}
				Column column;
				if (!this.columns.TryGetValue(columnIndex, out column))
				{
					column = new Column(this, columnIndex);
					this.columns.Add(columnIndex, column);
				}
				return column;
			}
		}

		public int Count
		{
			get
			{
				return this.columns.Count;
			}
		}

		/// <summary>
		/// The column stored at position (0 to Count - 1) in index order.
		/// </summary>
		public Column GetColumnByIndex(int position)
		{
			return this.columns.Values[position];
		}

		public IEnumerator GetEnumerator()
		{
			return this.columns.Values.GetEnumerator();
		}

		/// <summary>
		/// The standard width, in characters, of the columns without their own.
		/// </summary>
		internal double Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		internal Column GetColumnOrNull(int columnIndex)
		{
			Column column;
			this.columns.TryGetValue(columnIndex, out column);
			return column;
		}

		/// <summary>
		/// Width in characters of the column at columnIndex.
		/// </summary>
		internal double GetColumnWidth(int columnIndex)
		{
			Column column = this.GetColumnOrNull(columnIndex);
			if (column == null)
			{
				return this.width;
			}
			return column.IsHidden ? 0.0 : column.Width;
		}
	

		/// <summary>
		/// The settings columns without their own take, null when they are the plain ones.
		/// </summary>
		internal Column defaultColumn;

		/// <summary>
		/// The position of the column with columnIndex among the stored ones; -1 when it is not
		/// stored.
		/// </summary>
		internal int IndexOfColumn(int columnIndex)
		{
			return this.columns.IndexOfKey(columnIndex);
		}

		/// <summary>
		/// The style index a column without its own entry takes: defaultColumn's from its index on,
		/// else 15, the default style's.
		/// </summary>
		internal int GetDefaultWidth(int columnIndex)
		{
			return (this.defaultColumn != null && columnIndex >= this.defaultColumn.Index) ? this.defaultColumn.GetStyleIndex() : 15;
		}

		/// <summary>
		/// The widths of the columns first to last, each through converter, summed.
		/// </summary>
		internal int GetColumnWidth(int first, int last, App.Layout.IUnitConverter converter)
		{
			int total = 0;
			for (int i = first; i <= last; i++)
			{
				total += converter.ToRowIndex(this.GetColumnWidth(i));
			}
			return total;
		}

		/// <summary>
		/// Moves position (a column, the units into it, the units still to go; negative to go
		/// left) to the column where the move ends: that column, the units into it and the units
		/// left to its right edge, each width through converter.
		/// </summary>
		internal void ApplyWidths(int[] position, App.Layout.IUnitConverter converter)
		{
			int column = position[0];
			int distance = position[1] + position[2];
			if (position[2] < 0)
			{
				int remaining = -position[2] - position[1];
				while (remaining > 0)
				{
					column--;
					if (column < 0)
					{
						position[0] = 0;
						position[1] = 0;
						position[2] = converter.ToRowIndex(this.GetColumnWidth(0));
						return;
					}
					int width = converter.ToRowIndex(this.GetColumnWidth(column));
					// A move ending on a column's left edge stays in that column.
					if (width >= remaining)
					{
						position[0] = column;
						position[1] = width - remaining;
						position[2] = remaining;
						return;
					}
					remaining -= width;
				}
				distance = -remaining;
			}
			int columnWidth = converter.ToRowIndex(this.GetColumnWidth(column));
			// A move ending on a column's right edge stays in that column.
			while (distance > columnWidth && column < 16383)
			{
				distance -= columnWidth;
				column++;
				columnWidth = converter.ToRowIndex(this.GetColumnWidth(column));
			}
			position[0] = column;
			position[1] = distance;
			position[2] = columnWidth - distance;
		}
	}
}
