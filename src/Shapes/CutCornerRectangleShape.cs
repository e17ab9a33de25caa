/*
 * Builds an octagonal outline for a box whose four corners are cut off by equal straight
 * diagonals. CreatePath takes the cut length from the shape's first adjust value or a default. It
 * returns a plain rectangle when that length is not positive.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class CutCornerRectangleShape : ShapeBase
	{
		internal CutCornerRectangleShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float num;
			// The first adjust value is read as a fraction of 21600 of the shorter side: a 100 by
			// 60 box with value 5400 gives 60 * 0.25 = 15.
			if (info.adjustValues.Values.Count > 0)
			{
				num = Math.Min(bounds.Width, bounds.Height) * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
			}
			else
			{
				num = Math.Min(bounds.Width, bounds.Height) * 0.3f;
			}
			if (num <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// Corner points run clockwise from the top edge; positions come from Left and Top,
			// while bounds supplies only the size.
			PointF[] array = new PointF[8];
			array[0] = new PointF(num + this.Left, this.Top);
			array[1] = new PointF(bounds.Width - num + this.Left, this.Top);
			array[2] = new PointF(bounds.Width + this.Left, num + this.Top);
			array[3] = new PointF(bounds.Width + this.Left, bounds.Height - num + this.Top);
			array[4] = new PointF(bounds.Width - num + this.Left, bounds.Height + this.Top);
			array[5] = new PointF(num + this.Left, bounds.Height + this.Top);
			array[6] = new PointF(this.Left, bounds.Height - num + this.Top);
			array[7] = new PointF(this.Left, num + this.Top);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[5]);
			graphicsPath.AddLine(array[5], array[6]);
			graphicsPath.AddLine(array[6], array[7]);
			graphicsPath.AddLine(array[7], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
