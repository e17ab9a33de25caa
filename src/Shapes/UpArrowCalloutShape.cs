/*
 * Builds the outline of an up-arrow callout as one 11-point polygon: a full-width box, with a stem
 * rising from it to a triangular head whose tip sits at the horizontal centre. Up to four adjust
 * values, told apart by property ids 327 to 330, set the box depth, the head-corner inset, the
 * head-base distance from the box's outer edge and the stem inset, each as a share of 21600 of the
 * height or width. A parameter that is not supplied falls back to a fixed default. The four
 * results become offsets, and FlipMode decides whether the box sits at the bottom with the tip at
 * the top, or the reverse.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Shapes
{
	internal class UpArrowCalloutShape : ShapeBase
	{
		internal UpArrowCalloutShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo shapeInfo) : base(graphicsContext, left, top, shapeInfo)
		{
		}
		/// <summary>
		/// The outline is placed from Left/Top and the method_7 size, not from the bounds
		/// argument.
		/// </summary>
		internal override GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			// Every point below is offset from num and num2, so the polygon lands in the same
			// coordinate space as Left and Top.
			float num = this.Left;
			float num2 = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			float num3 = 0f;
			float num4 = 0f;
			float num5 = 0f;
			float num6 = 0f;
			float num7 = 0f;
			float num8 = 0f;
			float num9 = 0f;
			float num10 = 0f;
			// single (id 327, vertical), single1 (328, horizontal), single2 (329, vertical) and
			// single3 (330, horizontal) hold the four handle positions in drawing units; they stay
			// 0 when the ids present match none of the branches below.
			float single = 0f;
			float single1 = 0f;
			float single2 = 0f;
			float single3 = 0f;
			// Values are read by position, and for one to three values the branch is picked by
			// their ids in ascending order; an order not listed, such as 329 then 327, matches
			// nothing and leaves all four at 0.
			int count = this.info.adjustValues.Values.Count;
			if (count == 1)
			{
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					// A raw value is divided by 21600, so 21600 spans the full height; for
					// example, 10800 on a height of 216 gives 108. The other three parameters take
					// their defaults.
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * 5233f / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
				{
					single = height * 14294f / 21600f;
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 329)
				{
					single = height * 14294f / 21600f;
					single1 = width * 5233f / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 330)
				{
					single = height * 14294f / 21600f;
					single1 = width * 5233f / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				}
			}
			else if (count == 2)
			{
				// With two values, the first must carry the lower id and the second the higher;
				// the two parameters not named keep their defaults.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * 5233f / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * 5233f / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
				{
					single = height * 14294f / 21600f;
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					single = height * 14294f / 21600f;
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 330)
				{
					single = height * 14294f / 21600f;
					single1 = width * 5233f / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				}
			}
			else if (count == 3)
			{
				// With three values, the one id that is absent is the parameter left at its
				// default.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 329)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
					single3 = width * 7905f / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single2 = height * 18106f / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					single1 = width * 5233f / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				}
				else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329 && ((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId() == 330)
				{
					single = height * 14294f / 21600f;
					single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
					single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
					single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				}
			}
			else if (count == 4)
			{
				// With four values the ids are not checked: positions 0 to 3 feed single to
				// single3 in that order.
				single = height * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				single1 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
				single2 = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value) / 21600f;
				single3 = width * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[3]).Value) / 21600f;
			}
			else
			{
				// No values, or more than four, uses every default; for a 216 by 216 shape that
				// gives single=142.94, single1=52.33, single2=181.06 and single3=79.05.
				single = height * 14294f / 21600f;
				single1 = width * 5233f / 21600f;
				single2 = height * 18106f / 21600f;
				single3 = width * 7905f / 21600f;
			}
			// num3 is the stem width left between the two single3 insets; with the defaults above
			// it is 216 - 2*79.05 = 57.9.
			num3 = width - 2f * single3;
			num4 = width / 2f - single1;
			num5 = height - single2;
			num6 = single;
			// num9 is the box depth, and num10 works out to height - (height - single2) = single2,
			// the head base's distance from the box side.
			num9 = num6;
			num10 = height - num5;
			// num7 reduces to single1 and num8 to single3, so the head corners sit single1 in from
			// each side and the stem edges sit single3 in.
			num7 = width / 2f - num4;
			num8 = width / 2f - num3 / 2f;
			PointF[] pointFArray = new PointF[11];
			GraphicsPath graphicsPaths = new GraphicsPath();
			// FlipMode 2 or 3 puts the box at the bottom and the tip at the top; 1 or 4 mirrors
			// that vertically.
			int int5 = this.info.FlipMode;
			if (int5 == 2 || int5 == 3)
			{
				// The points run from the box's top-left along the box top to the stem, up the
				// stem to the head base at y = height - single2, out to the head corner, to the
				// tip at top centre, down the right side and round the box bottom. With the 216
				// defaults the box top is at y 73.06 and the head base at 34.94.
				pointFArray[0] = new PointF(num, num2 + height - num9);
				pointFArray[1] = new PointF(num + num8, num2 + height - num9);
				pointFArray[2] = new PointF(num + num8, num2 + num5);
				pointFArray[3] = new PointF(num + num7, num2 + num5);
				pointFArray[4] = new PointF(num + width / 2f, num2);
				pointFArray[5] = new PointF(num + width - num7, num2 + num5);
				pointFArray[6] = new PointF(num + width - num8, num2 + num5);
				pointFArray[7] = new PointF(num + width - num8, num2 + height - num9);
				pointFArray[8] = new PointF(num + width, num2 + height - num9);
				pointFArray[9] = new PointF(num + width, num2 + height);
				pointFArray[10] = new PointF(num, num2 + height);
			}
			else if (int5 == 1 || int5 == 4)
			{
				// This is the mirror image: the box spans y 0 to single at the top, the stem runs
				// down to y = single2, and the tip is at the bottom centre.
				pointFArray[0] = new PointF(num, num2);
				pointFArray[1] = new PointF(num, num2 + num9);
				pointFArray[2] = new PointF(num + num8, num2 + num9);
				pointFArray[3] = new PointF(num + num8, num2 + num10);
				pointFArray[4] = new PointF(num + num7, num2 + num10);
				pointFArray[5] = new PointF(num + width / 2f, num2 + height);
				pointFArray[6] = new PointF(num + width - num7, num2 + num10);
				pointFArray[7] = new PointF(num + width - num8, num2 + num10);
				pointFArray[8] = new PointF(num + width - num8, num2 + num9);
				pointFArray[9] = new PointF(num + width, num2 + num9);
				pointFArray[10] = new PointF(num + width, num2);
			}
			// AddPolygon closes the figure, so the last point joins back to the first without an
			// explicit line.
			graphicsPaths.AddPolygon(pointFArray);
			return graphicsPaths;
		}
	}
}
