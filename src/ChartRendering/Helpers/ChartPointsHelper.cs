using System.Drawing;
using ChartRendering.Model;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// The corner points of a chart's 3-D plot box.
	/// </summary>
	internal class ChartPointsHelper
	{
		private ChartPointsHelper()
		{
		}

		/// <summary>
		/// The eight box corners last recorded when the box was drawn: 0-3 the floor, 4-7 the
		/// same corners at the top. Fewer come back when fewer were recorded.
		/// </summary>
		internal static PointF[] GetBoxCorners(Chart2 chart)
		{
			System.Collections.ArrayList recorded = chart.GetPlotBox().Corners;
			int count = System.Math.Min(8, recorded.Count);
			PointF[] corners = new PointF[count];
			for (int i = 0; i < count; i++)
			{
				corners[i] = (PointF)recorded[recorded.Count - count + i];
			}
			return corners;
		}
	}
}
