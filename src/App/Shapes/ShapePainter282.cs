/*
 * Builds a triangle with one vertex on the top or bottom edge, placed by the first adjust value,
 * and uses the same triangle to narrow the area where text is drawn. CreatePath gives the outline,
 * and DrawTextInBounds swaps the incoming bounds for the box from GetTextBounds before handing off
 * to the base class. FlipMode 1 or 4 puts the vertex on the top edge, and 2 or 3 puts it on the
 * bottom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter282 : ShapeRenderer
	{
		internal ShapePainter282(IGraphicsContext graphics, float x, float y, ShapeElement shape) : base(graphics, x, y, shape)
		{
		}

		/// <summary>
		/// The vertex offset is the width times the adjust value over 100000, or half the width by
		/// default. A width of 200 with adjust 25000 puts it 50 from the left.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[3];
			float x;

			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					x = bounds.Width*Convert.ToSingle(Shape.adjustValues.Values[0])/100000.0f;
				}
				else
				{
					x = bounds.Width/2f;
				}
			}
			else
			{
				x = bounds.Width/2f;
			}
			// Any FlipMode other than 1 to 4 leaves all three points at their default of (0, 0),
			// so the triangle collapses to one point.
			switch (Shape.FlipMode)
			{
				case 1:
					ref PointF local1 = ref points[0];
					local1 = new PointF(x + OriginX, OriginY);
					ref PointF local2 = ref points[1];
					local2 = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
					ref PointF local3 = ref points[2];
					local3 = new PointF(OriginX, bounds.Height + OriginY);

					break;
				case 2:
					ref PointF local4 = ref points[0];
					local4 = new PointF(OriginX, OriginY);
					ref PointF local5 = ref points[1];
					local5 = new PointF(bounds.Width + OriginX, OriginY);
					ref PointF local6 = ref points[2];
					local6 = new PointF(x + OriginX, bounds.Height + OriginY);

					break;
				case 3:
					ref PointF local7 = ref points[0];
					local7 = new PointF(OriginX, OriginY);
					ref PointF local8 = ref points[1];
					local8 = new PointF(bounds.Width + OriginX, OriginY);
					ref PointF local9 = ref points[2];
					local9 = new PointF(x + OriginX, bounds.Height + OriginY);

					break;
				case 4:
					ref PointF local10 = ref points[0];
					local10 = new PointF(x + OriginX, OriginY);
					ref PointF local11 = ref points[1];
					local11 = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
					ref PointF local12 = ref points[2];
					local12 = new PointF(OriginX, bounds.Height + OriginY);

					break;
			}
			path.AddLine(points[0], points[1]);
			path.AddLine(points[1], points[2]);
			path.AddLine(points[2], points[0]);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Text is limited to the box computed from the triangle rather than the full shape bounds.
		/// </summary>
		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}

		/// <summary>
		/// Recomputes the triangle exactly as CreatePath does, so both need the same edits. The box
		/// starts halfway between vertices 0 and 2, spans across to halfway between vertices 0 and
		/// 1, and is half the bounds height tall. Position comes from OriginX/OriginY, and only the
		/// size is taken from bounds.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			PointF[] pointArray = new PointF[3];
			float num;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					num = bounds.Width *
					      Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000.0f;
				}
				else
				{
					num = bounds.Width / 2f;
				}
			}
			else
			{
				num = bounds.Width / 2f;
			}
			switch (Shape.FlipMode)
			{
				case 1:
					ref PointF local1 = ref pointArray[0];
					local1 = new PointF(num + OriginX, OriginY);
					ref PointF local2 = ref pointArray[1];
					local2 = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
					ref PointF local3 = ref pointArray[2];
					local3 = new PointF(OriginX, bounds.Height + OriginY);
					break;
				case 2:
					ref PointF local4 = ref pointArray[0];
					local4 = new PointF(OriginX, OriginY);
					ref PointF local5 = ref pointArray[1];
					local5 = new PointF(bounds.Width + OriginX, OriginY);
					ref PointF local6 = ref pointArray[2];
					local6 = new PointF(num + OriginX, bounds.Height + OriginY);
					break;
				case 3:
					ref PointF local7 = ref pointArray[0];
					local7 = new PointF(OriginX, OriginY);
					ref PointF local8 = ref pointArray[1];
					local8 = new PointF(bounds.Width + OriginX, OriginY);
					ref PointF local9 = ref pointArray[2];
					local9 = new PointF(num + OriginX, bounds.Height + OriginY);
					break;
				case 4:
					ref PointF local10 = ref pointArray[0];
					local10 = new PointF(num + OriginX, OriginY);
					ref PointF local11 = ref pointArray[1];
					local11 = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
					ref PointF local12 = ref pointArray[2];
					local12 = new PointF(OriginX, bounds.Height + OriginY);
					break;
			}
			// For example, with FlipMode 1, origin (0, 0), bounds of 200 by 100 and the default
			// offset of 100, the vertices are (100, 0), (200, 100) and (0, 100). That gives x 50,
			// y 50, width 150 − 50 = 100 and height 50.
			float x = (pointArray[2].X + pointArray[0].X)/2f;
			float y = (pointArray[2].Y + pointArray[0].Y)/2f;
			float width = (pointArray[1].X + pointArray[0].X)/2f - x;
			float height = bounds.Height/2f;

			RectangleF textBounds = new RectangleF(x, y, width, height);
			return textBounds;
		}
	}
}
