/*
 * Builds the closed eleven-point outline of a block-and-arrow shape: a full-width band at one end,
 * a narrower shaft, and a triangular head whose tip sits at the centre of the opposite edge.
 * CreatePath reads the size from info.GetBounds() and the origin from Left and Top. It turns up to
 * four adjust values, or fixed fractions of 21600, into four distances and derives the vertex
 * offsets from them. It then picks the point order from info.FlipMode and returns a new
 * GraphicsPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes {
	internal class ArrowPolygonShape : ShapeBase {
		internal ArrowPolygonShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo) {
		}
		/// <summary>
		/// The bounds argument is not read; position comes from Left/Top and size from
		/// info.method_7().
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds) {
			float left = this.Left;
			float top = this.Top;
			// Every adjust value is a fraction of 21600 scaled by one of these sizes, so an adjust
			// of 10800 on the width axis gives width / 2.
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			// The four distances are set as follows: adjust1 is the band depth from the flat end,
			// and adjust2 is the inset of each head wing from its side. adjust3 is the distance
			// from the flat end to the head base, and adjust4 is the inset of each shaft edge from
			// its side.
			float adjust1 = 0f;
			float adjust2 = 0f;
			float adjust3 = 0f;
			float adjust4 = 0f;
			// Adjust values are matched by their GetPropertyId() id (327 to 330) and by list position,
			// so their order matters. An id or order not listed leaves all four adjusts at 0.
			switch (info.adjustValues.Values.Count) {
			// With one value, ids 327 and 329 are measured back from the opposite edge, so height
			// 216 and value 5400 give 216 - 54 = 162. Ids 328 and 330 scale the width directly.
			// The three unset distances keep their default fractions.
			case 1:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * 5233f / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 329) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * 5233f / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 330) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * 5233f / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
				}
				break;
			// Each of the six ascending id pairs sets the two matching distances and leaves the
			// other two at their defaults.
			case 2:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * 5233f / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * 5233f / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 330) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * 5233f / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				}
				break;
			// The four ascending id triples are handled the same way; the one id that is absent
			// keeps its default fraction.
			case 3:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 329) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
					adjust4 = width * 7905f / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust3 = height * 18106f / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330) {
					adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
					adjust2 = width * 5233f / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				} else if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)info.adjustValues.Values[2]).GetPropertyId() == 330) {
					adjust1 = height * 14294f / 21600f;
					adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
					adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
					adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				}
				break;
			// With four values the ids are not checked: positions 0 to 3 feed adjust1 to adjust4
			// in that order, whatever ids they carry.
			case 4:
				adjust1 = height - height * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
				adjust2 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
				adjust3 = height - height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[2]).Value) / 21600f;
				adjust4 = width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[3]).Value) / 21600f;
				break;
			// With no values or more than four, all defaults apply; a 216 by 216 shape gets
			// adjust1 142.94, adjust2 52.33, adjust3 181.06 and adjust4 79.05.
			default:
				adjust1 = height * 14294f / 21600f;
				adjust2 = width * 5233f / 21600f;
				adjust3 = height * 18106f / 21600f;
				adjust4 = width * 7905f / 21600f;
				break;
			}
			// These values reduce algebraically: shaftOffset equals adjust4, headOffset equals
			// adjust2, tipBase equals adjust3, and headBase is height - adjust3 for the mirrored
			// case. With the defaults above, shaftWidth is 216 - 158.1 = 57.9.
			float shaftWidth = width - 2f * adjust4;
			float headInset = width / 2f - adjust2;
			float headBase = height - adjust3;
			float shaftLength = adjust1;
			float bodyEdge = shaftLength;
			float tipBase = height - headBase;
			float headOffset = width / 2f - headInset;
			float shaftOffset = width / 2f - shaftWidth / 2f;
			// The eleven vertices are four band corners, four shaft corners, two head wings and
			// the tip.
			PointF[] points = new PointF[11];
			GraphicsPath graphicsPath = new GraphicsPath();
			// Any FlipMode outside 1 to 4 leaves all eleven points at (0,0), so the polygon
			// collapses to a single point.
			switch (info.FlipMode) {
			// Modes 2 and 3 put the band along the top edge, from top to top + bodyEdge, and point
			// the arrow down to (left + width / 2, top + height). The points are traced down the
			// left side and back up the right.
			case 2:
			case 3:
				points[0] = new PointF(left, top);
				points[1] = new PointF(left, top + bodyEdge);
				points[2] = new PointF(left + shaftOffset, top + bodyEdge);
				points[3] = new PointF(left + shaftOffset, top + tipBase);
				points[4] = new PointF(left + headOffset, top + tipBase);
				points[5] = new PointF(left + width / 2f, top + height);
				points[6] = new PointF(left + width - headOffset, top + tipBase);
				points[7] = new PointF(left + width - shaftOffset, top + tipBase);
				points[8] = new PointF(left + width - shaftOffset, top + bodyEdge);
				points[9] = new PointF(left + width, top + bodyEdge);
				points[10] = new PointF(left + width, top);
				break;
			// Modes 1 and 4 mirror this vertically. The tip is at the top centre, the head base at
			// top + height - adjust3, and the band runs from top + height - bodyEdge to the bottom
			// edge.
			case 1:
			case 4:
				points[0] = new PointF(left, top + height - bodyEdge);
				points[1] = new PointF(left + shaftOffset, top + height - bodyEdge);
				points[2] = new PointF(left + shaftOffset, top + headBase);
				points[3] = new PointF(left + headOffset, top + headBase);
				points[4] = new PointF(left + width / 2f, top);
				points[5] = new PointF(left + width - headOffset, top + headBase);
				points[6] = new PointF(left + width - shaftOffset, top + headBase);
				points[7] = new PointF(left + width - shaftOffset, top + height - bodyEdge);
				points[8] = new PointF(left + width, top + height - bodyEdge);
				points[9] = new PointF(left + width, top + height);
				points[10] = new PointF(left, top + height);
				break;
			}
			// AddPolygon joins points[10] back to points[0], so the figure is closed without an
			// explicit CloseFigure.
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
