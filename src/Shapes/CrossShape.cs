/*
 * Builds the outline of a four-way arrow inside a bounding rectangle: a plus-shaped shaft with a
 * triangular head at each end, traced as one closed 24-vertex polygon. CrossShape derives from
 * ShapeBase and passes every constructor argument through unchanged. It overrides CreatePath,
 * which reads the adjust values held in the inherited info member. Up to three adjust values, told
 * apart by property id, set the head width, the shaft thickness and the head depth. Any that are
 * absent fall back to fixed fractions of the rectangle.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
    // 创建CrossShape类,继承于ShapeBase
    class CrossShape : ShapeBase
    {
        /// <summary>
        /// Each call returns a new path whose vertices are offset from rectangle.X and rectangle.Y
        /// and touch all four edges of the rectangle, so the arrow fills it exactly.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF rectangle)
        {
            float X = rectangle.X;
            float Y = rectangle.Y;
            float Width = rectangle.Width;
            float Height = rectangle.Height;
            // tw, th and h2 are the three inputs chosen by the switch; h, w and slx are derived
            // from them afterwards, and all start at zero.
            float h = 0;
            float w = 0;
            float slx = 0;
            float th = 0;
            float tw = 0;
            float h2 = 0;
            // The number of adjust values picks the branch. Each value is divided by 21600 and
            // multiplied into Width or Height, so a value of 10800 with Width 200 gives 100.
            switch (this.info.adjustValues.Values.Count)
            {
                #region 0
                // Covers zero values and any count above three: tw and th become fixed fractions
                // of Width and h2 a fixed fraction of Height.
                default:
                    {
                        tw = Width * 0.30203703f;
                        th = Width * 0.40814814f;
                        h2 = Height * 0.20166667f;
                    }
                    break;
                #endregion
                #region 1
                case 1:
                    {
                        // With one value, id 327 replaces tw, id 328 replaces th, and any other id
                        // replaces h2; the two inputs not replaced keep fixed fractions.
                        if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327)
                        {
                            tw = Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            th = Width * 0.40097222f;
                            h2 = Height * 0.20166667f;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328)
                        {
                            tw = Width * 0.29833335f;
                            th = Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h2 = Height * 0.20166667f;
                        }
                        else
                        {
                            tw = Width * 0.29833335f;
                            th = Width * 0.40097222f;
                            h2 = Height * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                        }
                    }
                    break;
                #endregion
                #region 2
                case 2:
                    {
                        // With two values, the recognised id pairs are 327 then 328, 327 then 329,
                        // and 328 then 329; in each, the first value feeds the lower id's input.
                        if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327 && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 328)
                        {
                            tw = Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            th = Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                            h2 = Height * 0.20166667f;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 327 && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329)
                        {
                            tw = Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                            th = Width * 0.40097222f;
                            h2 = Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        }
                        else if ((this.info.adjustValues.Values[0] as AdjustValue).GetPropertyId() == 328 && (this.info.adjustValues.Values[1] as AdjustValue).GetPropertyId() == 329)
                        {
                            tw = Width * 0.29833335f;
                            th = Width * Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600;
                            h2 = Height * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        }
                        else
                        {

                        }
                    }
                    break;
                #endregion
                #region 3
                case 3:
                    {
                        // With three values no ids are read: they are taken by position as tw, th
                        // and h2.
                        tw = Width * (Convert.ToSingle((this.info.adjustValues.Values[0] as AdjustValue).Value) / 21600);
                        th = Width * Convert.ToSingle((this.info.adjustValues.Values[1] as AdjustValue).Value) / 21600;
                        h2 = Height * Convert.ToSingle((this.info.adjustValues.Values[2] as AdjustValue).Value) / 21600;
                    }
                    break;
                #endregion
            }
            // w is the shaft thickness. With the default fractions on a 100 by 100 rectangle, tw =
            // 30.20, th = 40.81 and h2 = 20.17, so w = 100 - 81.63 = 18.37.
            w = Width - th * 2;
            // h is half the head width, since the head spans Width/2 ± h, from tw to Width - tw;
            // in the example h = (100 - 60.41) / 2 = 19.80.
            h = (Width - tw * 2) / 2;
            // slx, TopArcHeight and RectBottom all carry h2 unchanged as the head depth: the y
            // inset of the top and bottom heads and the x inset of the side heads.
            slx = h2;
            float TopArcHeight = slx;
            float RectBottom = TopArcHeight;
            float XWid = w;
            // hh works out to tw, the x of the top head's left barb (30.20 in the example).
            float hh = Width / 2 - h;
            // tip works out to th - tw, how far a barb reaches past the shaft edge (10.61 in the
            // example). Because it is derived from Width, the side heads use this same overhang,
            // measured vertically.
            float tip = h - XWid / 2;
            // rh works out to th, the inset of the vertical shaft from each side (40.81 in the
            // example).
            float rh = Width / 2 - XWid / 2;
            // Vertices go round from the top head's left barb through the right, bottom and left
            // heads and back up the left side of the top shaft.
            PointF[] points = new PointF[24];
            points[0] = new PointF(X + hh, Y + RectBottom);
            points[1] = new PointF(X + Width / 2, Y);
            points[2] = new PointF(X + Width - hh, Y + RectBottom);
            points[3] = new PointF(X + Width - rh, Y + RectBottom);
            points[4] = new PointF(X + Width - rh, Y + Height / 2 - XWid / 2);
            points[5] = new PointF(X + Width - RectBottom, Y + Height / 2 - XWid / 2);
            // Height/2 - XWid/2 - tip equals Height/2 - h, so the side head's barb lies as far
            // from centre as the top head's barbs do.
            points[6] = new PointF(X + Width - RectBottom, Y + Height / 2 - XWid / 2 - tip);
            points[7] = new PointF(X + Width, Y + Height / 2);
            points[8] = new PointF(X + Width - RectBottom, Y + Height / 2 + XWid / 2 + tip);
            points[9] = new PointF(X + Width - RectBottom, Y + Height / 2 + XWid / 2);
            points[10] = new PointF(X + Width - rh, Y + Height / 2 + XWid / 2);
            points[11] = new PointF(X + Width - rh, Y + Height - RectBottom);
            points[12] = new PointF(X + Width - hh, Y + Height - RectBottom);
            points[13] = new PointF(X + Width / 2, Y + Height);
            points[14] = new PointF(X + hh, Y + Height - RectBottom);
            // hh + tip equals rh, so the left shaft edge mirrors the right edge at Width - rh.
            points[15] = new PointF(X + hh + tip, Y + Height - RectBottom);
            points[16] = new PointF(X + hh + tip, Y + Height / 2 + XWid / 2);
            points[17] = new PointF(X + RectBottom, Y + Height / 2 + XWid / 2);
            points[18] = new PointF(X + RectBottom, Y + Height / 2 + XWid / 2 + tip);
            points[19] = new PointF(X, Y + Height / 2);
            points[20] = new PointF(X + RectBottom, Y + Height / 2 - XWid / 2 - tip);
            points[21] = new PointF(X + RectBottom, Y + Height / 2 - XWid / 2);
            points[22] = new PointF(X + hh + tip, Y + Height / 2 - XWid / 2);
            points[23] = new PointF(X + hh + tip, Y + RectBottom);
            GraphicsPath path1 = new GraphicsPath();
            // AddPolygon closes the figure by joining point 23 back to point 0.
            path1.AddPolygon(points);
            // The GraphicsPath is disposable and this method keeps no reference to it, so
            // disposing it falls to the caller.
            return path1;
        }

        /// <summary>
        /// Adds no state of its own; every argument goes straight to ShapeBase.
        /// </summary>
        internal CrossShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo shapeInfo)
            : base(graphicsContext, left, top, shapeInfo)
        {
        }
    }
}
