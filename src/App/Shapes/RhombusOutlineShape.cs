/*
 * Draws an ellipse filling the frame together with its horizontal and vertical diameters. The
 * ellipse is filled when the shape has a fill, and the outline is stroked when the line is shown.
 * Text goes in the ellipse's inner rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class RhombusOutlineShape : ShapeRenderer
	{
		internal RhombusOutlineShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override void Draw()
		{
			GraphicsState state = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			// Positioned from Left and Top, sized by the shape's Width and Height.
			RectangleF frame = new RectangleF(Left, Top, Shape.Width, Shape.Height);
			if (!Shape.Fill.IsNoFill())
			{
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(frame);
				// The brush covers the frame rectangle, and only the inscribed ellipse is filled
				// with it.
				Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, path);
				Context.FillEllipseInRect(brush, frame);
			}
			if (!Shape.Line.IsHidden())
			{
				PointF[] pts = new PointF[4];
				// Midpoints of the left, top, right and bottom edges; opposite pairs are joined
				// below to form a cross through the centre.
				pts[0] = new PointF(frame.X, (frame.Top + frame.Bottom) / 2);
				pts[1] = new PointF((frame.Left + frame.Right) / 2, frame.Y);
				pts[2] = new PointF(frame.Right, (frame.Top + frame.Bottom) / 2);
				pts[3] = new PointF((frame.Left + frame.Right) / 2, frame.Bottom);
				Context.DrawEllipseInRect(pen, frame);
				Context.DrawLineBetween(pen, pts[0], pts[2]);
				Context.DrawLineBetween(pen, pts[1], pts[3]);
			}
			this.DrawText();

			Context.Restore(state);
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = ShapeRenderer2.GetEllipseInnerRect(bounds);
			base.DrawTextInBounds(bounds);
		}
	}
}
