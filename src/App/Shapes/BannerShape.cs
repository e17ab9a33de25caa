/*
 * Draws a banner as a front sheet with a wavy lower edge and two sheets stacked behind it, each
 * one horizontal margin further right and one vertical margin higher, then draws the text. Draw
 * first computes the margins from the shape's size. It fills all three outlines with one brush
 * when there is a fill and strokes the same outlines when the line is shown. The margin fields are
 * shared with GetTextBounds, so the text rectangle depends on Draw having set them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class BannerShape : ShapeRenderer
	{
		/// <summary>
		/// Set at the start of each Draw and read by GetTextBounds; before any Draw they are zero,
		/// so the text rectangle would not be inset.
		/// </summary>
		private float marginX;
		private float marginY;
		internal BannerShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override void Draw()
		{
			// Example: a 100 by 100 shape gives marginX 7.4 and marginY 9.2.
			marginX = 0.074f * Shape.GetBounds().Width;
			marginY = 0.092f * Shape.GetBounds().Height;
			GraphicsState state = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			// The front sheet sits two vertical margins down and ends two horizontal margins short
			// of the right edge, which leaves room for the rear sheets; for 100 by 100 it is
			// (OriginX, OriginY + 18.4, 85.2, 81.6).
			RectangleF frame = new RectangleF((float)(OriginX), (float)(OriginY + 2 * marginY), Shape.GetBounds().Width - 2 * marginX, Shape.GetBounds().Height - 2 * marginY);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(frame);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, path);
			if (!Shape.Fill.IsNoFill())
			{
				GraphicsPath path2 = new GraphicsPath();
				PointF[] pts = new PointF[4];
				pts[0] = new PointF(frame.X, frame.Y);
				pts[1] = new PointF(frame.X + frame.Width, frame.Y);
				pts[2] = new PointF(frame.X + frame.Width, frame.Y + 0.8f * frame.Height);
				pts[3] = new PointF(frame.X, frame.Y + 0.93f * frame.Height);
				// The Bezier runs from the right side at 80% of the frame height to the left side
				// at 93%, with control points at the centre at 80% and 113%, so the lower edge
				// bows downward and ends lower on the left.
				PointF point = new PointF(frame.X + frame.Width / 2, frame.Y + frame.Height * 1.13f);
				PointF point2 = new PointF(frame.X + frame.Width / 2, frame.Y + 0.8f * frame.Height);
				path2.AddLine(pts[0], pts[1]);
				path2.AddLine(pts[1], pts[2]);
				path2.AddBezier(pts[2], point2, point, pts[3]);
				path2.AddLine(pts[3], pts[0]);
				path2.CloseFigure();
				Context.FillPath(brush, path2);
				// Middle sheet: only the strip above the front sheet and a one-margin column to
				// its right are drawn, down to 66% of the shape height below its top; for 100 by
				// 100 the column spans x 85.2 to 92.6 and ends at y 75.2.
				GraphicsPath path3 = new GraphicsPath();
				PointF[] pts2 = new PointF[6];
				pts2[0] = new PointF((float)OriginX + marginX, (float)OriginY + 2 * marginY);
				pts2[1] = new PointF((float)OriginX + marginX, (float)OriginY + marginY);
				pts2[2] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY);
				pts2[3] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY + 0.66f * Shape.Height);
				pts2[4] = new PointF((float)OriginX + Shape.Width - 2 * marginX, (float)OriginY + marginY + 0.66f * Shape.Height);
				pts2[5] = new PointF((float)OriginX + Shape.Width - 2 * marginX, (float)OriginY + 2 * marginY);
				path3.AddPolygon(pts2);
				Context.FillPath(brush, path3);
				// Rear sheet: the same L shape shifted one more margin right and up, so it reaches
				// the top and right edges.
				GraphicsPath path4 = new GraphicsPath();
				PointF[] pts3 = new PointF[6];
				pts3[0] = new PointF((float)OriginX + 2 * marginX, (float)OriginY + marginY);
				pts3[1] = new PointF((float)OriginX + 2 * marginX, (float)OriginY);
				pts3[2] = new PointF((float)OriginX + Shape.Width, (float)OriginY);
				pts3[3] = new PointF((float)OriginX + Shape.Width, (float)OriginY + 0.66f * Shape.Height);
				pts3[4] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + 0.66f * Shape.Height);
				pts3[5] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY);
				path4.AddPolygon(pts3);
				Context.FillPath(brush, path4);
			}
			// The outlines repeat the fill geometry point for point, so a change to either block
			// must be copied to the other or strokes and fills will not line up.
			if (!Shape.Line.IsHidden())
			{
				GraphicsPath path5 = new GraphicsPath();
				PointF[] pts4 = new PointF[4];
				pts4[0] = new PointF(frame.X, frame.Y);
				pts4[1] = new PointF(frame.X + frame.Width, frame.Y);
				pts4[2] = new PointF(frame.X + frame.Width, frame.Y + 0.8f * frame.Height);
				pts4[3] = new PointF(frame.X, frame.Y + 0.93f * frame.Height);
				PointF point3 = new PointF(frame.X + frame.Width / 2, frame.Y + frame.Height * 1.13f);
				PointF point4 = new PointF(frame.X + frame.Width / 2, frame.Y + 0.8f * frame.Height);
				path5.AddLine(pts4[0], pts4[1]);
				path5.AddLine(pts4[1], pts4[2]);
				path5.AddBezier(pts4[2], point4, point3, pts4[3]);
				path5.AddLine(pts4[3], pts4[0]);
				path5.CloseFigure();
				Context.DrawPath(pen, path5);
				GraphicsPath path6 = new GraphicsPath();
				PointF[] pts5 = new PointF[6];
				pts5[0] = new PointF((float)OriginX + marginX, (float)OriginY + 2 * marginY);
				pts5[1] = new PointF((float)OriginX + marginX, (float)OriginY + marginY);
				pts5[2] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY);
				pts5[3] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY + 0.66f * Shape.Height);
				pts5[4] = new PointF((float)OriginX + Shape.Width - 2 * marginX, (float)OriginY + marginY + 0.66f * Shape.Height);
				pts5[5] = new PointF((float)OriginX + Shape.Width - 2 * marginX, (float)OriginY + 2 * marginY);
				path6.AddPolygon(pts5);
				Context.DrawPath(pen, path6);
				GraphicsPath path7 = new GraphicsPath();
				PointF[] pts6 = new PointF[6];
				pts6[0] = new PointF((float)OriginX + 2 * marginX, (float)OriginY + marginY);
				pts6[1] = new PointF((float)OriginX + 2 * marginX, (float)OriginY);
				pts6[2] = new PointF((float)OriginX + Shape.Width, (float)OriginY);
				pts6[3] = new PointF((float)OriginX + Shape.Width, (float)OriginY + 0.66f * Shape.Height);
				pts6[4] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + 0.66f * Shape.Height);
				pts6[5] = new PointF((float)OriginX + Shape.Width - marginX, (float)OriginY + marginY);
				path7.AddPolygon(pts6);
				Context.DrawPath(pen, path7);
			}
			this.DrawText();

			Context.Restore(state);
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		/// <summary>
		/// Applies the front sheet's insets and keeps 90% of the height minus two vertical margins;
		/// with bounds 100 by 100 and margins 7.4 and 9.2 the result is (X, Y + 18.4, 85.2, 71.6).
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y + 2 * marginY;
			RectangleF rect = new RectangleF(x, y, bounds.Width - 2 * marginX, 0.9f * bounds.Height - 2 * marginY);
			return rect;
		}
	}
}
