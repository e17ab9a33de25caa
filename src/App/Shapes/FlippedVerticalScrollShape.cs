/*
 * Draws a figure made of a body outline, two end pieces whose outer edges have a V notch, and two
 * small curl details. Draw builds each piece with one call to BuildFlippedScrollPath, passing a
 * part index from 0 to 4. Every call recomputes the rollHeight and bodyHalfWidth fields from the
 * adjust values before using them, so the fields hold only the result of the latest call. The path
 * geometry matches VerticalScrollShape. The difference is the Rotation that the constructor writes
 * onto the shared ShapeElement.
 */
using System;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Drawing;

namespace App.Shapes
{
	internal class FlippedVerticalScrollShape : ShapeRenderer
	{
		/// <summary>
		/// This is half the body width, taken from the second adjust value against half of
		/// Shape.Width. The default 50000 gives a quarter of the width.
		/// </summary>
		private float bodyHalfWidth;

		/// <summary>
		/// This is the height of the band at the bottom, taken from the first adjust value against
		/// Shape.Height. The default 16667 gives about one sixth of the height.
		/// </summary>
		private float rollHeight;

		internal FlippedVerticalScrollShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
			// Construction overwrites any rotation the element already held. Rotation becomes 180
			// when the shape is not flipped vertically and 0 when it is.
			if (!this.Shape.IsFlippedVertically())
			{
				this.Shape.Rotation = 180;
				return;
			}
			this.Shape.Rotation = 0;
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
			GraphicsPath bodyPath = this.BuildFlippedScrollPath(x, y, width, height, 0);
			GraphicsPath leftEndPath = this.BuildFlippedScrollPath(x, y, width, height, 1);
			GraphicsPath rightEndPath = this.BuildFlippedScrollPath(x, y, width, height, 2);
			GraphicsPath leftCurlPath = this.BuildFlippedScrollPath(x, y, width, height, 3);
			GraphicsPath rightCurlPath = this.BuildFlippedScrollPath(x, y, width, height, 4);
			// All five fills run before any stroke, so no fill covers an outline. Where pieces
			// overlap, later fills paint over earlier ones.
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
			// Text is drawn last so it sits above both the fill and the outline.
			base.DrawText();
		}

		/// <summary>
		/// The part index selects a piece: 0 is the body, 1 the end at x, 2 the end at x+width, 3
		/// the curl near x, and any other value the curl near x+width.
		/// </summary>
		public GraphicsPath BuildFlippedScrollPath(float x, float y, float width, float height, int part)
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
			// inset is the gap between each outer edge and the body. With width 200 and the
			// default half-width of 50, inset is 50 and the body spans x+50 to x+150. The fields
			// scale with the Shape's own size, while these offsets use the arguments; Draw passes
			// the Shape's values, so the two agree.
			float inset = width / 2f - this.bodyHalfWidth;
			float bodyTop = height - this.rollHeight;
			// When height equals Shape.Height, bandHeight equals rollHeight. For example, height
			// 120 with the default gives rollHeight ≈ 20, bodyTop ≈ 100 and bandHeight ≈ 20.
			float bandHeight = height - bodyTop;
			if (part == 0)
			{
				// Every corner arc is 0.0555·width wide and bandHeight/2 tall, so the straight
				// segments start and stop 0.0277·width from the arc's edge.
				path.AddArc(x + inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 180f, 90f);
				path.AddLine(x + inset + 0.0277f * width, y + bodyTop, x + width - 0.0277f * width - inset, y + bodyTop);
				path.AddArc(x + width - 0.0555f * width - inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, -90f, 90f);
				// StartFigure keeps the bottom edge and the rest of the outline as separate open
				// figures, so no line joins them.
				path.StartFigure();
				path.AddLine(x + width - inset, y + height - 3f * bandHeight / 4f, x + width - inset, y + bandHeight / 4f);
				path.AddArc(x + width - 0.0555f * width - inset, y, 0.0555f * width, bandHeight / 2f, 0f, -90f);
				path.AddLine(x + width - inset - 0.0277f * width, y, x + inset + 0.0277f * width, y);
				path.AddArc(x + inset, y, 0.0555f * width, bandHeight / 2f, 270f, -90f);
				path.AddLine(x + inset, y + bandHeight / 4f, x + inset, y + height - 3f * bandHeight / 4f);
			}
			else if (part == 1)
			{
				// This end piece runs from the outer edge at x to the body at x+inset. The last
				// two lines cut a notch reaching in to 0.125·width before CloseFigure seals the
				// piece.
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
				// The curl consists of an arc pair and an L-shaped pair of lines, kept apart as
				// two open figures by StartFigure.
				path.AddArc(x + inset, y + bodyTop, 0.0555f * width, bandHeight / 2f, 270f, -180f);
				path.AddArc(x + inset + 0.0722f * width, y + bodyTop + bandHeight / 2f, 0.0555f * width, bandHeight / 2f, 270f, 90f);
				path.StartFigure();
				path.AddLine(x + inset + 0.1277f * width, y + height - bandHeight / 4f, x + inset + 0.1277f * width, y + bodyTop);
				path.AddLine(x + inset + 0.1277f * width, y + bodyTop, x + inset + 0.0277f * width, y + bodyTop);
			}
			else
			{
				// Any part value other than 0 to 3 lands here and produces the curl near x+width.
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
