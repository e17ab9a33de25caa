using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// A legend-like block of a chart, as the data table under the plot: its entries, font,
	/// lines and paddings, and the sizes its layout measures.
	/// </summary>
	internal class ChartLegend
	{
		internal Chart2 Chart;

		internal Font Font = new Font("Arial", 10f);

		internal Color FontColor = Color.Black;

		internal bool IsOutlineShown = true;

		internal bool hasHorizontalLines = true;

		internal bool hasVerticalLines = true;

		internal bool showsLegendKeys = true;

		internal LegendEntryCollection LegendEntries = new LegendEntryCollection();

		internal ChartLineFormat line = new ChartLineFormat();

		/// <summary>
		/// Where the block is drawn.
		/// </summary>
		internal Rectangle drawBounds;

		/// <summary>
		/// The size of the series block (names and keys) and the height of the table's header,
		/// set by the layout.
		/// </summary>
		internal Size seriesBlockSize;

		internal int headerHeight;

		private int categoryRowHeight;

		internal int verticalPadding = 2;

		internal int horizontalPadding = 3;

		internal int keyMargin = 3;

		internal int keyWidth = 20;

		internal float keyHeight = 8f;

		internal int barHeight = 7;

		internal ChartLegend(Chart2 chart)
		{
			this.Chart = chart;
		}

		internal ChartLineFormat GetLine()
		{
			return this.line;
		}

		internal int GetVerticalPadding()
		{
			return this.verticalPadding;
		}

		internal int GetHorizontalPadding()
		{
			return this.horizontalPadding;
		}

		internal int GetKeyMargin()
		{
			return this.keyMargin;
		}

		internal int GetKeyWidth()
		{
			return this.keyWidth;
		}

		/// <summary>
		/// The height of the bar a column-like series shows as its key.
		/// </summary>
		internal int GetBarHeight()
		{
			return this.barHeight;
		}

		internal float GetKeyHeight()
		{
			return this.keyHeight;
		}

		internal Size GetSeriesBlockSize()
		{
			return this.seriesBlockSize;
		}

		internal int GetHeaderHeight()
		{
			return this.headerHeight;
		}

		internal int GetCategoryRowHeight()
		{
			return this.categoryRowHeight;
		}

		internal void SetCategoryRowHeight(int height)
		{
			this.categoryRowHeight = height;
		}

		internal bool ShowsLegendKeys()
		{
			return this.showsLegendKeys;
		}

		internal bool HasHorizontalLines()
		{
			return this.hasHorizontalLines;
		}

		internal bool HasVerticalLines()
		{
			return this.hasVerticalLines;
		}
	}
}
