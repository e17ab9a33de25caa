using System.Drawing;
using App.DrawingSurfaces;
using ChartRendering;
using ChartRendering.Model;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Draws the plot area's background and border.
	/// </summary>
	internal class PlotAreaRenderer
	{
		private PlotAreaRenderer()
		{
		}

		internal static void DrawPlotArea(IGraphicsContext graphics, ChartBarFormat plotArea)
		{
			Rectangle bounds = plotArea.layoutBounds;
			BrushFactory.FillRectangle(graphics, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height), plotArea.GetFill());
			PenFactory.DrawWholePixelOutline(graphics, bounds, plotArea.GetLine());
		}
	}
}
