/*
 * Builds the outline of a four-sided figure whose top or bottom edge is inset at both ends by an
 * amount taken from the first adjust value; FlipMode chooses which edge. When the inset is zero or
 * less, the plain bounds rectangle is returned instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter281 : ShapeRenderer
	{
		internal ShapePainter281(IGraphicsContext graphics, float x, float y, ShapeElement shape) : base(graphics, x, y, shape)
		{
		}

		/// <summary>
		/// The inset is min(width, height) times the adjust value over 100000, or a quarter of the
		/// smaller side when there is none. Bounds of 200 by 100 with adjust 50000 give 100 × 0.5 =
		/// 50.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			float num;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					num = Math.Min(bounds.Width, bounds.Height) *
					      (Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000.0f);
				}
				else
				{
					num = Math.Min(bounds.Width, bounds.Height) * 0.25f;
				}
			}
			else
			{
				num = Math.Min(bounds.Width, bounds.Height) * 0.25f;
			}
			if (num <= 0.0)
			{
				path.AddRectangle(bounds);
				path.CloseFigure();
				return path;
			}
			PointF[] pointArray = new PointF[4];
			// FlipMode 1 or 4 insets the top corners, and 2 or 3 insets the bottom ones. Any other
			// value adds no lines, so the returned path stays empty.
			if (Shape.FlipMode == 1 || Shape.FlipMode == 4)
			{
				ref PointF local1 = ref pointArray[0];
				local1 = new PointF(num + OriginX, OriginY);
				ref PointF local2 = ref pointArray[1];
				local2 = new PointF(bounds.Width - num + OriginX, OriginY);
				ref PointF local3 = ref pointArray[2];
				local3 = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
				ref PointF local4 = ref pointArray[3];
				local4 = new PointF(OriginX, bounds.Height + OriginY);
				path.AddLine(pointArray[0], pointArray[1]);
				path.AddLine(pointArray[1], pointArray[2]);
				path.AddLine(pointArray[2], pointArray[3]);
				path.AddLine(pointArray[3], pointArray[0]);
			}
			if (Shape.FlipMode == 2 || Shape.FlipMode == 3)
			{
				ref PointF local1 = ref pointArray[0];
				local1 = new PointF(OriginX, OriginY);
				ref PointF local2 = ref pointArray[1];
				local2 = new PointF(bounds.Width + OriginX, OriginY);
				ref PointF local3 = ref pointArray[2];
				local3 = new PointF(bounds.Width - num + OriginX,
				                    bounds.Height + OriginY);
				ref PointF local4 = ref pointArray[3];
				local4 = new PointF(num + OriginX, bounds.Height + OriginY);
				path.AddLine(pointArray[0], pointArray[1]);
				path.AddLine(pointArray[1], pointArray[2]);
				path.AddLine(pointArray[2], pointArray[3]);
				path.AddLine(pointArray[3], pointArray[0]);
			}
			path.CloseFigure();
			return path;
		}
	}
}
