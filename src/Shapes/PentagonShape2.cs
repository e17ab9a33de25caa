/*
 * Builds a five-sided outline whose orientation depends on FlipMode: values 2 and 3 put the single
 * point at the bottom centre, and values 1 and 4 put it at the top centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class PentagonShape2 : ShapeBase
	{
		internal PentagonShape2(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[5];
			// Any other FlipMode leaves every point at (0,0), so the path collapses to a single
			// point.
			switch (info.FlipMode)
			{
			case 2:
			case 3:
				// For a 100 by 100 box the top edge runs from Left+19 to Left+81 (50*0.38 and
				// 50+50*0.62), and the side corners sit at Top+62.
				array[0] = new PointF(Left + bounds.Width / 2f * 0.38f, Top);
				array[1] = new PointF(bounds.Width / 2f + bounds.Width / 2f * 0.62f + Left, Top);
				array[2] = new PointF(bounds.Width + Left, bounds.Height / 2f + bounds.Height / 2f * 0.24f + Top);
				array[3] = new PointF(bounds.Width / 2f + Left, Top + bounds.Height);
				array[4] = new PointF(Left, bounds.Height / 2f + bounds.Height / 2f * 0.24f + Top);
				break;
			case 1:
			case 4:
				array[0] = new PointF(bounds.Width / 2f + Left, Top);
				array[1] = new PointF(bounds.Width + Left, bounds.Height / 2f - bounds.Height / 2f * 0.24f + Top);
				array[2] = new PointF(bounds.Width / 2f + bounds.Width / 2f * 0.62f + Left, bounds.Height + Top);
				array[3] = new PointF(bounds.Width / 2f - bounds.Width / 2f * 0.62f + Left, bounds.Height + Top);
				array[4] = new PointF(Left, bounds.Height / 2f - bounds.Height / 2f * 0.24f + Top);
				break;
			}
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
