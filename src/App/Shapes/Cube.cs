/*
 * Draws a box in oblique view as up to three filled faces and a combined outline, with the
 * receding depth taken from the shape's adjust values. Draw turns on anti-aliasing inside a saved
 * graphics state. It fills the faces when the fill is visible, strokes one outline path when the
 * line is visible, draws the text and restores the state. FlipMode 1 to 4 picks the corner the
 * depth recedes toward. With a nonzero depth any other mode draws only the text, and a zero depth
 * falls back to a plain rectangle.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Shapes
{
	internal class Cube : ShapeRenderer
	{
		internal Cube(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}

		internal override void Draw()
		{
			float left = this.OriginX;
			float top = this.OriginY;
			// Only the width and height of the shape's bounds are used; the cube is placed at the
			// renderer origin.
			RectangleF bounds = this.Shape.GetBounds();
			float width = bounds.Width;
			bounds = this.Shape.GetBounds();
			float height = bounds.Height;
			RectangleF area = new RectangleF(left, top, width, height);
			// The state is saved before anti-aliasing is switched on, so the Restore at the end
			// undoes it.
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;
			// This brush spans the whole area and fills the front face only. The other faces get
			// brushes from CreateFillBrush, built over their own rectangles with the arguments 1f,
			// 20f or 0.8f, 0f.
			Brush brush = ShapeRenderer3.CreateSolidOrFillBrush(this.Shape.Fill, area);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// Both passes reuse this array, and every case assigns all seven entries before
			// reading any of them.
			PointF[] points = new PointF[7];
			float depth = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Unlike the can, the depth scales the height rather than the shorter side, by
					// the first adjust value out of 100000. For example, height 80 with 25000
					// gives 80 * 25000 / 100000 = 20.
					depth = area.Height * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
				}
				else
				{
					// Without an adjust value the depth is 24% of the height, for example 19.2 for
					// a height of 80.
					depth = area.Height * 0.24f;
				}
			}
			else
			{
				depth = area.Height * 0.24f;
			}
			if (!this.Shape.Fill.IsNoFill())
			{
				if (depth == 0f)
				{
					// A depth of exactly zero leaves no receding faces, so the whole area is
					// filled as one rectangle.
					this.Context.FillRect(brush, area);
				}
				else
				{
					switch (this.Shape.FlipMode)
					{
					case 1:
					{
						// Depth recedes up and to the right. With width 100, height 80 and depth
						// 20 (relative to the origin), the top face is (0,20), (20,0), (100,0),
						// (80,20), the front face spans (0,20) to (80,80), and the side face fills
						// x = 80 to 100.
						points[0] = new PointF(this.OriginX, depth + this.OriginY);
						points[1] = new PointF(depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width - depth + this.OriginX, depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, area.Height - depth + this.OriginY);
						points[5] = new PointF(area.Width - depth + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(this.OriginX, area.Height + this.OriginY);
						GraphicsPath topFace = new GraphicsPath();
						// The top face's brush covers a strip of height depth along the top edge
						// of the area.
						RectangleF topRect = new RectangleF(left, top, width, depth);
						topFace.AddLine(points[0], points[1]);
						topFace.AddLine(points[1], points[2]);
						topFace.AddLine(points[2], points[3]);
						topFace.AddLine(points[3], points[0]);
						topFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, topRect, 1f, 20f), topFace);
						GraphicsPath frontFace = new GraphicsPath();
						frontFace.AddLine(points[0], points[3]);
						frontFace.AddLine(points[3], points[5]);
						frontFace.AddLine(points[5], points[6]);
						frontFace.AddLine(points[6], points[0]);
						frontFace.CloseFigure();
						this.Context.FillPath(brush, frontFace);
						GraphicsPath sideFace = new GraphicsPath();
						// The side face's brush covers a strip of width depth along the right edge
						// of the area.
						RectangleF sideRect = new RectangleF(left + width - depth, top, depth, height);
						sideFace.AddLine(points[3], points[2]);
						sideFace.AddLine(points[2], points[4]);
						sideFace.AddLine(points[4], points[5]);
						sideFace.AddLine(points[5], points[3]);
						sideFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, sideRect, 0.8f, 0f), sideFace);
						break;
					}
					case 2:
					{
						// Depth recedes down and to the right. The front face is the rectangle
						// from the origin to (W-d, H-d), the side face fills the right strip and
						// the bottom face the lower strip. With width 100, height 80 and depth 20
						// the front face ends at (80,60).
						points[0] = new PointF(this.OriginX, area.Height - depth + this.OriginY);
						points[1] = new PointF(this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width - depth + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width - depth + this.OriginX, area.Height - depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, depth + this.OriginY);
						points[5] = new PointF(area.Width + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(depth + this.OriginX, area.Height + this.OriginY);
						GraphicsPath frontFace = new GraphicsPath();
						frontFace.AddLine(points[0], points[1]);
						frontFace.AddLine(points[1], points[2]);
						frontFace.AddLine(points[2], points[3]);
						frontFace.AddLine(points[3], points[0]);
						frontFace.CloseFigure();
						this.Context.FillPath(brush, frontFace);
						GraphicsPath sideFace = new GraphicsPath();
						RectangleF sideRect = new RectangleF(left, top + depth, width, height - depth);
						sideFace.AddLine(points[3], points[2]);
						sideFace.AddLine(points[2], points[4]);
						sideFace.AddLine(points[4], points[5]);
						sideFace.AddLine(points[5], points[3]);
						sideFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, sideRect, 0.8f, 0f), sideFace);
						GraphicsPath bottomFace = new GraphicsPath();
						RectangleF bottomRect = new RectangleF(left + width - depth, top, depth, height);
						bottomFace.AddLine(points[0], points[3]);
						bottomFace.AddLine(points[3], points[5]);
						bottomFace.AddLine(points[5], points[6]);
						bottomFace.AddLine(points[6], points[0]);
						bottomFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, bottomRect, 1f, 20f), bottomFace);
						break;
					}
					case 3:
					{
						// Depth recedes down and to the left. The front face runs from (d,0) to
						// (W, H-d), the side face is the left strip and the bottom face the lower
						// strip. With width 100, height 80 and depth 20 the front face spans x =
						// 20 to 100 and y = 0 to 60.
						points[0] = new PointF(this.OriginX, depth + this.OriginY);
						points[1] = new PointF(depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width + this.OriginX, area.Height - depth + this.OriginY);
						points[4] = new PointF(depth + this.OriginX, area.Height - depth + this.OriginY);
						points[5] = new PointF(this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(area.Width - depth + this.OriginX, area.Height + this.OriginY);
						GraphicsPath frontFace = new GraphicsPath();
						frontFace.AddLine(points[1], points[2]);
						frontFace.AddLine(points[2], points[3]);
						frontFace.AddLine(points[3], points[4]);
						frontFace.AddLine(points[4], points[1]);
						frontFace.CloseFigure();
						this.Context.FillPath(brush, frontFace);
						GraphicsPath sideFace = new GraphicsPath();
						// Here the side and bottom faces both build their brushes over the same
						// strip of height depth along the top of the area.
						RectangleF sideRect = new RectangleF(left, top, width, depth);
						sideFace.AddLine(points[1], points[4]);
						sideFace.AddLine(points[4], points[5]);
						sideFace.AddLine(points[5], points[0]);
						sideFace.AddLine(points[0], points[1]);
						sideFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, sideRect, 0.8f, 0f), sideFace);
						GraphicsPath bottomFace = new GraphicsPath();
						RectangleF bottomRect = new RectangleF(left, top, width, depth);
						bottomFace.AddLine(points[4], points[5]);
						bottomFace.AddLine(points[5], points[6]);
						bottomFace.AddLine(points[6], points[3]);
						bottomFace.AddLine(points[3], points[4]);
						bottomFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, bottomRect, 1f, 20f), bottomFace);
						break;
					}
					case 4:
					{
						// Depth recedes up and to the left. The top face joins (0,0), (W-d,0),
						// (W,d), (d,d), the side face is the left strip and the front face runs
						// from (d,d) to (W,H). With width 100, height 80 and depth 20 the front
						// face spans x = 20 to 100 and y = 20 to 80.
						points[0] = new PointF(this.OriginX, this.OriginY);
						points[1] = new PointF(area.Width - depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth + this.OriginY);
						points[3] = new PointF(depth + this.OriginX, depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, area.Height + this.OriginY);
						points[5] = new PointF(depth + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(this.OriginX, area.Height - depth + this.OriginY);
						GraphicsPath topFace = new GraphicsPath();
						RectangleF topRect = new RectangleF(left, top, width, depth);
						topFace.AddLine(points[0], points[1]);
						topFace.AddLine(points[1], points[2]);
						topFace.AddLine(points[2], points[3]);
						topFace.AddLine(points[3], points[0]);
						topFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, topRect, 1f, 20f), topFace);
						GraphicsPath sideFace = new GraphicsPath();
						RectangleF sideRect = new RectangleF(left, top, width, depth);
						sideFace.AddLine(points[3], points[0]);
						sideFace.AddLine(points[0], points[6]);
						sideFace.AddLine(points[6], points[5]);
						sideFace.AddLine(points[5], points[3]);
						sideFace.CloseFigure();
						this.Context.FillPath(ShapeRenderer3.CreateFillBrush(this.Shape.Fill, sideRect, 0.8f, 0f), sideFace);
						// In this case the front face is filled last, so it is painted over the
						// top and side faces along their shared edges.
						GraphicsPath frontFace = new GraphicsPath();
						frontFace.AddLine(points[3], points[2]);
						frontFace.AddLine(points[2], points[4]);
						frontFace.AddLine(points[4], points[5]);
						frontFace.AddLine(points[5], points[3]);
						frontFace.CloseFigure();
						this.Context.FillPath(brush, frontFace);
						break;
					}
					// With a nonzero depth, FlipMode values outside 1 to 4 fill nothing.
					default:
						break;
					}
				}
			}
			if (!this.Shape.Line.IsHidden())
			{
				if (depth == 0f)
				{
					// The zero-depth outline truncates the float origin and size to whole pixels,
					// unlike the path outlines below.
					this.Context.DrawRectangleInt(pen, (int) left, (int) top, (int) width, (int) height);
				}
				else
				{
					switch (this.Shape.FlipMode)
					{
					case 1:
					{
						// All three face outlines go into one figure and are stroked by a single
						// DrawPath call. When a face's outline starts at a different point from
						// where the previous one ended, the path inserts a connecting segment. In
						// every case those connectors, and the segment added by CloseFigure,
						// retrace an edge already in the path, so they only stroke shared edges
						// again.
						GraphicsPath outline = new GraphicsPath();
						// The points are computed again because the fill pass is skipped when the
						// fill is hidden, and then the array holds nothing for this case.
						points[0] = new PointF(this.OriginX, depth + this.OriginY);
						points[1] = new PointF(depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width - depth + this.OriginX, depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, area.Height - depth + this.OriginY);
						points[5] = new PointF(area.Width - depth + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(this.OriginX, area.Height + this.OriginY);
						outline.AddLine(points[0], points[1]);
						outline.AddLine(points[1], points[2]);
						outline.AddLine(points[2], points[3]);
						outline.AddLine(points[3], points[0]);
						outline.AddLine(points[0], points[3]);
						outline.AddLine(points[3], points[5]);
						outline.AddLine(points[5], points[6]);
						outline.AddLine(points[6], points[0]);
						// The jump from points[0] to points[3] before the side face retraces the
						// edge shared by the top and front faces.
						outline.AddLine(points[3], points[2]);
						outline.AddLine(points[2], points[4]);
						outline.AddLine(points[4], points[5]);
						outline.AddLine(points[5], points[3]);
						outline.CloseFigure();
						this.Context.DrawPath(pen, outline);
						break;
					}
					case 2:
					{
						GraphicsPath outline = new GraphicsPath();
						// These are the same points as case 2 of the fill pass. The front face is
						// traced first, then the side face and the bottom face.
						points[0] = new PointF(this.OriginX, area.Height - depth + this.OriginY);
						points[1] = new PointF(this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width - depth + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width - depth + this.OriginX, area.Height - depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, depth + this.OriginY);
						points[5] = new PointF(area.Width + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(depth + this.OriginX, area.Height + this.OriginY);
						outline.AddLine(points[0], points[1]);
						outline.AddLine(points[1], points[2]);
						outline.AddLine(points[2], points[3]);
						outline.AddLine(points[3], points[0]);
						outline.AddLine(points[3], points[2]);
						outline.AddLine(points[2], points[4]);
						outline.AddLine(points[4], points[5]);
						outline.AddLine(points[5], points[3]);
						// Starting the bottom face at points[0] after ending at points[3] retraces
						// the lower edge of the front face.
						outline.AddLine(points[0], points[3]);
						outline.AddLine(points[3], points[5]);
						outline.AddLine(points[5], points[6]);
						outline.AddLine(points[6], points[0]);
						outline.CloseFigure();
						this.Context.DrawPath(pen, outline);
						break;
					}
					case 3:
					{
						GraphicsPath outline = new GraphicsPath();
						// These are the same points as case 3 of the fill pass. The front face
						// comes first, then the left side face and the bottom face.
						points[0] = new PointF(this.OriginX, depth + this.OriginY);
						points[1] = new PointF(depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, this.OriginY);
						points[3] = new PointF(area.Width + this.OriginX, area.Height - depth + this.OriginY);
						points[4] = new PointF(depth + this.OriginX, area.Height - depth + this.OriginY);
						points[5] = new PointF(this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(area.Width - depth + this.OriginX, area.Height + this.OriginY);
						outline.AddLine(points[1], points[2]);
						outline.AddLine(points[2], points[3]);
						outline.AddLine(points[3], points[4]);
						outline.AddLine(points[4], points[1]);
						outline.AddLine(points[1], points[4]);
						outline.AddLine(points[4], points[5]);
						outline.AddLine(points[5], points[0]);
						outline.AddLine(points[0], points[1]);
						// The connector from points[1] to points[4] is the edge between the front
						// and side faces, already traced.
						outline.AddLine(points[4], points[5]);
						outline.AddLine(points[5], points[6]);
						outline.AddLine(points[6], points[3]);
						outline.AddLine(points[3], points[4]);
						outline.CloseFigure();
						this.Context.DrawPath(pen, outline);
						break;
					}
					case 4:
					{
						GraphicsPath outline = new GraphicsPath();
						// These are the same points as case 4 of the fill pass. The top face comes
						// first, then the left side face and the front face.
						points[0] = new PointF(this.OriginX, this.OriginY);
						points[1] = new PointF(area.Width - depth + this.OriginX, this.OriginY);
						points[2] = new PointF(area.Width + this.OriginX, depth + this.OriginY);
						points[3] = new PointF(depth + this.OriginX, depth + this.OriginY);
						points[4] = new PointF(area.Width + this.OriginX, area.Height + this.OriginY);
						points[5] = new PointF(depth + this.OriginX, area.Height + this.OriginY);
						points[6] = new PointF(this.OriginX, area.Height - depth + this.OriginY);
						outline.AddLine(points[0], points[1]);
						outline.AddLine(points[1], points[2]);
						outline.AddLine(points[2], points[3]);
						outline.AddLine(points[3], points[0]);
						// The path already ends at points[0], so this first side edge adds a
						// connector from points[0] to points[3] that retraces the top face's last
						// edge.
						outline.AddLine(points[3], points[0]);
						outline.AddLine(points[0], points[6]);
						outline.AddLine(points[6], points[5]);
						outline.AddLine(points[5], points[3]);
						outline.AddLine(points[3], points[2]);
						outline.AddLine(points[2], points[4]);
						outline.AddLine(points[4], points[5]);
						outline.AddLine(points[5], points[3]);
						outline.CloseFigure();
						this.Context.DrawPath(pen, outline);
						break;
					}
					// With a nonzero depth, FlipMode values outside 1 to 4 stroke no outline.
					default:
						break;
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
