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
			// Cases 2 and 3 point down and cases 1 and 4 point up. Any other value leaves all five
			// points at the origin.
			switch (info.int_5)
			{
			case 2:
			case 3:
				// For width 100 and height 100, the top edge runs from 19 to 81, and the side
				// points sit at 62, or at 38 when pointing up.
				array[0] = new PointF(float_3 + bounds.Width / 2f * 0.38f, float_4);
				array[1] = new PointF(bounds.Width / 2f + bounds.Width / 2f * 0.62f + float_3, float_4);
				array[2] = new PointF(bounds.Width + float_3, bounds.Height / 2f + bounds.Height / 2f * 0.24f + float_4);
				array[3] = new PointF(bounds.Width / 2f + float_3, float_4 + bounds.Height);
				array[4] = new PointF(float_3, bounds.Height / 2f + bounds.Height / 2f * 0.24f + float_4);
				break;
			case 1:
			case 4:
				array[0] = new PointF(bounds.Width / 2f + float_3, float_4);
				array[1] = new PointF(bounds.Width + float_3, bounds.Height / 2f - bounds.Height / 2f * 0.24f + float_4);
				array[2] = new PointF(bounds.Width / 2f + bounds.Width / 2f * 0.62f + float_3, bounds.Height + float_4);
				array[3] = new PointF(bounds.Width / 2f - bounds.Width / 2f * 0.62f + float_3, bounds.Height + float_4);
				array[4] = new PointF(float_3, bounds.Height / 2f - bounds.Height / 2f * 0.24f + float_4);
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
