using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One column of a worksheet with its own settings: width and visibility.
	/// </summary>
	[ComVisible(true)]
	public class Column
	{
		private ColumnCollection columns;

		private int index;

		/// <summary>
		/// Width in characters; negative while the column takes the sheet's standard width.
		/// </summary>
		private double width = -1;

		private bool isHidden;

		internal Column(ColumnCollection columns, int index)
		{
			this.columns = columns;
			this.index = index;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Width in characters of the default font's widest digit.
		/// </summary>
		public double Width
		{
			get
			{
				return this.width < 0 ? this.columns.Width : this.width;
			}
			set
			{
				if (value < 0 || value > 255)
				{
					throw new CellsException(ExceptionType.InvalidData, "Column width must be between 0 and 255.");
				}
				this.width = value;
			}
		}

		public bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				this.isHidden = value;
			}
		}

		internal bool HasCustomWidth()
		{
			return this.width >= 0;
		}
	

		/// <summary>
		/// A copy of source at index, for a sheet whose standard width is width.
		/// </summary>
		internal Column(int index, Worksheet worksheet, double width, Column source)
		{
			this.columns = worksheet.Cells.Columns;
			this.index = index;
			this.width = source.width;
			this.isHidden = source.isHidden;
		}

		internal void SetIndex(int index)
		{
			this.index = index;
		}

		/// <summary>
		/// The width in 1/256 of a character, as the file writes it.
		/// </summary>
		internal int GetWidthIn256ths()
		{
			return (int)(this.Width * 256 + 0.5);
		}

		/// <summary>
		/// True when other has the same settings, so both are written as one run.
		/// </summary>
		internal bool HasSameWidthAndVisibility(Column other)
		{
			return this.Width == other.Width && this.isHidden == other.isHidden && this.HasCustomWidth() == other.HasCustomWidth();
		}

		/// <summary>
		/// True when the column differs from a plain one and so must be written.
		/// </summary>
		internal bool HasCustomWidthOrHidden()
		{
			return this.HasCustomWidth() || this.isHidden;
		}

		/// <summary>
		/// The index of the column's style in the workbook's style table; -1 while it has none.
		/// </summary>
		internal int GetStyleIndex()
		{
			return this.styleIndex;
		}

		internal void SetStyleIndex(int index)
		{
			this.styleIndex = index;
		}

		private int styleIndex = -1;
	}
}
