namespace ChartRendering.Model
{
	/// <summary>
	/// The category values of a chart in category order.
	/// </summary>
	internal interface IDataPointList
	{
		int Count { get; }

		IDataPoint this[int index] { get; }
	}
}
