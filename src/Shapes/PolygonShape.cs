/*
 * Builds an eleven-point zigzag polygon that stretches from near one corner of the bounds to the
 * diagonally opposite corner. FlipMode chooses which of four mirrored layouts is used. Every point
 * is a fixed fraction of Width and Height added to Left and Top, so the shape scales with the box
 * but reads no adjust values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class PolygonShape : ShapeBase
	{
		internal PolygonShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Positions come from Left and Top, while bounds contributes only its size.
			float num = Left;
			float num2 = Top;
			float num3 = bounds.Width;
			float num4 = bounds.Height;
			PointF[] array = new PointF[11];
			switch (info.FlipMode)
			{
			// In layout 1 the far tip is array[6] at the bottom-right corner; a 200 by 100 box
			// puts array[1] at (Left+80, Top) and array[6] at (Left+200, Top+100).
			case 1:
				array[0] = new PointF(num, num2 + 0.18f * num4);
				array[1] = new PointF(num + 0.4f * num3, num2);
				array[2] = new PointF(num + 0.6f * num3, num2 + 0.28f * num4);
				array[3] = new PointF(num + 0.51f * num3, num2 + 0.32f * num4);
				array[4] = new PointF(num + 0.77f * num3, num2 + 0.56f * num4);
				array[5] = new PointF(num + 0.7f * num3, num2 + 0.6f * num4);
				array[6] = new PointF(num + num3, num2 + num4);
				array[7] = new PointF(num + 0.47f * num3, num2 + 0.7f * num4);
				array[8] = new PointF(num + 0.59f * num3, num2 + 0.65f * num4);
				array[9] = new PointF(num + 0.24f * num3, num2 + 0.46f * num4);
				array[10] = new PointF(num + 0.35f * num3, num2 + 0.4f * num4);
				break;
			// Layout 2 is layout 1 flipped top to bottom. It starts from the flipped tip, so the
			// points run in a different order but trace the same outline.
			case 2:
				array[0] = new PointF(num + num3, num2);
				array[1] = new PointF(num + 0.7f * num3, num2 + 0.4f * num4);
				array[2] = new PointF(num + 0.77f * num3, num2 + 0.44f * num4);
				array[3] = new PointF(num + 0.51f * num3, num2 + 0.68f * num4);
				array[4] = new PointF(num + 0.6f * num3, num2 + 0.72f * num4);
				array[5] = new PointF(num + 0.4f * num3, num2 + num4);
				array[6] = new PointF(num, num2 + 0.82f * num4);
				array[7] = new PointF(num + 0.35f * num3, num2 + 0.6f * num4);
				array[8] = new PointF(num + 0.24f * num3, num2 + 0.54f * num4);
				array[9] = new PointF(num + 0.59f * num3, num2 + 0.35f * num4);
				array[10] = new PointF(num + 0.47f * num3, num2 + 0.3f * num4);
				break;
			// Layout 3 mirrors layout 2 left to right, so for example 0.7 of the width becomes
			// 0.3.
			case 3:
				array[0] = new PointF(num, num2);
				array[1] = new PointF(num + 0.3f * num3, num2 + 0.4f * num4);
				array[2] = new PointF(num + 0.23f * num3, num2 + 0.44f * num4);
				array[3] = new PointF(num + 0.49f * num3, num2 + 0.68f * num4);
				array[4] = new PointF(num + 0.4f * num3, num2 + 0.72f * num4);
				array[5] = new PointF(num + 0.6f * num3, num2 + num4);
				array[6] = new PointF(num + num3, num2 + 0.82f * num4);
				array[7] = new PointF(num + 0.65f * num3, num2 + 0.6f * num4);
				array[8] = new PointF(num + 0.76f * num3, num2 + 0.54f * num4);
				array[9] = new PointF(num + 0.41f * num3, num2 + 0.35f * num4);
				array[10] = new PointF(num + 0.53f * num3, num2 + 0.3f * num4);
				break;
			// Layout 4 mirrors layout 1 left to right and keeps the same point order.
			case 4:
				array[0] = new PointF(num + num3, num2 + 0.18f * num4);
				array[1] = new PointF(num + 0.6f * num3, num2);
				array[2] = new PointF(num + 0.4f * num3, num2 + 0.28f * num4);
				array[3] = new PointF(num + 0.49f * num3, num2 + 0.32f * num4);
				array[4] = new PointF(num + 0.23f * num3, num2 + 0.56f * num4);
				array[5] = new PointF(num + 0.3f * num3, num2 + 0.6f * num4);
				array[6] = new PointF(num, num2 + num4);
				array[7] = new PointF(num + 0.53f * num3, num2 + 0.7f * num4);
				array[8] = new PointF(num + 0.41f * num3, num2 + 0.65f * num4);
				array[9] = new PointF(num + 0.76f * num3, num2 + 0.46f * num4);
				array[10] = new PointF(num + 0.65f * num3, num2 + 0.4f * num4);
				break;
			}
			// Any FlipMode outside 1 to 4 leaves all eleven points at (0,0).
			graphicsPath.AddPolygon(array);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
