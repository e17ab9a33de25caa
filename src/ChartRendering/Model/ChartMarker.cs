using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// The marker of a series or point: its style and size in points.
	/// </summary>
	internal class ChartMarker
	{
		internal MarkerStyle MarkerStyle = MarkerStyle.None;

		internal int MarkerSize = 7;

		internal ChartFillFormat fill = new ChartFillFormat();

		internal ChartLineFormat line = new ChartLineFormat();

		internal bool IsVisible
		{
			get
			{
				return this.MarkerStyle != MarkerStyle.None;
			}
		}
	}
}
