/*
 * Stores one vertical page break: its column and its row span, which can be read publicly but set
 * only by internal code.
 */
namespace Aspose.Cells
{
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class VerticalPageBreak
	{
		public int Column
		{
			get
			{
				return this.column;
			}
		}

		public int StartRow
		{
			get
			{
				return this.startRow;
			}
		}

		public int EndRow
		{
			get
			{
				return this.endRow;
			}
		}

		internal void SetStartRow(int value)
		{
			this.startRow = value;
		}

		internal void SetEndRow(int value)
		{
			this.endRow = value;
		}

		internal VerticalPageBreak(int column)
		{
			this.column = column;
		}

		private int column;

		private int startRow;

		/// <summary>
		/// A new break spans rows 0 through 65535 until SetEndRow changes it.
		/// </summary>
		private int endRow = 65535;
	}
}
