/*
 * Renders a figure made of a body outline, two end pieces with V notches cut into their outer
 * edges, and two small curl details. Draw asks BuildScrollPath for each piece in turn, passing a
 * part index from 0 to 4 together with the Shape's own position and size. Each call first
 * refreshes the rollHeight and bodyHalfWidth fields from the adjust values. All five pieces are
 * then filled with one brush, stroked with one pen, and topped with the shape's text.
 */
using System;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Drawing;

namespace App.Shapes
{
	internal class VerticalScrollShape : ShapeRenderer
	{
		/// <summary>
		/// This is half the body width, computed from the second adjust value against half of
		/// Shape.Width. The default 50000 gives Width/4, for example 50 at width 200.
		/// </summary>
		private float bodyHalfWidth;

		/// <summary>
		/// This is the bottom band height, computed from the first adjust value against
		/// Shape.Height. The default 16667 gives about 20 at height 120.
		/// </summary>
		private float rollHeight;

		internal VerticalScrollShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}

		internal override void Draw()
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, boundsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			GraphicsPath bodyPath = this.BuildScrollPath(x, y, width, height, 0);
			GraphicsPath leftEndPath = this.BuildScrollPath(x, y, width, height, 1);
			GraphicsPath rightEndPath = this.BuildScrollPath(x, y, width, height, 2);
			GraphicsPath leftCurlPath = this.BuildScrollPath(x, y, width, height, 3);
			GraphicsPath rightCurlPath = this.BuildScrollPath(x, y, width, height, 4);
			// Filling every piece before stroking any keeps all outlines visible above all fills.
			if (!this.Shape.Fill.IsNoFill())
			{
				this.Context.FillPath(brush, bodyPath);
				this.Context.FillPath(brush, leftEndPath);
				this.Context.FillPath(brush, rightEndPath);
				this.Context.FillPath(brush, leftCurlPath);
				this.Context.FillPath(brush, rightCurlPath);
			}
			if (!this.Shape.Line.IsHidden())
			{
				this.Context.DrawPath(pen, bodyPath);
				this.Context.DrawPath(pen, leftEndPath);
				this.Context.DrawPath(pen, rightEndPath);
				this.Context.DrawPath(pen, leftCurlPath);
				this.Context.DrawPath(pen, rightCurlPath);
			}
			// Text is painted after both fill and stroke.
			base.DrawText();
		}

		/// <summary>
		/// Part 0 is the body, 1 the end at x, 2 the end at x+width, 3 the curl near x, and any
		/// other value the curl near x+width. The fields are rewritten on every call, so each piece
		/// sees the same values only while the adjust values are unchanged.
		/// </summary>
		internal GraphicsPath BuildScrollPath(float x, float y, float width, float height, int part)
		{
			GraphicsPath path = new GraphicsPath();
			if (this.Shape.adjustValues != null)
			{
				// A list holding one value keeps the default half-width.
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					this.rollHeight = this.Shape.Height * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
					this.bodyHalfWidth = this.Shape.adjustValues.Values.Count > 1 ? this.Shape.Width / 2f * Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f : this.Shape.Width / 2f * 50000f / 100000f;
				}
				else
				{
					this.rollHeight = this.Shape.Height * 16667f / 100000f;
					this.bodyHalfWidth = this.Shape.Width / 2f * 50000f / 100000f;
				}
			}
			else
			{
				this.rollHeight = this.Shape.Height * 16667f / 100000f;
				this.bodyHalfWidth = this.Shape.Width / 2f * 50000f / 100000f;
			}
			// With width 200 and bodyHalfWidth 50, inset is 50, so the body occupies x+50 to
			// x+150. The fields scale with the Shape's size and these offsets with the arguments;
			// Draw passes the Shape's values, so the two match.
			float inset = width / 2f - this.bodyHalfWidth;
			float bodyTop = height - this.rollHeight;
			// This reduces to rollHeight whenever height equals Shape.Height. For example, 120
			// gives bodyTop ≈ 100 and bandHeight ≈ 20.
			float bandHeight = height - bodyTop;
			if (part == 0)
			{
				// The corner arcs are 0.0555·width by bandHeight/2, so the straight runs begin and
				// end 0.0277·width in from the arc's edge.
				path.AddArc(x + inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 180f, 90f);
				path.AddLine(x + inset + 0.0277f * width, y + bodyTop, x + width - 0.0277f * width - inset, y + bodyTop);
				path.AddArc(x + width - 0.0555f * width - inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, -90f, 90f);
				// Starting a new figure leaves the bottom edge unconnected to the right side, top
				// edge and left side that follow.
				path.StartFigure();
				path.AddLine(x + width - inset, y + height - 3f * bandHeight / 4f, x + width - inset, y + bandHeight / 4f);
				path.AddArc(x + width - 0.0555f * width - inset, y, 0.0555f * width, bandHeight / 2f, 0f, -90f);
				path.AddLine(x + width - inset - 0.0277f * width, y, x + inset + 0.0277f * width, y);
				path.AddArc(x + inset, y, 0.0555f * width, bandHeight / 2f, 270f, -90f);
				path.AddLine(x + inset, y + bandHeight / 4f, x + inset, y + height - 3f * bandHeight / 4f);
			}
			else if (part == 1)
			{
				// From the outer edge at x to the body, down the side, through two arcs, then a
				// notch reaching to 0.125·width; CloseFigure seals the shape.
				path.AddLine(x, y + bandHeight, x + inset, y + bandHeight);
				path.AddLine(x + inset, y + bandHeight, x + inset, y + height - 3f * bandHeight / 4f);
				path.AddArc(x + inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 180f, -90f);
				path.AddLine(x + inset + 0.0277f * width, y + height - bandHeight / 2f, x + inset + 0.1f * width, y + height - bandHeight / 2f);
				path.AddArc(x + inset + 0.0722f * width, y + bodyTop + bandHeight / 2f, 0.0555f * width, bandHeight / 2f, 270f, 180f);
				path.AddLine(x, y + height, x + 0.125f * width, y + bandHeight + bodyTop / 2f);
				path.AddLine(x + 0.125f * width, y + bandHeight + bodyTop / 2f, x, y + bandHeight);
				path.CloseFigure();
			}
			else if (part == 2)
			{
				// This mirrors part 1 about the vertical centre, with the notch reaching in to
				// 0.875·width.
				path.AddLine(x + width, y + bandHeight, x + width - inset, y + bandHeight);
				path.AddLine(x + width - inset, y + bandHeight, x + width - inset, y + height - 3f * bandHeight / 4f);
				path.AddArc(x + width - 0.0555f * width - inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 0f, 90f);
				path.AddArc(x + width - inset - 0.1277f * width, y + bodyTop + bandHeight / 2f, 0.0555f * width, bandHeight / 2f, 270f, -180f);
				path.AddLine(x + width, y + height, x + 0.875f * width, y + bandHeight + bodyTop / 2f);
				path.AddLine(x + 0.875f * width, y + bandHeight + bodyTop / 2f, x + width, y + bandHeight);
				path.CloseFigure();
			}
			else if (part == 3)
			{
				// An arc pair and an L of two lines form two open figures, separated by
				// StartFigure.
				path.AddArc(x + inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 270f, -180f);
				path.AddArc(x + inset + 0.0722f * width, y + bodyTop + bandHeight / 2f, 0.0555f * width, bandHeight / 2f, 270f, 90f);
				path.StartFigure();
				path.AddLine(x + inset + 0.1277f * width, y + height - bandHeight / 4f, x + inset + 0.1277f * width, y + bodyTop);
				path.AddLine(x + inset + 0.1277f * width, y + bodyTop, x + inset + 0.0277f * width, y + bodyTop);
			}
			else
			{
				// Part 4, or any index above 3, ends up here and produces the curl near x+width.
				path.AddArc(x + width - 0.0555f * width - inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 270f, 180f);
				path.AddArc(x + width - inset - 0.1277f * width, y + bodyTop + bandHeight / 2f, 0.0555f * width, bandHeight / 2f, 270f, -90f);
				path.StartFigure();
				path.AddLine(x + width - inset - 0.1277f * width, y + height - bandHeight / 4f, x + width - inset - 0.1277f * width, y + bodyTop);
				path.AddLine(x + width - inset - 0.1277f * width, y + bodyTop, x + width - inset - 0.0277f * width, y + bodyTop);
			}
			return path;
		}
	}
}
