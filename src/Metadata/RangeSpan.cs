namespace Metadata
{
	/// <summary>
	/// A run of Length columns from Start with one default cell style, an index of the workbook's
	/// style table (15, the default cell format, when the columns name none), and an outline level.
	/// </summary>
	internal class RangeSpan
	{
		internal int Start;

		internal int Length;

		internal int Style = 15;

		internal int Level;

		internal void Copy(RangeSpan other)
		{
			this.Start = other.Start;
			this.Length = other.Length;
			this.Style = other.Style;
			this.Level = other.Level;
		}

		/// <summary>
		/// Gives the span's style to the cells of row in its columns that are there and have the
		/// default one, on the sheet being read.
		/// </summary>
		internal void Apply(LayoutContext context, int row)
		{
			if (this.Style == 15)
			{
				return;
			}
			Aspose.Cells.Cells cells = context.Sheet.Cells;
			for (int column = this.Start; column < this.Start + this.Length && column < 16384; column++)
			{
				Aspose.Cells.Cell cell = cells.CheckCell(row, column);
				if (cell != null && cell.GetStyleIndex() == 15)
				{
					cell.SetStyleIndex(this.Style);
				}
			}
		}
	}
}
