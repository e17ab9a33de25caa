/*
 * Produces a four-sided outline whose top and bottom edges differ in width, with FlipMode choosing
 * which edge is narrowed to the middle 60 percent. Text is confined to the horizontal span of that
 * narrow edge.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class FunnelShape : ShapeRenderer {
        internal FunnelShape(IGraphicsContext graphics, float x, float y, ShapeElement shape)
            : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;
            PointF[] rombus = new PointF[4];

            // Modes 2 and 3 narrow the top edge, and modes 1 and 4 narrow the bottom. Any other
            // value leaves all four points at their default of (0, 0).
            switch (Shape.FlipMode) {
                case 2:
                case 3:
                    rombus[0] = new PointF(x1 + bounds.Width * 0.2f,
                    y1);
                    rombus[1] = new PointF(x1 + cx * 0.8f,
                    y1);
                    rombus[2] = new PointF(x1 + cx,
                    y1 + cy);
                    rombus[3] = new PointF(x1,
                    y1 + cy);
                    break;
                case 1:
                case 4:
                    rombus[0] = new PointF(x1,
                    y1);
                    rombus[1] = new PointF(x1 + cx,
                    y1);
                    rombus[2] = new PointF(x1 + 0.8f * cx,
                    y1 + cy);
                    rombus[3] = new PointF(x1 + 0.2f * cx,
                    y1 + cy);
                    break;
            }

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(rombus);
            return graphicsPath;
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        private RectangleF GetTextBounds(RectangleF bounds) {
            // For a width of 100 the text runs from x+20 to x+80, matching the corners of the
            // narrow edge.
            float x = bounds.X + bounds.Width / 5.0f;
            float y = bounds.Y;
            RectangleF rectangleF = new RectangleF(x, y, 0.6f * bounds.Width, bounds.Height);
            return rectangleF;
        }
    }
}
