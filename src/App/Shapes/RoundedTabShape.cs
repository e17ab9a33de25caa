/*
 * Builds a bent arrow with a rounded elbow: a shaft runs along one side edge, curves through a
 * quarter turn and runs sideways into a triangular head. CreatePath derives four lengths from the
 * shorter side, then traces one of four mirrored outlines chosen by FlipMode. Arcs form the outer
 * and inner bend, lines form the shaft and head, and the figure is closed at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class RoundedTabShape : ShapeRenderer
	{
		internal RoundedTabShape(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float adjust1 = 0f;
			float adjust2 = 0f;
			float adjust3 = 0f;
			float adjust4 = 0f;
			float minSide = Math.Min(width, height);
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Adjustment values are in thousandths of a percent of the shorter side, so
					// 50000 gives half of minSide; values missing from a
					// shorter list keep their defaults.
					adjust1 = minSide * (Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f);
					adjust2 = this.Shape.adjustValues.Values.Count > 1 ? minSide * Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f : minSide * 0.25f;
					adjust3 = this.Shape.adjustValues.Values.Count > 2 ? minSide * Convert.ToSingle(this.Shape.adjustValues.Values[2]) / 100000f : minSide * 0.25f;
					adjust4 = this.Shape.adjustValues.Values.Count > 3 ? minSide * Convert.ToSingle(this.Shape.adjustValues.Values[3]) / 100000f : minSide * 0.4375f;
				}
				else
				{
					adjust1 = minSide * 0.2383f;
					adjust2 = minSide * 0.25f;
					adjust3 = minSide * 0.25f;
					adjust4 = minSide * 0.4375f;
				}
			}
			else
			{
				adjust1 = minSide * 0.2383f;
				adjust2 = minSide * 0.25f;
				adjust3 = minSide * 0.25f;
				adjust4 = minSide * 0.4375f;
			}
			// adjust1 is the shaft thickness, adjust2 half the head height, adjust3 the head
			// length and adjust4 the outer bend radius. The inner radius is positive only while
			// adjust1 < adjust4. For minSide 100 with defaults, shaftWidth is 23.83 and
			// innerRadius is 19.92.
			float shaftWidth = adjust1;
			float bendSize = adjust4;
			float headLength = adjust3;
			float headHalf = adjust2;
			float outerRadius = bendSize;
			float innerRadius = bendSize - shaftWidth;
			// Centres the shaft band on the head's midline: with the defaults it spans 13.085 to
			// 36.915 around headHalf 25.
			float shaftOffset = headHalf - shaftWidth / 2f;
			GraphicsPath path = new GraphicsPath();
			switch (this.Shape.FlipMode)
			{
				// Shaft on the left edge, head at the top right pointing right; the outer arc runs
				// from the left side up to its top at x+bendSize, where the shaft line begins.
				case 1:
					path.AddArc(x, y + shaftOffset, 2f * outerRadius, 2f * outerRadius, 180f, 90f);
					path.AddLine(x + bendSize, y + shaftOffset, x + (width - headLength), y + shaftOffset);
					path.AddLine(x + (width - headLength), y + shaftOffset, x + (width - headLength), y);
					path.AddLine(x + (width - headLength), y, x + width, y + headHalf);
					path.AddLine(x + width, y + headHalf, x + (width - headLength), y + 2f * headHalf);
					// This line starts above where the head edge ended, so GraphicsPath joins the
					// two with a straight segment back up to the shaft's lower edge.
					path.AddLine(x + (width - headLength), y + headHalf + shaftWidth / 2f, x + bendSize, y + 2f * headHalf - shaftOffset);
					// The negative sweep runs from the arc's top round to its left side, ending on
					// the shaft's inner edge at x+shaftWidth.
					path.AddArc(x + shaftWidth, y + headHalf + shaftWidth / 2f, 2f * innerRadius, 2f * innerRadius, 270f, -90f);
					// CloseFigure then joins (x, y+height) back up to the start of the outer arc.
					path.AddLine(x + shaftWidth, y + height, x, y + height);
					break;
				// Case 2 flips case 1 top to bottom, case 3 flips it both ways and case 4 flips it
				// left to right, each in the same order of arc, head, inner arc and base edge.
				case 2:
					path.AddArc(x, y + height - shaftOffset - 2f * outerRadius, 2f * outerRadius, 2f * outerRadius, 180f, -90f);
					path.AddLine(x + bendSize, y + height - shaftOffset, x + (width - headLength), y + height - shaftOffset);
					path.AddLine(x + (width - headLength), y + height - shaftOffset, x + (width - headLength), y + height);
					path.AddLine(x + (width - headLength), y + height, x + width, y + height - headHalf);
					path.AddLine(x + width, y + height - headHalf, x + (width - headLength), y + height - 2f * headHalf);
					path.AddLine(x + (width - headLength), y + height - adjust1 - shaftOffset, x + bendSize, y + height - adjust1 - shaftOffset);
					path.AddArc(x + shaftWidth, y + height - adjust1 - shaftOffset - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 90f, 90f);
					path.AddLine(x + shaftWidth, y, x, y);
					break;
				case 3:
					path.AddArc(x + width - 2f * outerRadius, y + height - shaftOffset - 2f * outerRadius, 2f * outerRadius, 2f * outerRadius, 0f, 90f);
					path.AddLine(x + width - bendSize, y + height - shaftOffset, x + headLength, y + height - shaftOffset);
					path.AddLine(x + headLength, y + height - shaftOffset, x + headLength, y + height);
					path.AddLine(x + headLength, y + height, x, y + height - headHalf);
					path.AddLine(x, y + height - headHalf, x + headLength, y + height - 2f * headHalf);
					path.AddLine(x + headLength, y + height - adjust1 - shaftOffset, x + width - bendSize, y + height - adjust1 - shaftOffset);
					path.AddArc(x + width - shaftWidth - 2f * innerRadius, y + height - adjust1 - shaftOffset - 2f * innerRadius, 2f * innerRadius, 2f * innerRadius, 90f, -90f);
					path.AddLine(x + width - shaftWidth, y, x + width, y);
					break;
				case 4:
					path.AddArc(x + width - 2f * outerRadius, y + shaftOffset, 2f * outerRadius, 2f * outerRadius, 0f, -90f);
					path.AddLine(x + width - bendSize, y + shaftOffset, x + headLength, y + shaftOffset);
					path.AddLine(x + headLength, y + shaftOffset, x + headLength, y);
					path.AddLine(x + headLength, y, x, y + headHalf);
					path.AddLine(x, y + headHalf, x + headLength, y + 2f * headHalf);
					path.AddLine(x + headLength, y + adjust1 + shaftOffset, x + width - bendSize, y + adjust1 + shaftOffset);
					path.AddArc(x + width - shaftWidth - 2f * innerRadius, y + adjust1 + shaftOffset, 2f * innerRadius, 2f * innerRadius, 270f, 90f);
					path.AddLine(x + width - shaftWidth, y + height, x + width, y + height);
					break;
			}
			path.CloseFigure();
			return path;
		}
	}
}
