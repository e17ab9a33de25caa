namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Which element of a chart a frame is.
	/// </summary>
	internal enum ChartFrameKind
	{
		const_0,
		PlotArea
	}
}
