/*
 * Builds a five-point polygon: the bounds rectangle with one corner cut off. CreatePath picks that
 * corner from info.FlipMode, and the cut spans a fifth of the width and a fifth of the height. Any
 * FlipMode outside 1 to 4 leaves all five points at the default (0,0).
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class ChamferedRectangleShape : ShapeBase
	{
		internal ChamferedRectangleShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[5];
			switch (this.info.FlipMode)
			{
			// 1 cuts the top-left corner, 2 the bottom-left, 3 the bottom-right and 4 the
			// top-right; for 100x50 at the origin, case 1's cut runs from (20,0) to (0,10).
			case 1:
				array[0] = new PointF(x + 0.2f * width, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x, y + height);
				array[4] = new PointF(x, y + 0.2f * height);
				break;
			case 2:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x + 0.2f * width, y + height);
				array[4] = new PointF(x, y + 0.8f * height);
				break;
			case 3:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + 0.8f * height);
				array[3] = new PointF(x + 0.8f * width, y + height);
				array[4] = new PointF(x, y + height);
				break;
			case 4:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + 0.8f * width, y);
				array[2] = new PointF(x + width, y + 0.2f * height);
				array[3] = new PointF(x + width, y + height);
				array[4] = new PointF(x, y + height);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.ApplyBounds(bounds);
		}

		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y + bounds.Height * 0.2f;
			// Drops the top fifth of the height for every FlipMode: 100 tall at y 0 gives y 20, 80
			// tall, full width.
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
		}
	}
}
