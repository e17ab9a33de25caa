/*
 * Builds an outline whose four corners are quarter-circle notches of radius num. Each arc is
 * centred on a corner of the box, so it bends inward between the straight edges. The radius comes
 * from the first adjust value as a fraction of 21600 of the shorter side, or 13% of the height by
 * default. A non-positive radius gives a plain rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class RoundedRectangleShape2 : ShapeBase
	{
		internal RoundedRectangleShape2(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[8];
			float num = 0f;
			if (info.adjustValues.Values.Count > 0)
			{
				num = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
			}
			else
			{
				num = bounds.Height * 0.13f;
			}
			if (num <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			float num2 = num * 2f;
			SizeF size = new SizeF(num2, num2);
			// Shifting bounds back by the radius puts the centre of the 2r square on the top-left
			// corner. Bounds keeps its Width and Height, so Right and Bottom later move the square
			// to the other three corners.
			bounds.X = -num + Left;
			bounds.Y = -num + Top;
			RectangleF rectangle = new RectangleF(bounds.Location, size);
			array[0] = new PointF(num + this.Left, this.Top);
			array[1] = new PointF(bounds.Width - num + this.Left, this.Top);
			array[2] = new PointF(bounds.Width + this.Left, num + this.Top);
			array[3] = new PointF(bounds.Width + this.Left, bounds.Height - num + this.Top);
			array[4] = new PointF(bounds.Width - num + this.Left, bounds.Height + this.Top);
			array[5] = new PointF(num + this.Left, bounds.Height + this.Top);
			array[6] = new PointF(this.Left, bounds.Height - num + this.Top);
			array[7] = new PointF(this.Left, num + this.Top);
			graphicsPath.AddLine(array[6], array[7]);
			graphicsPath.AddArc(rectangle, 90f, -90f);
			graphicsPath.AddLine(array[0], array[1]);
			rectangle.X = bounds.Right;
			graphicsPath.AddArc(rectangle, 180f, -90f);
			graphicsPath.AddLine(array[2], array[3]);
			rectangle.Y = bounds.Bottom;
			graphicsPath.AddArc(rectangle, 270f, -90f);
			graphicsPath.AddLine(array[4], array[5]);
			rectangle.X = bounds.Left;
			graphicsPath.AddArc(rectangle, 360f, -90f);
			graphicsPath.AddLine(array[6], array[7]);
			return graphicsPath;
		}
	}
}
