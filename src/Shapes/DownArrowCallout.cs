/*
 * Builds a callout outline as a single 17-vertex polygon fitted to the given bounds. Up to three
 * adjust values from the shape info give a box measure, a shaft measure and a head measure. Each
 * is read as a fraction of 21600 of the width or height, with fixed defaults for any not supplied.
 * These measures become insets that place the vertices, and FlipMode chooses between two layouts
 * that mirror each other top to bottom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class DownArrowCallout : ShapeBase
	{
		internal DownArrowCallout(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float shaftWidth = 0f;
			float headOffset = 0f;
			float boxInset = 0f;
			float adjustBox = 0f;
			float adjustShaft = 0f;
			float adjustHead = 0f;
			// The number of adjust values decides which measures come from the shape and which
			// keep their defaults; a count of zero or above three uses the defaults for all three.
			switch (this.info.adjustValues.Values.Count)
			{
			case 1:
				// With one value, property id 327 sets the box measure, 328 sets the shaft
				// measure, and any other id sets the head measure, which is scaled by height
				// rather than width.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					adjustBox = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					adjustShaft = width * 8661f / 21600f;
					adjustHead = height * 6221f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
				{
					adjustBox = width * 6444f / 21600f;
					adjustShaft = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					adjustHead = height * 6221f / 21600f;
				}
				else
				{
					adjustBox = width * 6444f / 21600f;
					adjustShaft = width * 8661f / 21600f;
					adjustHead = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				}
				break;
			case 2:
				// With two values, only the id pairs 327/328, 327/329 and 328/329, in that order,
				// are recognised; any other pair leaves all three measures at zero.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328)
				{
					adjustBox = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					adjustShaft = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					adjustHead = height * 6221f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					adjustBox = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					adjustShaft = width * 8661f / 21600f;
					adjustHead = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					adjustBox = width * 6444f / 21600f;
					adjustShaft = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					adjustHead = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				}
				break;
			case 3:
				// Three values are taken by position, without checking their property ids.
				adjustBox = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				adjustShaft = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				adjustHead = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				break;
			default:
				adjustBox = width * 6444f / 21600f;
				adjustShaft = width * 8661f / 21600f;
				adjustHead = height * 6221f / 21600f;
				break;
			}
			// For a 21600 by 21600 bound with defaults: shaftWidth = 21600 − 2·8661 = 4278,
			// boxInset = 10800 − 6444 = 4356, headOffset = 6221, headInset = 4579, halfShaft =
			// 2139, shaftOffset = 4082 and shaftInset = 8661. In general shaftInset works out
			// equal to the shaft measure.
			shaftWidth = width - adjustShaft * 2f;
			headOffset = adjustHead;
			boxInset = (width - adjustBox * 2f) / 2f;
			// headInset mixes axes: it subtracts the height-scaled head offset from half the
			// width.
			float headInset = width / 2f - headOffset;
			float boxEdge = boxInset;
			float halfShaft = shaftWidth / 2f;
			float shaftOffset = headOffset - shaftWidth / 2f;
			float shaftInset = width / 2f - halfShaft;
			PointF[] points = new PointF[17];
			// Modes 1 and 4 put the centre peak on the top edge at point 1, and the side points on
			// the right and left edges at points 7 and 12. A FlipMode outside 1 to 4 leaves every
			// vertex at (0,0).
			if (this.info.FlipMode == 1 || this.info.FlipMode == 4)
			{
				points[0] = new PointF(x + headInset, y + boxEdge);
				points[1] = new PointF(x + width / 2f, y);
				points[2] = new PointF(x + width - headInset, y + boxEdge);
				points[3] = new PointF(x + width - shaftInset, y + boxEdge);
				points[4] = new PointF(x + width - shaftInset, y + height - shaftOffset - halfShaft * 2f);
				points[5] = new PointF(x + width - boxEdge, y + height - shaftOffset - halfShaft * 2f);
				points[6] = new PointF(x + width - boxEdge, y + height - headOffset * 2f);
				points[7] = new PointF(x + width, y + height - shaftOffset - halfShaft);
				points[8] = new PointF(x + width - boxEdge, y + height);
				points[9] = new PointF(x + width - boxEdge, y + height - shaftOffset);
				points[10] = new PointF(x + boxEdge, y + height - shaftOffset);
				points[11] = new PointF(x + boxEdge, y + height);
				points[12] = new PointF(x, y + height - shaftOffset - halfShaft);
				points[13] = new PointF(x + boxEdge, y + height - headOffset * 2f);
				points[14] = new PointF(x + boxEdge, y + height - shaftOffset - halfShaft * 2f);
				points[15] = new PointF(x + shaftInset, y + height - shaftOffset - halfShaft * 2f);
				points[16] = new PointF(x + shaftInset, y + boxEdge);
			}
			else if (this.info.FlipMode == 2 || this.info.FlipMode == 3)
			{
				points[0] = new PointF(x + headInset, y + height - boxEdge);
				points[1] = new PointF(x + width / 2f, y + height);
				points[2] = new PointF(x + width - headInset, y + height - boxEdge);
				points[3] = new PointF(x + width - shaftInset, y + height - boxEdge);
				points[4] = new PointF(x + width - shaftInset, y + shaftOffset + shaftWidth);
				points[5] = new PointF(x + width - boxEdge, y + shaftOffset + shaftWidth);
				points[6] = new PointF(x + width - boxEdge, y + headOffset * 2f);
				points[7] = new PointF(x + width, y + headOffset);
				points[8] = new PointF(x + width - boxEdge, y);
				points[9] = new PointF(x + width - boxEdge, y + shaftOffset);
				points[10] = new PointF(x + boxEdge, y + shaftOffset);
				points[11] = new PointF(x + boxEdge, y);
				points[12] = new PointF(x, y + headOffset);
				points[13] = new PointF(x + boxEdge, y + headOffset * 2f);
				points[14] = new PointF(x + boxEdge, y + headOffset * 2f - shaftOffset);
				points[15] = new PointF(x + shaftInset, y + headOffset * 2f - shaftOffset);
				points[16] = new PointF(x + shaftInset, y + height - boxEdge);
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
