/*
 * Draws a cylinder as a filled body with a separate elliptical cap, then strokes its outline, with
 * the cap height taken from the shape's adjust values. Draw saves the graphics state and turns on
 * anti-aliasing. It then fills when the fill is visible, strokes when the line is visible, draws
 * the text and restores the state. FlipMode 1 or 4 puts the full cap at the top and 2 or 3 puts it
 * at the bottom. With a nonzero depth any other mode draws only the text, and a zero depth draws a
 * plain rectangle.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Shapes
{
	internal class Can : ShapeRenderer
	{
		internal Can(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}

		internal override void Draw()
		{
			float left = this.OriginX;
			float top = this.OriginY;
			// Only the width and height of the shape's bounds are used; the position comes from
			// the renderer origin.
			RectangleF bounds = this.Shape.GetBounds();
			float width = bounds.Width;
			bounds = this.Shape.GetBounds();
			float height = bounds.Height;
			RectangleF area = new RectangleF(left, top, width, height);
			// The state is saved before anti-aliasing is switched on, so the Restore at the end
			// returns the context to its earlier smoothing mode.
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			// This rectangle path only gives the fill brush its extent; the shape itself is filled
			// through the ellipse and body paths below.
			graphicsPath.AddRectangle(area);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			float depth = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Depth scales the shorter side by the first adjust value out of 100000. For
					// example, a 200 by 100 area with the value 25000 gives 100 * 25000 / 100000 =
					// 25.
					depth = Math.Min(area.Width, area.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
				}
				else
				{
					// Without an adjust value the cap height is 17% of the height, for example 17
					// for a height of 100.
					depth = area.Height * 0.17f;
				}
			}
			else
			{
				depth = area.Height * 0.17f;
			}
			// Both passes reuse this array, and each case fills all four entries before reading
			// them.
			PointF[] points = new PointF[4];
			if (!this.Shape.Fill.IsNoFill())
			{
				if (depth == 0f)
				{
					// A depth of exactly zero leaves no room for the caps, so the whole area is
					// filled as one rectangle.
					this.Context.FillRect(brush, area);
				}
				else
				{
					switch (this.Shape.FlipMode)
					{
					case 1:
					case 4:
					{
						RectangleF ellipseRect = new RectangleF(area.Location, new SizeF(area.Width, depth));
						RectangleF arcRect = new RectangleF(area.Location, new SizeF(area.Width, depth));
						// The side lines run between the middle heights of the two caps. The lower
						// one works out to Height - depth/2, so with height 100 and depth 20 they
						// span y = 10 to y = 90 above the origin.
						points[0] = new PointF(this.OriginX, depth / 2f + this.OriginY);
						points[1] = new PointF(area.Width + this.OriginX, depth / 2f + this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth + (area.Height - 2f * depth) + depth / 2f + this.OriginY);
						points[3] = new PointF(this.OriginX, depth + (area.Height - 2f * depth) + depth / 2f + this.OriginY);
						this.Context.FillEllipseInRect(brush, ellipseRect);
						GraphicsPath body = new GraphicsPath();
						// With y pointing down, sweeping from 0 to 180 traces the lower half of
						// the top cap, right to left.
						body.AddArc(arcRect, 0f, 180f);
						body.AddLine(points[0], points[3]);
						// This moves the arc rectangle to the bottom cap, at OriginY + Height -
						// depth. The negative sweep from 180 then traces that cap's lower half
						// from left to right, which closes the body against the right side line.
						arcRect.Y = depth + (area.Height - 2f * depth + this.OriginY);
						body.AddArc(arcRect, 180f, -180f);
						body.AddLine(points[2], points[1]);
						body.CloseFigure();
						this.Context.FillPath(brush, body);
						break;
					}
					case 2:
					case 3:
					{
						// The full cap sits along the bottom edge, and the body runs from the
						// upper half of this cap to the upper half of an ellipse at the top edge.
						RectangleF ellipseRect = new RectangleF(this.OriginX, this.OriginY + area.Height - depth, area.Width, depth);
						RectangleF arcRect = new RectangleF(this.OriginX, this.OriginY + area.Height - depth, area.Width, depth);
						points[0] = new PointF(this.OriginX, area.Height - depth / 2f + this.OriginY);
						points[1] = new PointF(area.Width + this.OriginX, area.Height - depth / 2f + this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth / 2f + this.OriginY);
						points[3] = new PointF(this.OriginX, depth / 2f + this.OriginY);
						this.Context.FillEllipseInRect(brush, ellipseRect);
						GraphicsPath body = new GraphicsPath();
						// A sweep of -180 from angle 0 traces the upper half of the bottom cap,
						// from right to left.
						body.AddArc(arcRect, 0f, -180f);
						body.AddLine(points[0], points[3]);
						arcRect.Y = this.OriginY;
						body.AddArc(arcRect, 180f, 180f);
						body.AddLine(points[2], points[1]);
						body.CloseFigure();
						this.Context.FillPath(brush, body);
						break;
					}
					}
				}
			}
			if (!this.Shape.Line.IsHidden())
			{
				if (depth == 0f)
				{
					this.Context.DrawRectangleInt(pen, (int) left, (int) top, (int) width, (int) height);
				}
				else
				{
					switch (this.Shape.FlipMode)
					{
					case 1:
					case 4:
					{
						RectangleF ellipseRect = new RectangleF(area.Location, new SizeF(area.Width, depth));
						RectangleF arcRect = new RectangleF(area.Location, new SizeF(area.Width, depth));
						points[0] = new PointF(this.OriginX, depth / 2f + this.OriginY);
						points[1] = new PointF(area.Width + this.OriginX, depth / 2f + this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth + (area.Height - 2f * depth) + depth / 2f + this.OriginY);
						points[3] = new PointF(this.OriginX, depth + (area.Height - 2f * depth) + depth / 2f + this.OriginY);
						// The outline pass draws the full cap ellipse, the opposite cap's near
						// half-arc and the two side lines, using the same geometry as the fill
						// pass.
						this.Context.DrawEllipseInRect(pen, ellipseRect);
						this.Context.DrawArcInRect(pen, arcRect, 0f, 180f);
						this.Context.DrawLineBetween(pen, points[0], points[3]);
						arcRect.Y = depth + (area.Height - 2f * depth + this.OriginY);
						this.Context.DrawArcInRect(pen, arcRect, 180f, -180f);
						this.Context.DrawLineBetween(pen, points[2], points[1]);
						break;
					}
					case 2:
					case 3:
					{
						RectangleF ellipseRect = new RectangleF(this.OriginX, this.OriginY + area.Height - depth, area.Width, depth);
						RectangleF arcRect = new RectangleF(this.OriginX, this.OriginY + area.Height - depth, area.Width, depth);
						points[0] = new PointF(this.OriginX, area.Height - depth / 2f + this.OriginY);
						points[1] = new PointF(area.Width + this.OriginX, area.Height - depth / 2f + this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth / 2f + this.OriginY);
						points[3] = new PointF(this.OriginX, depth / 2f + this.OriginY);
						this.Context.DrawEllipseInRect(pen, ellipseRect);
						// For the bottom cap the outline uses the same upper half-arcs as the body
						// path in the fill pass.
						this.Context.DrawArcInRect(pen, arcRect, 0f, -180f);
						this.Context.DrawLineBetween(pen, points[0], points[3]);
						arcRect.Y = this.OriginY;
						this.Context.DrawArcInRect(pen, arcRect, 180f, 180f);
						this.Context.DrawLineBetween(pen, points[2], points[1]);
						break;
					}
					}
				}
			}
			// The text is drawn while the anti-aliased state is still active, and the saved state
			// is restored afterwards.
			base.DrawText();
			this.Context.Restore(state);
		}
	}
}
