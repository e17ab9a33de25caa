/*
 * Draws a ribbon banner from five paths: centre band, two tails and two folds, sized by up to two
 * adjust values with no flip transform. Draw asks CreatePath for each part in turn. When a fill
 * exists it fills all five, using a 0.8 shaded brush for the folds. When the line is visible it
 * strokes all five, and it always ends with the shape text. CreatePath resets both size fields
 * from info on every call before building the requested part.
 */
namespace Shapes
{
	using App.DrawingSurfaces;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class RibbonShape2 : ShapeBase
	{
		/// <summary>
		/// Half the centre band's width, written by each CreatePath call.
		/// </summary>
		private float centerHalfWidth;

		private float ribbonHeight;

		internal RibbonShape2(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
		}

		internal override void Draw()
		{
			float x = this.info.X;
			float y = this.info.Y;
			float width = this.info.Width;
			float height = this.info.Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			Pen line = GeometryHelper.CreateLinePen(this.info.Line);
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
			// Fills precede outlines so no stroke is covered. The folds are painted after the
			// tails, so they show where the shapes overlap.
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
			// Values are divided by 21600. Here the second scales a third of the width directly,
			// so 18753 reproduces the default: a width of 300 gives 100 × 18753 / 21600 ≈ 86.82.
			if (this.info.adjustValues.Values.Count == 2)
			{
				this.ribbonHeight = this.info.Height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				this.centerHalfWidth = this.info.Width / 3f * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
			}
			else if (this.info.adjustValues.Values.Count == 1)
			{
				// A lone value sets only the size its property id selects; the other falls back to
				// its default.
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
					this.centerHalfWidth = this.info.Width / 3f * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				}
				else
				{
					this.centerHalfWidth = this.info.Width / 3f * 18753f / 21600f;
				}
			}
			else
			{
				// The default band height for a shape 216 high is 216 × 5452 / 21600 = 54.52.
				this.ribbonHeight = this.info.Height * 5452f / 21600f;
				this.centerHalfWidth = this.info.Width / 3f * 18753f / 21600f;
			}
			// The inset is the gap from each side to the centre band: 150 − 86.82 = 63.18 for a
			// 300-wide shape. band works out equal to ribbonHeight.
			float inset = width / 2f - this.centerHalfWidth;
			float bandTop = height - this.ribbonHeight;
			float band = height - bandTop;
			// Part 0 is built as two figures. The first is the band edge at bandTop, with arcs
			// 0.0555 of the width wide and band / 2 high. The second is an open outline of the
			// sides and the rounded top.
			if (part == 0)
			{
				graphicsPath.AddArc(x + inset, y + bandTop, 0.0555f * width, band / 2f, 180f, 90f);
				graphicsPath.AddLine(x + inset + 0.0277f * width, y + bandTop, x + width - 0.0277f * width - inset, y + bandTop);
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y + bandTop, 0.0555f * width, band / 2f, -90f, 90f);
				graphicsPath.StartFigure();
				graphicsPath.AddLine(x + width - inset, y + height - 3f * band / 4f, x + width - inset, y + band / 4f);
				graphicsPath.AddArc(x + width - 0.0555f * width - inset, y, 0.0555f * width, band / 2f, 0f, -90f);
				graphicsPath.AddLine(x + width - inset - 0.0277f * width, y, x + inset + 0.0277f * width, y);
				graphicsPath.AddArc(x + inset, y, 0.0555f * width, band / 2f, 270f, -90f);
				graphicsPath.AddLine(x + inset, y + band / 4f, x + inset, y + height - 3f * band / 4f);
			}
			else if (part == 1)
			{
				// The left tail goes in from the left edge, down the band side, curls under the
				// band through two arcs, then out to the notch at 0.125 of the width. CloseFigure
				// then returns it to the start.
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
				// The right tail mirrors the left about the centre, with its notch at 0.875 of the
				// width.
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
				// bandTop and back toward the band corner.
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
