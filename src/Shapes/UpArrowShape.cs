/*
 * Draws a block arrow inside the given bounds, with a stem of width `width` centred horizontally
 * and a triangular head spanning the full width. `height` is the stem's length, measured from its
 * flat end. The two sizes come from up to two adjust values scaled by 21600, or else from fixed
 * fractions of the bounds. Two degenerate size combinations are drawn as open lines or as a plain
 * triangle. FlipMode 2 or 3 points the tip up, and 1 or 4 points it down.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Shapes
{
	internal class UpArrowShape : ShapeBase
	{
		internal UpArrowShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo shapeInfo) : base(graphicsContext, left, top, shapeInfo)
		{
		}
		internal override GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			// Both start at 1, but every branch below overwrites them.
			float width = 1f;
			float height = 1f;
			PointF[] pointFArray = new PointF[7];
			GraphicsPath graphicsPath = new GraphicsPath();
			// With one value, id 327 sets the stem length and any other id sets the stem inset.
			// With two values, position 0 is the length and position 1 the inset, whatever their
			// ids. With none, or three or more, both use the defaults.
			int count = this.info.adjustValues.Values.Count;
			if (count != 1)
			{
				if (count == 2)
				{
					width = bounds.Width - 2f * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f * bounds.Width);
					height = Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Height;
				}
				else
				{
					// With the defaults, the stem width is about 0.503 of the bounds width and the
					// stem length about 0.748 of the height; for 100 by 200 bounds, width = 100 -
					// 2*24.84 = 50.31 and height = 149.64.
					width = bounds.Width - 2f * (bounds.Width * 0.24842593f);
					height = bounds.Height * 0.74819446f;
				}
			}
			else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
			{
				// With a single 327 handle, the head-base distance is the handle's share of the
				// height, as with two handles.
				height = Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Height;
				width = bounds.Width - 2f * (bounds.Width * 0.24842593f);
			}
			else
			{
				// An inset of 10800 or more makes width zero or negative; for example, 10800 on a
				// width of 100 gives 100 - 2*50 = 0, which leads to the special cases below.
				width = bounds.Width - 2f * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Width);
				height = bounds.Height * 0.74819446f;
			}
			// A stem of no width running the full height is drawn as open lines along the top edge
			// and from top centre straight down, and it returns without closing the figure.
			if (width <= 0f && height == bounds.Height)
			{
				pointFArray[0] = new PointF(bounds.X, bounds.Y);
				pointFArray[1] = new PointF(bounds.X + bounds.Width / 2f, bounds.Y);
				pointFArray[2] = new PointF(bounds.Width + bounds.X, bounds.Y);
				pointFArray[3] = new PointF(bounds.Width / 2f + bounds.X, bounds.Height + bounds.Y);
				graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
				graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
				graphicsPath.AddLine(pointFArray[1], pointFArray[3]);
				return graphicsPath;
			}
			// With neither stem width nor stem length, the outline is just the head: a closed
			// triangle from top centre to the bottom corners, drawn the same way for every
			// FlipMode.
			if (width <= 0f && height <= 0f)
			{
				pointFArray[0] = new PointF(bounds.Width / 2f + bounds.X, bounds.Y);
				pointFArray[1] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
				pointFArray[2] = new PointF(bounds.X, bounds.Height + bounds.Y);
				graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
				graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
				graphicsPath.AddLine(pointFArray[2], pointFArray[0]);
				return graphicsPath;
			}
			// Modes 1 and 4 build identical points, and so do modes 2 and 3.
			int int5 = this.info.FlipMode;
			if (int5 == 1)
			{
				// In the tip-down layout the stem runs from the top edge to y = height, then the
				// head widens to the full width and meets at bottom centre.
				pointFArray[0] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Y);
				pointFArray[1] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Y);
				pointFArray[2] = new PointF((bounds.Width - width) / 2f + width + bounds.X, height + bounds.Y);
				pointFArray[3] = new PointF(bounds.Width + bounds.X, height + bounds.Y);
				pointFArray[4] = new PointF(bounds.Width / 2f + bounds.X, bounds.Height + bounds.Y);
				pointFArray[5] = new PointF(bounds.X, height + bounds.Y);
				pointFArray[6] = new PointF((bounds.Width - width) / 2f + bounds.X, height + bounds.Y);
			}
			else if (int5 == 2)
			{
				// In the tip-up layout the head base sits at bounds.Height - height from the top,
				// the stem edges sit (bounds.Width - width)/2 in from each side, and the stem ends
				// on the bottom edge. With the 100 by 200 defaults the head base is at 50.36 and
				// the stem spans x 24.84 to 75.16.
				pointFArray[0] = new PointF(bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[1] = new PointF(bounds.Width / 2f + bounds.X, bounds.Y);
				pointFArray[2] = new PointF(bounds.Width + bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[3] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[4] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Height + bounds.Y);
				pointFArray[5] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Height + bounds.Y);
				pointFArray[6] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Height - height + bounds.Y);
			}
			else if (int5 == 3)
			{
				pointFArray[0] = new PointF(bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[1] = new PointF(bounds.Width / 2f + bounds.X, bounds.Y);
				pointFArray[2] = new PointF(bounds.Width + bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[3] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Height - height + bounds.Y);
				pointFArray[4] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Height + bounds.Y);
				pointFArray[5] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Height + bounds.Y);
				pointFArray[6] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Height - height + bounds.Y);
			}
			else if (int5 == 4)
			{
				pointFArray[0] = new PointF((bounds.Width - width) / 2f + bounds.X, bounds.Y);
				pointFArray[1] = new PointF((bounds.Width - width) / 2f + width + bounds.X, bounds.Y);
				pointFArray[2] = new PointF((bounds.Width - width) / 2f + width + bounds.X, height + bounds.Y);
				pointFArray[3] = new PointF(bounds.Width + bounds.X, height + bounds.Y);
				pointFArray[4] = new PointF(bounds.Width / 2f + bounds.X, bounds.Height + bounds.Y);
				pointFArray[5] = new PointF(bounds.X, height + bounds.Y);
				pointFArray[6] = new PointF((bounds.Width - width) / 2f + bounds.X, height + bounds.Y);
			}
			// Seven lines trace the outline, the last returning to point 0, and then CloseFigure
			// marks the figure as closed.
			graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
			graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
			graphicsPath.AddLine(pointFArray[2], pointFArray[3]);
			graphicsPath.AddLine(pointFArray[3], pointFArray[4]);
			graphicsPath.AddLine(pointFArray[4], pointFArray[5]);
			graphicsPath.AddLine(pointFArray[5], pointFArray[6]);
			graphicsPath.AddLine(pointFArray[6], pointFArray[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
