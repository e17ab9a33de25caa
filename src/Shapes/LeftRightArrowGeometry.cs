/*
 * Builds a closed polygon for a horizontal arrow with a head at each end and a rectangular block
 * in the centre that spans the full height, positioned by bounds including X and Y. Four insets,
 * each a fraction of 21600 of the width or height, are taken from adjust values or from fixed
 * defaults. These become the shaft thickness, head rise, head length and block width. Eighteen
 * points around the outline are then added as one polygon, which the caller owns.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	/// <summary>
	/// Keeps no state of its own: every size comes from the inherited info and from the bounds
	/// passed to CreatePath.
	/// </summary>
	internal class LeftRightArrowGeometry : ShapeBase
	{
		internal LeftRightArrowGeometry(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// All eight locals start at 0f. The four insets keep that 0f when the count is 2 or 3
			// and no tag combination below matches.
			float barHeight = 0f;
			float headRise = 0f;
			float headLength = 0f;
			float barWidth = 0f;
			float barInsetX = 0f;
			float headInsetY = 0f;
			float headAdjust = 0f;
			float barInsetY = 0f;
			// Points 0 and 9 are the tips on the centre line, 1 to 8 lie above it, and 10 to 17
			// mirror them below.
			PointF[] points = new PointF[18];
			// The number of stored adjust values picks the branch. Each value's GetPropertyId tag (327
			// to 330) decides which of the four insets it replaces, and any inset without a value
			// keeps its default.
			switch (info.adjustValues.Values.Count)
			{
			// Applies with zero values or with five or more. For a 216 by 216 box, barInsetX = 55,
			// headInsetY = 52, headAdjust = 26.3 and barInsetY = 81.93.
			default:
				barInsetX = bounds.Width * (5500f / 21600f);
				headInsetY = bounds.Height * 5200f / 21600f;
				headAdjust = bounds.Width * 2630f / 21600f;
				barInsetY = bounds.Height * 8193f / 21600f;
				break;
			// A single value goes to barInsetX for tag 327, headInsetY for 328, headAdjust for
			// 329, and barInsetY for any other tag.
			case 1:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 329)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
				}
				break;
			// Pairs are matched only in ascending tag order, with the first value taking the lower
			// tag. A descending pair, a repeated tag or a tag outside 327 to 330 matches no
			// branch.
			case 2:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				}
				break;
			// Only the four ascending triples are recognised. Any other order or set of tags
			// leaves all four insets at 0f.
			case 3:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 329)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
					barInsetY = bounds.Height * 8193f / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * 5200f / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (5500f / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				}
				else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					headAdjust = bounds.Width * 2630f / 21600f;
					barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				}
				break;
			// Four values are assigned by position alone, without reading their tags: barInsetX,
			// headInsetY, headAdjust, then barInsetY.
			case 4:
				barInsetX = bounds.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
				headInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				headAdjust = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				barInsetY = bounds.Height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[3]).Value) / 21600f;
				break;
			}
			// Continuing the 216 example: barHeight = 52.14, headRise = 108 - 52 = 56, headLength
			// = 26.3 and barWidth = 106. The shaft spans y 81.93 to 134.07, the head corners reach
			// y 52 and 164, and the block spans x 55 to 161.
			barHeight = bounds.Height - barInsetY * 2f;
			headRise = bounds.Height / 2f - headInsetY;
			headLength = headAdjust;
			barWidth = bounds.Width - barInsetX * 2f;
			// The outline runs clockwise on screen from the left tip: the head's upper corner, the
			// shaft's top edge, up the block's left side, across the top, down to the shaft, out
			// to the right head and its tip, then back along the mirrored bottom.
			points[0] = new PointF(bounds.X, bounds.Y + bounds.Height / 2f);
			points[1] = new PointF(bounds.X + headLength, bounds.Y + bounds.Height / 2f - headRise);
			points[2] = new PointF(bounds.X + headLength, bounds.Y + bounds.Height / 2f - barHeight / 2f);
			// (bounds.Width - barWidth) / 2 equals barInsetX, which centres the block
			// horizontally.
			points[3] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f, bounds.Y + bounds.Height / 2f - barHeight / 2f);
			points[4] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f, bounds.Y);
			points[5] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f + barWidth, bounds.Y);
			points[6] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f + barWidth, bounds.Y + bounds.Height / 2f - barHeight / 2f);
			// Points 7 and 8 mirror points 2 and 1 about the vertical centre, measured from the
			// right edge.
			points[7] = new PointF(bounds.X + bounds.Width - headLength, bounds.Y + bounds.Height / 2f - barHeight / 2f);
			points[8] = new PointF(bounds.X + bounds.Width - headLength, bounds.Y + bounds.Height / 2f - headRise);
			points[9] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f);
			points[10] = new PointF(bounds.X + bounds.Width - headLength, bounds.Y + bounds.Height / 2f + headRise);
			points[11] = new PointF(bounds.X + bounds.Width - headLength, bounds.Y + bounds.Height / 2f - barHeight / 2f + barHeight);
			points[12] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f + barWidth, bounds.Y + bounds.Height / 2f - barHeight / 2f + barHeight);
			points[13] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f + barWidth, bounds.Y + bounds.Height);
			points[14] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f, bounds.Y + bounds.Height);
			points[15] = new PointF(bounds.X + (bounds.Width - barWidth) / 2f, bounds.Y + bounds.Height / 2f - barHeight / 2f + barHeight);
			points[16] = new PointF(bounds.X + headLength, bounds.Y + bounds.Height / 2f - barHeight / 2f + barHeight);
			points[17] = new PointF(bounds.X + headLength, bounds.Y + bounds.Height / 2f + headRise);
			// AddPolygon adds all eighteen points as one figure and closes it, so no final line or
			// CloseFigure call is needed.
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
