using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The data series of a chart.
	/// </summary>
	[ComVisible(true)]
	public class SeriesCollection
	{
		private Chart chart;

		private ArrayList series = new ArrayList();

		internal SeriesCollection(Chart chart)
		{
			this.chart = chart;
		}

		public int Count
		{
			get
			{
				return this.series.Count;
			}
		}

		public Series this[int index]
		{
			get
			{
				return (Series)this.series[index];
			}
		}

		/// <summary>
		/// Adds the series of a range of cells: one series per column when isVertical, else one
		/// per row. Returns the index of the first series added.
		/// </summary>
		public int Add(string area, bool isVertical)
		{
			int firstRow;
			int firstColumn;
			int lastRow;
			int lastColumn;
			Chart.ParseRange(area, out firstRow, out firstColumn, out lastRow, out lastColumn);
			int first = this.series.Count;
			int count = isVertical ? lastColumn - firstColumn + 1 : lastRow - firstRow + 1;
			for (int i = 0; i < count; i++)
			{
				string start = isVertical ? CellsHelper.CellIndexToName(firstRow, firstColumn + i) : CellsHelper.CellIndexToName(firstRow + i, firstColumn);
				string end = isVertical ? CellsHelper.CellIndexToName(lastRow, firstColumn + i) : CellsHelper.CellIndexToName(firstRow + i, lastColumn);
				this.series.Add(new Series(this, start + ":" + end));
			}
			return first;
		}
	}
}
