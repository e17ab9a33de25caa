/*
 * Builds the outline of a rectangular box with an arrow growing out of one side, as a single
 * eleven-point polygon. CreatePath reads up to four adjust values from the shape info. It divides
 * each by 21600 to get a fraction of the shape's width or height, and uses a fixed default for any
 * value that is not supplied. These become the box width, the body inset, the head inset and the
 * head base. The points are then laid out with the arrow pointing right for FlipMode 1 or 2, or
 * left for 3 or 4. The origin comes from Left and Top and the size from info.GetBounds(), not from
 * the bounds argument.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{

	internal class ArrowPathGeometry : ShapeBase
	{
		internal ArrowPathGeometry(App.DrawingSurfaces.IGraphicsContext context, float offsetX, float offsetY, ShapeInfo info)
			: base(context, offsetX, offsetY, info)
		{
		}

		/// <summary>
		/// Each call builds a new GraphicsPath holding one polygon, or an empty path when FlipMode
		/// is outside 1 to 4.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = Left;
			float y = Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			float bodyTop = 0f;
			float headHalfHeight = 0f;
			float headTop = 0f;
			float headLength = 0f;
			float boxEdge = 0f;
			float headBase = 0f;
			float boxWidth = 0f;
			float bodyHeight = 0f;
			float boxAdjust = 0f;
			float headAdjust = 0f;
			float headBaseAdjust = 0f;
			float bodyAdjust = 0f;
			// Adjust values are matched to four slots by property id: 327 sets the box width and
			// 329 the head base, both as fractions of width, while 328 sets the head inset and 330
			// the body inset, as fractions of height; a slot with no value keeps its default
			// fraction.
			switch (this.info.adjustValues.Values.Count)
			{
				// Reached for zero values and for more than four, so every slot takes its default;
				// with width 200 and height 100 this gives boxAdjust 132.35, headAdjust 24.23,
				// headBaseAdjust 167.65 and bodyAdjust 36.60.
				default:
					boxAdjust = width * 14294f / 21600f;
					headAdjust = height * 5233f / 21600f;
					headBaseAdjust = width * 18106f / 21600f;
					bodyAdjust = height * 7905f / 21600f;
					break;
				// A single value is routed by its id; if the id is none of 327 to 330, no branch
				// runs and all four adjusts stay 0, so the outline degenerates to a full-height
				// triangle.
				case 1:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 329)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 330)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					}
					break;
				// Two values must appear in ascending id order, for example 327 then 329; the same
				// ids in reverse order match no branch and leave every adjust at 0.
				case 2:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					}
					break;
				// Three values must likewise be in ascending id order, and the one id left out
				// keeps its default.
				case 3:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 329)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
						bodyAdjust = height * 7905f / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						headBaseAdjust = width * 18106f / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
					{
						boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
						headAdjust = height * 5233f / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
					{
						boxAdjust = width * 14294f / 21600f;
						headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
						headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
						bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
					}
					break;
				// With four values the ids are not checked: position alone decides, so Values[0]
				// is taken as the box width, [1] the head inset, [2] the head base and [3] the
				// body inset.
				case 4:
					boxAdjust = width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					headAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					headBaseAdjust = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
					bodyAdjust = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[3]).Value) / 21600f;
					break;
			}
			// These steps lead back to the adjusts: bodyTop ends up equal to bodyAdjust, headTop
			// to headAdjust, headBase to headBaseAdjust and boxWidth to boxAdjust; for height 100
			// and bodyAdjust 36.60, bodyHeight is 26.80 and bodyTop is 50 - 13.40 = 36.60.
			bodyHeight = height - 2f * bodyAdjust;
			headHalfHeight = height / 2f - headAdjust;
			// headLength is the distance from the head base to the right edge; the left-pointing
			// layout uses it as the head base measured from the left, which mirrors the
			// right-pointing one.
			headLength = width - headBaseAdjust;
			boxEdge = boxAdjust;
			boxWidth = boxEdge;
			headBase = width - headLength;
			headTop = height / 2f - headHalfHeight;
			bodyTop = height / 2f - bodyHeight / 2f;
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[11];
			// FlipMode 1 and 2 share one layout, as do 3 and 4; any other value adds nothing, so
			// the returned path is empty.
			switch (this.info.FlipMode)
			{
				case 1:
				case 2:
					// Clockwise from the top-left: the box spans the full height from x to
					// x+boxWidth, the body runs between the insets to headBase, and the head
					// widens to headTop before meeting at the tip on the right edge at mid-height.
					points[0] = new PointF(x, y);
					points[1] = new PointF(x + boxWidth, y);
					points[2] = new PointF(x + boxWidth, y + bodyTop);
					points[3] = new PointF(x + headBase, y + bodyTop);
					points[4] = new PointF(x + headBase, y + headTop);
					points[5] = new PointF(x + width, y + height / 2f);
					points[6] = new PointF(x + headBase, y + height - headTop);
					points[7] = new PointF(x + headBase, y + height - bodyTop);
					points[8] = new PointF(x + boxWidth, y + height - bodyTop);
					points[9] = new PointF(x + boxWidth, y + height);
					points[10] = new PointF(x, y + height);
					graphicsPath.AddPolygon(points);
					break;
				case 3:
				case 4:
					// Mirror image of the layout above: the box hugs the right edge, the body runs
					// left to x+headLength, and the tip sits on the left edge at mid-height.
					points[0] = new PointF(x + width - boxWidth, y);
					points[1] = new PointF(x + width, y);
					points[2] = new PointF(x + width, y + height);
					points[3] = new PointF(x + width - boxWidth, y + height);
					points[4] = new PointF(x + width - boxWidth, y + height - bodyTop);
					points[5] = new PointF(x + headLength, y + height - bodyTop);
					points[6] = new PointF(x + headLength, y + height - headTop);
					points[7] = new PointF(x, y + height / 2f);
					points[8] = new PointF(x + headLength, y + headTop);
					points[9] = new PointF(x + headLength, y + bodyTop);
					points[10] = new PointF(x + width - boxWidth, y + bodyTop);
					graphicsPath.AddPolygon(points);
					break;
			}
			return graphicsPath;
		}
	}
}
