using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The weight in pixels and the dash of a chart line.
	/// </summary>
	internal class ChartLineStyle
	{
		internal int Width = 1;

		internal LineDashType DashStyle;
	}
}
