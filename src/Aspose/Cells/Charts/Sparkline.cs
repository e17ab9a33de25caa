using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// One small chart drawn in a cell from the values of a row or column of cells.
	/// </summary>
	[ComVisible(true)]
	public class Sparkline
	{
		private SparklineGroup group;

		private CellArea data;

		private int row;

		private int column;

		internal Sparkline(SparklineGroup group, CellArea data, int row, int column)
		{
			this.group = group;
			this.data = data;
			this.row = row;
			this.column = column;
		}

		/// <summary>
		/// The row of the cell the sparkline is drawn in.
		/// </summary>
		public int Row
		{
			get
			{
				return this.row;
			}
		}

		public int Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// The values of the data cells in order; a cell without a number gives NaN.
		/// </summary>
		internal double[] GetValues()
		{
			Cells cells = this.group.Worksheet.Cells;
			int rows = this.data.EndRow - this.data.StartRow + 1;
			int columns = this.data.EndColumn - this.data.StartColumn + 1;
			double[] values = new double[rows * columns];
			for (int i = 0; i < values.Length; i++)
			{
				Cell cell = cells.CheckCell(this.data.StartRow + i / columns, this.data.StartColumn + i % columns);
				values[i] = (cell != null && cell.Type == CellValueType.IsNumeric) ? System.Convert.ToDouble(cell.Value, System.Globalization.CultureInfo.InvariantCulture) : double.NaN;
			}
			return values;
		}
	}
}
