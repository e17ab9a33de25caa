/*
 * Builds the outline of a shape made of a rectangular box with a single arrow shaft and head
 * extending from it, as one 11-point polygon. Its size comes from info.GetBounds(), not from the
 * bounds argument, and its offset comes from Left and Top. CreatePath maps up to four adjust
 * values to four quantities by their property ids (327 to 330), each read as a fraction of 21600,
 * with fixed fractions as defaults. It then derives the outline measurements and places the box on
 * the left or right according to FlipMode.
 */
namespace Shapes
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using App.DrawingSurfaces;

	/// <summary>
	/// Box-and-arrow shape whose only geometry logic is the CreatePath override.
	/// </summary>
	internal class CrossArrowShape : ShapeBase
	{
		internal CrossArrowShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// The bounds parameter is not read here. All measurements come from the shape info's own
		/// bounds.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float left = this.Left;
			float top = this.Top;
			// GetBounds() is called twice, once for the width and once for the height.
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			float shaftHeight = 0f;
			float headHalfHeight = 0f;
			float headLength = 0f;
			float boxWidth = 0f;
			float boxOffset = 0f;
			float headBaseX = 0f;
			float headTop = 0f;
			float shaftTop = 0f;
			// These four hold, in order, the box width, the head's top edge, the x of the head's
			// base, and the shaft's top edge, all measured from the left or top of the shape.
			float adjustBoxWidth = 0f;
			float adjustHeadTop = 0f;
			float adjustHeadBase = 0f;
			float adjustShaftTop = 0f;

			// The adjust value count picks the branch. Zero values, or more than four, use every
			// default fraction.
			switch (this.info.adjustValues.Values.Count)
			{
			default:
				// Default example for 216 x 216: box width 142.94, head top 52.33, head base
				// 181.06, shaft top 79.05.
				adjustBoxWidth = (width * 14294f) / 21600f;
				adjustHeadTop = (height * 5233f) / 21600f;
				adjustHeadBase = (width * 18106f) / 21600f;
				adjustShaftTop = (height * 7905f) / 21600f;
				break;
			case 1:
				// With one value, its property id decides which quantity it replaces, and the
				// other three keep their defaults. Ids 327 and 329 are measured back from the
				// right edge (width - width * v / 21600). Ids 328 and 330 are measured down from
				// the top (height * v / 21600).
				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 328)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 329)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value)) / 21600f);
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 330)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value)) / 21600f;
				}
				// If the single id is none of 327 to 330, all four quantities stay at 0.
				break;
			case 2:
				// With two values, only pairs in ascending id order are matched, and each position
				// is read according to its id. Any other pair, including a reversed or repeated
				// one, leaves all four quantities at 0.
				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 328)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 329)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f);
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 330)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 328 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 329)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f);
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 328 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 330)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 329 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 330)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value)) / 21600f);
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
				}
				break;
			case 3:
				// With three values the same rule holds: only the four ascending id triples are
				// recognised, and the single missing id keeps its default. Otherwise all
				// quantities stay 0.
				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 328 && ((AdjustValue)(this.info.adjustValues.Values[2])).GetPropertyId() == 329)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[2])).Value)) / 21600f);
					adjustShaftTop = (height * 7905f) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 328 && ((AdjustValue)(this.info.adjustValues.Values[2])).GetPropertyId() == 330)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
					adjustHeadBase = (width * 18106f) / 21600f;
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[2])).Value)) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 329 && ((AdjustValue)(this.info.adjustValues.Values[2])).GetPropertyId() == 330)
				{
					adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
					adjustHeadTop = (height * 5233f) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f);
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[2])).Value)) / 21600f;
					break;
				}

				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 328 && ((AdjustValue)(this.info.adjustValues.Values[1])).GetPropertyId() == 329 && ((AdjustValue)(this.info.adjustValues.Values[2])).GetPropertyId() == 330)
				{
					adjustBoxWidth = (width * 14294f) / 21600f;
					adjustHeadTop = height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f;
					adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f);
					adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[2])).Value)) / 21600f;
				}
				break;
			case 4:
				// With four values the ids are not checked. Positions 0 to 3 are always taken as
				// box width, head top, head base and shaft top.
				adjustBoxWidth = width - (width * (System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f));
				adjustHeadTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value)) / 21600f;
				adjustHeadBase = width - ((width * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[2])).Value)) / 21600f);
				adjustShaftTop = (height * System.Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[3])).Value)) / 21600f;
				break;
			}

			// The derived values round-trip back to the adjust values: headTop equals
			// adjustHeadTop, shaftTop equals adjustShaftTop and headBaseX equals adjustHeadBase.
			// Only shaftHeight, headLength and boxWidth add new measurements. For 216 x 216 with
			// the defaults, shaftHeight = 216 - 158.1 = 57.9 and headLength = 34.94.
			shaftHeight = height - (2f * adjustShaftTop);
			headHalfHeight = (height / 2f) - adjustHeadTop;
			headLength = width - adjustHeadBase;
			boxWidth = adjustBoxWidth;
			// boxOffset is the same as boxWidth. It is used as the distance in from the right edge
			// when the box is placed on the right.
			boxOffset = boxWidth;
			headBaseX = width - headLength;
			headTop = (height / 2f) - headHalfHeight;
			shaftTop = (height / 2f) - (shaftHeight / 2f);

			GraphicsPath path = new GraphicsPath();

			// AddPolygon closes the figure itself, so no CloseFigure call is needed. If FlipMode
			// is not 1 to 4, nothing is added and an empty path is returned.
			PointF[] points = new PointF[11];
			switch (this.info.FlipMode)
			{
			// Mirrored layout: the box occupies the right part of the shape, from width -
			// boxOffset to the right edge, and the arrow points left. The head's base sits at x =
			// headLength, mirroring headBaseX.
			case 1:
			case 2:
				points[0] = new PointF(left + width - boxOffset, top);
				points[1] = new PointF(left + width, top);
				points[2] = new PointF(left + width, top + height);
				points[3] = new PointF(left + width - boxOffset, top + height);
				// The shaft's lower edge is at height - shaftTop and its upper edge at shaftTop,
				// so the shaft stays centred vertically.
				points[4] = new PointF(left + width - boxOffset, (top + height) - shaftTop);
				points[5] = new PointF(left + headLength, (top + height) - shaftTop);
				points[6] = new PointF(left + headLength, (top + height) - headTop);
				points[7] = new PointF(left, top + (height / 2f));
				points[8] = new PointF(left + headLength, top + headTop);
				points[9] = new PointF(left + headLength, top + shaftTop);
				points[10] = new PointF(left + width - boxOffset, top + shaftTop);
				path.AddPolygon(points);
				break;
			// Normal layout: the box spans from the left edge to boxWidth at full height. The
			// shaft runs from boxWidth to headBaseX, and the head runs from headBaseX to the tip
			// at the right middle, spanning headTop to height - headTop.
			case 3:
			case 4:
				points[0] = new PointF(left, top);
				points[1] = new PointF(left + boxWidth, top);
				points[2] = new PointF(left + boxWidth, top + shaftTop);
				points[3] = new PointF(left + headBaseX, top + shaftTop);
				points[4] = new PointF(left + headBaseX, top + headTop);
				// The tip, at the right edge and half the height. The points before and after it
				// are symmetric about the middle line.
				points[5] = new PointF(left + width, top + (height / 2f));
				points[6] = new PointF(left + headBaseX, (top + height) - headTop);
				points[7] = new PointF(left + headBaseX, (top + height) - shaftTop);
				points[8] = new PointF(left + boxWidth, (top + height) - shaftTop);
				points[9] = new PointF(left + boxWidth, top + height);
				points[10] = new PointF(left, top + height);
				path.AddPolygon(points);
				break;
			}

			// The caller receives a new path holding at most one closed figure.
			return path;
		}
	}

}
