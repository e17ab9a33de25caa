namespace ChartRendering.Model
{
	/// <summary>
	/// One entry of a legend or data table: the series it stands for.
	/// </summary>
	internal class LegendEntry
	{
		private ChartSeries series;

		internal bool isDeleted;

		internal LegendEntry(ChartSeries series)
		{
			this.series = series;
		}

		internal ChartSeries GetSeries()
		{
			return this.series;
		}
	}
}
