using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering;
using ChartRendering.Model;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Draws series markers.
	/// </summary>
	internal class MarkerPainter
	{
		/// <summary>
		/// The share of a legend row's height a marker of default size takes.
		/// </summary>
		internal static float DefaultMarkerHeightRatio = 0.5f;

		private MarkerPainter()
		{
		}

		/// <summary>
		/// Fits a table's legend keys to its text: a key is as high as a line of the table's
		/// font, so a marker of default size takes DefaultMarkerHeightRatio of the line.
		/// </summary>
		internal static void FitLegendKeys(IGraphicsContext graphics, ChartLegend table)
		{
			table.keyHeight = TextMetrics.MeasureLine(graphics, "a", table.Font).Height;
		}

		/// <summary>
		/// Draws the marker centred on (x, y). size is in pixels when inPixels holds (legend keys
		/// are sized so), else in points.
		/// </summary>
		internal static void DrawMarker(IGraphicsContext graphics, double x, double y, ChartMarker marker, double size, bool inPixels)
		{
			if (!marker.IsVisible || marker.MarkerStyle == MarkerStyle.Picture)
			{
				return;
			}
			float side = (float)(inPixels ? size : size * (double)graphics.GetDpiX() / 72.0);
			float half = side / 2f;
			RectangleF box = new RectangleF((float)x - half, (float)y - half, side, side);
			GraphicsPath path = new GraphicsPath();
			switch (marker.MarkerStyle)
			{
				case MarkerStyle.Circle:
					path.AddEllipse(box);
					break;
				case MarkerStyle.Diamond:
					path.AddPolygon(new PointF[] { new PointF((float)x, box.Top), new PointF(box.Right, (float)y), new PointF((float)x, box.Bottom), new PointF(box.Left, (float)y) });
					break;
				case MarkerStyle.Triangle:
					path.AddPolygon(new PointF[] { new PointF((float)x, box.Top), new PointF(box.Right, box.Bottom), new PointF(box.Left, box.Bottom) });
					break;
				case MarkerStyle.Dash:
					path.AddRectangle(new RectangleF(box.Left, (float)y - side / 10f, side, side / 5f));
					break;
				case MarkerStyle.Dot:
					path.AddRectangle(new RectangleF((float)x - side / 10f, (float)y - side / 10f, side / 5f, side / 5f));
					break;
				default:
					path.AddRectangle(box);
					break;
			}
			if (marker.fill.Formatting != FormattingMode.None)
			{
				using (Brush brush = BrushFactory.CreateBrush(marker.fill, box))
				{
					graphics.FillPath(brush, path);
				}
			}
			if (marker.line.IsVisible)
			{
				using (Pen pen = PenFactory.CreatePen(marker.line))
				{
					graphics.DrawPath(pen, path);
					// The cross strokes of the X, star and plus styles are drawn over the box.
					if (marker.MarkerStyle == MarkerStyle.SquareX || marker.MarkerStyle == MarkerStyle.SquareStar)
					{
						graphics.DrawLine(pen, box.Left, box.Top, box.Right, box.Bottom);
						graphics.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Top);
					}
					if (marker.MarkerStyle == MarkerStyle.SquarePlus || marker.MarkerStyle == MarkerStyle.SquareStar)
					{
						graphics.DrawLine(pen, (float)x, box.Top, (float)x, box.Bottom);
						graphics.DrawLine(pen, box.Left, (float)y, box.Right, (float)y);
					}
				}
			}
		}
	}
}
