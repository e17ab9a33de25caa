/*
 * Stores one horizontal page break: its row and its column span, which can be read publicly but
 * changed only by internal code.
 */
namespace Aspose.Cells
{
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class HorizontalPageBreak
	{
		public int Row
		{
			get
			{
				return this.row;
			}
		}

		public int StartColumn
		{
			get
			{
				return this.startColumn;
			}
		}

		public int EndColumn
		{
			get
			{
				return this.endColumn;
			}
		}

		internal void SetStartColumn(int value)
		{
			this.startColumn = value;
		}

		internal void SetEndColumn(int value)
		{
			this.endColumn = value;
		}

		internal HorizontalPageBreak(int row)
		{
			this.row = row;
		}

		internal void SetRow(int value)
		{
			this.row = value;
		}

		private int row;

		private int startColumn;

		/// <summary>
		/// A new break spans columns 0 through 255 until SetEndColumn changes it.
		/// </summary>
		private int endColumn = 255;
	}
}
