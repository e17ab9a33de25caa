/*
 * Builds a 12-vertex arrow outline from up to three adjust values. Each value is scaled by the
 * width for x and separately by the height for y. Rather than choosing mirrored vertex sets, the
 * constructor installs a flip matrix on the drawing context according to FlipMode, so the path is
 * always built in one orientation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class LeftArrow : ShapeBase
	{
		internal LeftArrow(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
			// Each matrix maps a coordinate c to size − c on the flipped axis. Mode 2 flips
			// vertically around the shape height, mode 3 flips both axes, and mode 4 flips
			// horizontally around the width; other modes leave the current transform as it is. The
			// matrix is set on the shared context, so it stays in effect for later drawing until
			// something replaces or resets it.
			switch (this.info.FlipMode)
			{
			case 2:
			{
				Matrix matrix = new Matrix(1f, 0f, 0f, -1f, 0f, this.info.Height);
				this.graphics.SetTransform(matrix);
				break;
			}
			case 3:
			{
				Matrix matrix2 = new Matrix(-1f, 0f, 0f, -1f, this.info.Width, this.info.Height);
				this.graphics.SetTransform(matrix2);
				break;
			}
			case 4:
			{
				Matrix matrix3 = new Matrix(-1f, 0f, 0f, 1f, this.info.Width, 0f);
				this.graphics.SetTransform(matrix3);
				break;
			}
			}
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float adjust1X = 0f;
			float adjust2X = 0f;
			float adjust3X = 0f;
			float adjust1Y = 0f;
			float adjust2Y = 0f;
			float adjust3Y = 0f;
			// Three values map by position. Two values supply the second and third measures while
			// the first keeps 9146. One value supplies only the first. Any other count uses 9146,
			// 18486 and 6314 for all three.
			if (this.info.adjustValues.Values.Count == 3)
			{
				adjust1X = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				adjust2X = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				adjust3X = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				adjust1Y = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				adjust2Y = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				adjust3Y = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
			}
			else if (this.info.adjustValues.Values.Count == 2)
			{
				adjust1X = width * 9146f / 21600f;
				adjust2X = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				adjust3X = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				adjust1Y = height * 9146f / 21600f;
				adjust2Y = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				adjust3Y = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
			}
			else if (this.info.adjustValues.Values.Count == 1)
			{
				adjust1X = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				adjust2X = width * 18486f / 21600f;
				adjust3X = width * 6314f / 21600f;
				adjust1Y = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				adjust2Y = height * 18486f / 21600f;
				adjust3Y = height * 6314f / 21600f;
			}
			else
			{
				adjust1X = width * 9146f / 21600f;
				adjust2X = width * 18486f / 21600f;
				adjust3X = width * 6314f / 21600f;
				adjust1Y = height * 9146f / 21600f;
				adjust2Y = height * 18486f / 21600f;
				adjust3Y = height * 6314f / 21600f;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[12];
			// Point 0 sits on the left edge halfway between y + adjust1Y and the bottom; with
			// defaults on a bound 21600 high it lands at (21600 + 9146) / 2 = 15373. Point 6 is
			// placed the same way on the top edge, halfway between x + adjust1X and the right
			// edge.
			points[0] = new PointF(x, y + (height - adjust1Y) / 2f + adjust1Y);
			points[1] = new PointF(x + adjust3X, y + adjust1Y);
			points[2] = new PointF(x + adjust3X, y + (height - adjust2Y) + adjust1Y);
			points[3] = new PointF(x + adjust1X + (width - adjust2X), y + (height - adjust2Y) + adjust1Y);
			points[4] = new PointF(x + adjust1X + (width - adjust2X), y + adjust3Y);
			points[5] = new PointF(x + adjust1X, y + adjust3Y);
			points[6] = new PointF(x + adjust1X + (width - adjust1X) / 2f, y);
			points[7] = new PointF(x + width, y + adjust3Y);
			points[8] = new PointF(x + adjust2X, y + adjust3Y);
			points[9] = new PointF(x + adjust2X, y + adjust2Y);
			points[10] = new PointF(x + adjust3X, y + adjust2Y);
			points[11] = new PointF(x + adjust3X, y + height);
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
