/*
 * Draws a ribbon banner as five paths: a centre band, two tails and two folds, sized by up to two
 * adjust values. The constructor first installs a mirror transform on the graphics context
 * according to the flip mode. Draw gets every part from CreatePath, fills them all, strokes them
 * all, then draws the shape text. CreatePath rewrites both size fields on each call before
 * building its part.
 */
namespace Shapes
{
	using App.DrawingSurfaces;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class FlippableRibbonShape : ShapeBase
	{
		/// <summary>
		/// Half the centre band's width, rewritten by every CreatePath call.
		/// </summary>
		private float centerHalfWidth;

		private float ribbonHeight;

		internal FlippableRibbonShape(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
			// Each matrix mirrors about the shape bounds. Flip 1 maps y to Height − y, flip 3
			// mirrors both axes, and flip 4 maps x to Width − x. Flip 2 and any other value set no
			// transform.
			switch (this.info.FlipMode)
			{
			case 1:
			{
				Matrix m = new Matrix(1f, 0f, 0f, -1f, 0f, this.info.GetBounds().Height);
				this.graphics.SetTransform(m);
				break;
			}
			case 2:
				break;
			case 3:
			{
				Matrix m = new Matrix(-1f, 0f, 0f, -1f, this.info.GetBounds().Width, this.info.GetBounds().Height);
				this.graphics.SetTransform(m);
				break;
			}
			case 4:
			{
				Matrix m = new Matrix(-1f, 0f, 0f, 1f, this.info.GetBounds().Width, 0f);
				this.graphics.SetTransform(m);
				break;
			}
			default:
				break;
			}
		}

		internal override void Draw()
		{
			float x = this.info.X;
			float y = this.info.Y;
			float width = this.info.Width;
			float height = this.info.Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			GeometryHelper.CreateFillBrush(this.info.Fill, graphicsPath);
			Pen line = GeometryHelper.CreateLinePen(this.info.Line);
			// Parts 0 to 4 are the centre band, left tail, right tail, left fold and right fold.
			// The folds get a shaded brush built with factor 0.8 instead of the plain fill brush.
			GraphicsPath centerPath = this.CreatePath(x, y, width, height, 0);
			Brush centerBrush = GeometryHelper.CreateFillBrush(this.info.Fill, centerPath);
			GraphicsPath leftPath = this.CreatePath(x, y, width, height, 1);
			Brush leftBrush = GeometryHelper.CreateFillBrush(this.info.Fill, leftPath);
			GraphicsPath rightPath = this.CreatePath(x, y, width, height, 2);
			Brush rightBrush = GeometryHelper.CreateFillBrush(this.info.Fill, rightPath);
			GraphicsPath leftFoldPath = this.CreatePath(x, y, width, height, 3);
			Brush leftFoldBrush = GeometryHelper.CreateShadedBrush(this.info.Fill, leftFoldPath, 0.8f, 0f);
			GraphicsPath rightFoldPath = this.CreatePath(x, y, width, height, 4);
			Brush rightFoldBrush = GeometryHelper.CreateShadedBrush(this.info.Fill, rightFoldPath, 0.8f, 0f);
			// All fills come before any stroke, so no fill covers an outline. The folds are
			// painted after the tails, so where they overlap the fold shows.
			if (!this.info.Fill.IsNoFill())
			{
				this.graphics.FillPath(centerBrush, centerPath);
				this.graphics.FillPath(leftBrush, leftPath);
				this.graphics.FillPath(rightBrush, rightPath);
				this.graphics.FillPath(leftFoldBrush, leftFoldPath);
				this.graphics.FillPath(rightFoldBrush, rightFoldPath);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawPath(line, centerPath);
				this.graphics.DrawPath(line, leftPath);
				this.graphics.DrawPath(line, rightPath);
				this.graphics.DrawPath(line, leftFoldPath);
				this.graphics.DrawPath(line, rightFoldPath);
			}
			base.DrawText();
		}

		internal GraphicsPath CreatePath(float x, float y, float width, float height, int part)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Adjust values are divided by 21600. The first scales the band height. The second is
			// subtracted from 21600 before scaling a third of the width, so 2847 gives the same
			// centre width as the 18753 default.
			if (this.info.adjustValues.Values.Count == 2)
			{
				this.ribbonHeight = this.info.Height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				this.centerHalfWidth = this.info.Width / 3f * Convert.ToSingle(21600f - ((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
			}
			else if (this.info.adjustValues.Values.Count == 1)
			{
				// A single value sets only the size its property id selects; the other keeps its
				// default.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					this.ribbonHeight = this.info.Height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				}
				else
				{
					this.ribbonHeight = this.info.Height * 5452f / 21600f;
				}
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
				{
					this.centerHalfWidth = this.info.Width / 3f * Convert.ToSingle(21600f - ((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				}
				else
				{
					this.centerHalfWidth = this.info.Width / 3f * 18753f / 21600f;
				}
			}
			else
			{
				// With the defaults, a shape 216 high and 300 wide gets ribbonHeight = 54.52 and
				// centerHalfWidth = 100 × 18753 / 21600 ≈ 86.82.
				this.ribbonHeight = this.info.Height * 5452f / 21600f;
				this.centerHalfWidth = this.info.Width / 3f * 18753f / 21600f;
			}
			// The sizes come from info, but the geometry uses the parameters. In the example,
			// inset = 150 − 86.82 = 63.18, and band works out equal to ribbonHeight, 54.52.
			float inset = width / 2f - this.centerHalfWidth;
			float bandTop = height - this.ribbonHeight;
			float band = height - bandTop;
			if (part == 0)
			{
				// Corner arcs are 0.0555 of the width wide and band / 2 high. The first figure is
				// the band's edge at bandTop with rounded ends.
				graphicsPath.AddArc(x + inset, y + bandTop, 0.0555f * width, band / 2f, 180f, 90f);
				graphicsPath.AddLine(x + inset + 0.0277f * width, y + bandTop, x + width - 0.0277f * width - inset, y + bandTop);
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y + bandTop, 0.0555f * width, band / 2f, -90f, 90f);
				// A separate open figure traces the right side up, the rounded top edge and the
				// left side down.
				graphicsPath.StartFigure();
				graphicsPath.AddLine(x + width - inset, y + height - 3f * band / 4f, x + width - inset, y + band / 4f);
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y, 0.0555f * width, band / 2f, 0f, -90f);
				graphicsPath.AddLine(x + width - inset - 0.0277f * width, y, x + inset + 0.0277f * width, y);
				graphicsPath.AddArc(x + inset, y, 0.0555f * width, band / 2f, 270f, -90f);
				graphicsPath.AddLine(x + inset, y + band / 4f, x + inset, y + height - 3f * band / 4f);
			}
			else if (part == 1)
			{
				// The left tail runs in from the left edge and down the band side. It curls under
				// the band through two arcs, then meets the notch point at 0.125 of the width
				// before CloseFigure returns to the start.
				graphicsPath.AddLine(x, y + band, x + inset, y + band);
				graphicsPath.AddLine(x + inset, y + band, x + inset, y + height - 3f * band / 4f);
				graphicsPath.AddArc(x + inset, y + bandTop, 0.0555f * width, band / 2f, 180f, -90f);
				graphicsPath.AddLine(x + inset + 0.0277f * width, y + height - band / 2f, x + inset + 0.1f * width, y + height - band / 2f);
				graphicsPath.AddArc(x + inset + 0.0722f * width, y + bandTop + band / 2f, 0.0555f * width, band / 2f, 270f, 180f);
				graphicsPath.AddLine(x, y + height, x + 0.125f * width, y + band + bandTop / 2f);
				graphicsPath.AddLine(x + 0.125f * width, y + band + bandTop / 2f, x, y + band);
				graphicsPath.CloseFigure();
			}
			else if (part == 2)
			{
				// The right tail mirrors part 1 about the vertical centre, with its notch at 0.875
				// of the width.
				graphicsPath.AddLine(x + width, y + band, x + width - inset, y + band);
				graphicsPath.AddLine(x + width - inset, y + band, x + width - inset, y + height - 3f * band / 4f);
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y + bandTop, 0.0555f * width, band / 2f, 0f, 90f);
				graphicsPath.AddArc(x + width - inset - 0.1277f * width, y + bandTop + band / 2f, 0.0555f * width, band / 2f, 270f, -180f);
				graphicsPath.AddLine(x + width, y + height, x + 0.875f * width, y + band + bandTop / 2f);
				graphicsPath.AddLine(x + 0.875f * width, y + band + bandTop / 2f, x + width, y + band);
				graphicsPath.CloseFigure();
			}
			else if (part == 3)
			{
				// Folds stay open figures: the curl arcs, then an L rising from the fold bottom to
				// bandTop and back to the band corner.
				graphicsPath.AddArc(x + inset, y + bandTop, 0.0555f * width, band / 2f, 270f, -180f);
				graphicsPath.AddArc(x + inset + 0.0722f * width, y + bandTop + band / 2f, 0.0555f * width, band / 2f, 270f, 90f);
				graphicsPath.StartFigure();
				graphicsPath.AddLine(x + inset + 0.1277f * width, y + height - band / 4f, x + inset + 0.1277f * width, y + bandTop);
				graphicsPath.AddLine(x + inset + 0.1277f * width, y + bandTop, x + inset + 0.0277f * width, y + bandTop);
			}
			else
			{
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y + bandTop, 0.0555f * width, band / 2f, 270f, 180f);
				graphicsPath.AddArc(x + width - inset - 0.1277f * width, y + bandTop + band / 2f, 0.0555f * width, band / 2f, 270f, -90f);
				graphicsPath.StartFigure();
				graphicsPath.AddLine(x + width - inset - 0.1277f * width, y + height - band / 4f, x + width - inset - 0.1277f * width, y + bandTop);
				graphicsPath.AddLine(x + width - inset - 0.1277f * width, y + bandTop, x + width - inset - 0.0277f * width, y + bandTop);
			}
			return graphicsPath;
		}
	}
}
