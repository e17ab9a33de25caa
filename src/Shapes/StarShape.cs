/*
 * Builds the outline of a four-way arrow with a square hub: a central square, a short shaft out of
 * each side and a triangular head at each end. The whole outline is traced as one closed 32-vertex
 * polygon inside a bounding rectangle. StarShape derives from ShapeBase, passing every constructor
 * argument through, and overrides CreatePath, which reads the adjust values in the inherited info
 * member. Four width/height pairs drive the geometry: hub size, barb position, head depth and
 * shaft edge. Each adjust value is divided by 21600 and scaled by the rectangle's width and height
 * to replace one pair, chosen by property id 327 to 330, or by position when four are given.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
    // 创建StarShape类,继承于ShapeBase
    class StarShape : ShapeBase
    {
        /// <summary>
        /// Each pair holds one fraction applied twice, to Width for x offsets and to Height for y
        /// offsets, so the outline stretches with the rectangle. Vertices are offset from
        /// rectangle.X and rectangle.Y and reach all four edges.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF rectangle)
        {
            // A fresh path is made on every call and handed back, so disposing it is up to the
            // caller.
            GraphicsPath path1 = new GraphicsPath();
            // w and h are half the side of the central square, measured out from the centre of the
            // rectangle.
            float w = 0;
            float h = 0;
            // w2 and h2 are the distance from an edge to a head's barbs across the arm, so a head
            // spans the centre ± (Width/2 - w2) or ± (Height/2 - h2).
            float w2 = 0;
            float h2 = 0;
            // w3 and h3 give the head depth, the inset of a head's base from the rectangle edge it
            // points at.
            float w3 = 0;
            float h3 = 0;
            // w4 and h4 are the distance from an edge to a shaft's side, so a shaft is Width -
            // 2*w4 or Height - 2*h4 thick.
            float w4 = 0;
            float h4 = 0;
            // Eight vertices for each quarter of the outline, left head to top head and so on
            // round.
            PointF[] points = new PointF[32];
            // The count of adjust values picks the branch; any count other than 1 to 4, including
            // none, falls to the defaults.
            switch (this.info.adjustValues.Values.Count)
            {
                #region 0
                default:
                    {
                        // 0.24851851 is 5368/21600 written out, so h and w share one fraction. For
                        // a 21600 by 21600 rectangle the four pairs come out as 5368, 8048, 2716
                        // and 9468.
                        h = rectangle.Height * 0.24851851f;
                        w = rectangle.Width * 5368 / 21600;
                        h2 = rectangle.Height * 8048 / 21600;
                        w2 = rectangle.Width * 8048 / 21600;
                        h3 = rectangle.Height * 2716 / 21600;
                        w3 = rectangle.Width * 2716 / 21600;
                        h4 = rectangle.Height * 9468 / 21600;
                        w4 = rectangle.Width * 9468 / 21600;
                    }
                    break;
                #endregion
                #region 1
                // With one value, ids 327, 328 and 329 replace the hub, barb and depth pairs
                // respectively; all other pairs keep their defaults.
                case 1:
                    {
                        if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327)
                        {
                            // Value/21600 is the fraction. A value of 10800 makes h half of
                            // Height, so the hub then fills the full height.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328)
                        {
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            // The value moves the barbs. At the default 8048 on a 21600-high
                            // rectangle they sit 10800 - 8048 = 2752 units either side of centre.
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 329)
                        {
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            // The value sets head depth; a larger value moves each head's base
                            // inward towards the hub.
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else
                        {
                            // Reached by any id other than 327, 328 and 329, not only 330; the
                            // value replaces the shaft pair.
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            // The value sets the shaft edges. At the default 9468 on a 21600-wide
                            // rectangle a shaft is 21600 - 2*9468 = 2664 wide.
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                        }
                    }
                    break;
                #endregion
                #region 2
                // With two values, six id pairs are recognised, each with the lower id first. The
                // first value feeds the lower id's pair and the second feeds the higher one's.
                case 2:
                    {
                        if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                            && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 328)
                        {
                            // Ids 327 and 328: hub and barbs come from the values; depth and shaft
                            // edge keep their defaults.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329)
                        {
                            // Ids 327 and 329: hub and depth come from the values; barbs and shaft
                            // edge keep their defaults.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                         && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 327 and 330: hub and shaft edge come from the values; barbs and
                            // depth keep their defaults.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329)
                        {
                            // Ids 328 and 329: barbs and depth come from the values; the hub keeps
                            // its default size.
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328
                       && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 328 and 330: barbs and shaft edge come from the values; hub and
                            // depth keep their defaults.
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 329
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 329 and 330: index 0 feeds depth and index 1 feeds shaft edge;
                            // hub and barbs keep their defaults.
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;

                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        }
                        else
                        {

                        }
                    }
                    break;
                #endregion
                #region 3
                // With three values, four ascending id triples are recognised, one for each pair
                // that can be left at its default.
                case 3:
                    {
                        if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                            && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 328
                            && (this.info.adjustValues.Values[2] as AdjustValue).GetPropertyId() == 329)
                        {
                            // Ids 327, 328 and 329 map in order to hub, barbs and depth; the shaft
                            // edge keeps 9468/21600.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * 9468 / 21600;
                            w4 = rectangle.Width * 9468 / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329
                        && (this.info.adjustValues.Values[2] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 327, 329 and 330 map in order to hub, depth and shaft edge; the
                            // barbs keep 8048/21600.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * 8048 / 21600;
                            w2 = rectangle.Width * 8048 / 21600;
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329
                        && (this.info.adjustValues.Values[2] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 328, 329 and 330 map in order to barbs, depth and shaft edge;
                            // the hub keeps 5368/21600.
                            h = rectangle.Height * 0.24851851f;
                            w = rectangle.Width * 5368 / 21600;
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327
                        && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 328
                        && (this.info.adjustValues.Values[2] as AdjustValue).GetPropertyId() == 330)
                        {
                            // Ids 327, 328 and 330 map in order to hub, barbs and shaft edge; the
                            // depth keeps 2716/21600.
                            h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h3 = rectangle.Height * 2716 / 21600;
                            w3 = rectangle.Width * 2716 / 21600;
                            h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                            w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                        }
                        else
                        {

                        }
                    }
                    break;
                #endregion
                #region 4
                // With four values, no ids are read: they map by position to hub, barbs, depth and
                // shaft edge.
                case 4:
                    {
                        h = rectangle.Height * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                        w = rectangle.Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                        h2 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        w2 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        h3 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                        w3 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                        h4 = rectangle.Height * Convert.ToSingle((this.info.adjustValues.Values[3] as AdjustValue).Value) / 21600;
                        w4 = rectangle.Width * Convert.ToSingle((this.info.adjustValues.Values[3] as AdjustValue).Value) / 21600;
                    }
                    break;
                #endregion
            }
            // The left head's apex sits at the middle of the left edge. From here the outline runs
            // clockwise on screen, through the top, right and bottom heads, and back.
            points[0] = new PointF(rectangle.X, rectangle.Y + rectangle.Height / 2);
            // Upper barb of the left head: x = w3 is the head's base and y = h2 the barb, giving
            // (2716, 8048) with defaults on 21600 units.
            points[1] = new PointF(rectangle.X + w3, rectangle.Y + h2);
            // Back along the head base to the shaft's upper edge at y = h4.
            points[2] = new PointF(rectangle.X + w3, rectangle.Y + h4);
            // (Width - 2w)/2 equals Width/2 - w, the hub's left side; with defaults that is 10800
            // - 5368 = 5432.
            points[3] = new PointF(rectangle.X + (rectangle.Width - w * 2) / 2, rectangle.Y + h4);
            // Up the hub's left side to its top-left corner at Height/2 - h.
            points[4] = new PointF(rectangle.X + (rectangle.Width - w * 2) / 2, rectangle.Y + (rectangle.Height - h * 2) / 2);
            // Along the hub's top to where the top shaft's left edge begins at x = w4.
            points[5] = new PointF(rectangle.X + w4, rectangle.Y + (rectangle.Height - h * 2) / 2);
            // Up that shaft to the top head's base at h3, then out to the barb at w2.
            points[6] = new PointF(rectangle.X + w4, rectangle.Y + h3);
            points[7] = new PointF(rectangle.X + w2, rectangle.Y + h3);
            // Top head apex at the middle of the top edge.
            points[8] = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y);
            // From here each point mirrors an earlier one across a centre line, using Width - x or
            // Height - y.
            points[9] = new PointF(rectangle.X + rectangle.Width - w2, rectangle.Y + h3);
            points[10] = new PointF(rectangle.X + rectangle.Width - w4, rectangle.Y + h3);
            points[11] = new PointF(rectangle.X + rectangle.Width - w4, rectangle.Y + (rectangle.Height - h * 2) / 2);
            // Width - (Width - 2w)/2 works out to Width/2 + w, the hub's right side (16168 with
            // defaults).
            points[12] = new PointF(rectangle.X + (rectangle.Width - (rectangle.Width - w * 2) / 2), rectangle.Y + (rectangle.Height - h * 2) / 2);
            points[13] = new PointF(rectangle.X + (rectangle.Width - (rectangle.Width - w * 2) / 2), rectangle.Y + h4);
            points[14] = new PointF(rectangle.X + rectangle.Width - w3, rectangle.Y + h4);
            points[15] = new PointF(rectangle.X + rectangle.Width - w3, rectangle.Y + h2);
            // Right head apex, the mirror of point 0.
            points[16] = new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height / 2);
            points[17] = new PointF(rectangle.X + rectangle.Width - w3, rectangle.Y + rectangle.Height - h2);
            points[18] = new PointF(rectangle.X + rectangle.Width - w3, rectangle.Y + rectangle.Height - h4);
            points[19] = new PointF(rectangle.X + rectangle.Width - (rectangle.Width - w * 2) / 2, rectangle.Y + rectangle.Height - h4);
            // Height - (Height - 2h)/2 works out to Height/2 + h, the hub's bottom, so point 20 is
            // the hub's bottom-right corner.
            points[20] = new PointF(rectangle.X + (rectangle.Width - (rectangle.Width - w * 2) / 2), rectangle.Y + rectangle.Height - (rectangle.Height - h * 2) / 2);
            points[21] = new PointF(rectangle.X + (rectangle.Width - w4), rectangle.Y + rectangle.Height - (rectangle.Height - h * 2) / 2);
            points[22] = new PointF(rectangle.X + rectangle.Width - w4, rectangle.Y + rectangle.Height - h3);
            points[23] = new PointF(rectangle.X + rectangle.Width - w2, rectangle.Y + rectangle.Height - h3);
            // Bottom head apex; the remaining points run up the left side of the bottom arm and
            // round the lower half of the left head.
            points[24] = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height);
            points[25] = new PointF(rectangle.X + w2, rectangle.Y + rectangle.Height - h3);
            points[26] = new PointF(rectangle.X + w4, rectangle.Y + rectangle.Height - h3);
            points[27] = new PointF(rectangle.X + w4, rectangle.Y + rectangle.Height - (rectangle.Height - h * 2) / 2);
            points[28] = new PointF(rectangle.X + (rectangle.Width - w * 2) / 2, rectangle.Y + rectangle.Height - (rectangle.Height - h * 2) / 2);
            points[29] = new PointF(rectangle.X + (rectangle.Width - w * 2) / 2, rectangle.Y + rectangle.Height - h4);
            points[30] = new PointF(rectangle.X + w3, rectangle.Y + rectangle.Height - h4);
            // Lower barb of the left head, the mirror of point 1 across the horizontal centre
            // line.
            points[31] = new PointF(rectangle.X + w3, rectangle.Y + rectangle.Height - h2);
            // AddPolygon adds a single closed figure, joining point 31 back to point 0.
            path1.AddPolygon(points);
            return path1;
        }

        /// <summary>
        /// Adds no state of its own; every argument goes straight to ShapeBase.
        /// </summary>
        internal StarShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo shapeInfo)
            : base(graphicsContext, left, top, shapeInfo)
        {
        }
    }
}
