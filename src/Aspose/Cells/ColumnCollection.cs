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
		internal Column column_0;
	}
}
