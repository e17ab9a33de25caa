/*
 * Builds a slanted four-sided outline with parallel top and bottom edges, each shifted by 30
 * percent of the smaller bounds dimension, with FlipMode choosing the direction of the slant. Text
 * is inset from both sides by a smaller 21 percent factor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class TrapezoidShape2 : ShapeRenderer {
        internal TrapezoidShape2(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;
            PointF[] trapez = new PointF[4];
            // Using the smaller side caps the shift at 0.3 of the width, so each horizontal edge
            // keeps at least 0.7 of it; for 100 by 50 the shift is 15.
            float abweichung = 0.3f * Math.Min(bounds.Width, bounds.Height);

            // Corners are measured from OriginX and OriginY, so only the width and height of
            // bounds affect the result. Modes 1 and 3 move the top edge right and the bottom edge
            // left, and modes 2 and 4 mirror that. Other values leave all points at (0, 0).
            switch (Shape.FlipMode) {
                case 1:
                case 3:
                    trapez[0] = new PointF(abweichung + this.OriginX, this.OriginY);
                    trapez[1] = new PointF(bounds.Width + this.OriginX,
                    this.OriginY);
                    trapez[2] = new PointF(bounds.Width - abweichung + this.OriginX,
                    bounds.Height + this.OriginY);
                    trapez[3] = new PointF(this.OriginX,
                    bounds.Height + this.OriginY);
                    break;

                case 2:
                case 4:
                    trapez[0] = new PointF(this.OriginX,
                    this.OriginY);
                    trapez[1] = new PointF(bounds.Width - abweichung + this.OriginX,
                    this.OriginY);
                    trapez[2] = new PointF(bounds.Width + this.OriginX,
                    bounds.Height + this.OriginY);
                    trapez[3] = new PointF(abweichung + this.OriginX,
                    bounds.Height + this.OriginY);
                    break;
            }

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(trapez);
            return graphicsPath;
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        private RectangleF GetTextBounds(RectangleF bounds) {
            // For 100 by 50 the inset is 10.5, giving text from x+10.5 with a width of 79.
            float abweichung = 0.21f * Math.Min(bounds.Width, bounds.Height);
            float x = bounds.X + abweichung;
            float y = bounds.Y;
            RectangleF rectangleF = new RectangleF(x, y, bounds.Width - 2.0f * abweichung, bounds.Height);
            return rectangleF;
        }
    }
}
