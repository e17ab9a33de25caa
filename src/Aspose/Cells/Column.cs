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
	}
}
