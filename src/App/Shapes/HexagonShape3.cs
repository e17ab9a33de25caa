/*
 * Outlines a shape with one pointed end and one half-ellipse end, joined by flat top and bottom
 * edges that run between one sixth and five sixths of the width. FlipMode picks which end is
 * rounded, and text is kept in that straight middle band.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class HexagonShape3 : ShapeRenderer {
        internal HexagonShape3(IGraphicsContext graphics, float x, float y, ShapeElement shape)
            : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;

            GraphicsPath graphicsPath = new GraphicsPath();
            // Modes 1 and 2 round the right end, using the right half of an ellipse fitted in the
            // right third, and bring the left end to a point at mid-height. Modes 3 and 4 mirror
            // this. Other values add no segments.
            switch (Shape.FlipMode) {
                case 1:
                case 2:
                    // The arc starts at the ellipse's top, (x+5w/6, y), and sweeps clockwise to
                    // its bottom, which is where the following bottom edge begins.
                    graphicsPath.AddArc(x1 + 2.0f * cx / 3.0f, y1, cx / 3.0f, cy, 270, 180);
                    graphicsPath.AddLine(x1 + 5.0f * cx / 6.0f, y1 + cy, x1 + cx / 6.0f, y1 + cy);
                    graphicsPath.AddLine(x1 + cx / 6.0f, y1 + cy, x1, y1 + cy / 2);
                    graphicsPath.AddLine(x1, y1 + cy / 2, x1 + cx / 6.0f, y1);
                    graphicsPath.AddLine(x1 + cx / 6.0f, y1, x1 + 5.0f * cx / 6.0f, y1);
                    break;
                case 3:
                case 4:
                    graphicsPath.AddArc(x1, y1, cx / 3.0f, cy, 90, 180);
                    graphicsPath.AddLine(x1 + cx / 6.0f, y1, x1 + 5.0f * cx / 6.0f, y1);
                    graphicsPath.AddLine(x1 + 5.0f * cx / 6.0f, y1, x1 + cx, y1 + cy / 2);
                    graphicsPath.AddLine(x1 + cx, y1 + cy / 2, x1 + 5.0f * cx / 6.0f, y1 + cy);
                    graphicsPath.AddLine(x1 + 5.0f * cx / 6.0f, y1 + cy, x1 + cx / 6.0f, y1 + cy);
                    break;

            }
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        private RectangleF GetTextBounds(RectangleF bounds) {
            // For a width of 60 the text spans x+10 to x+50, between the two end bands.
            float x = bounds.X + bounds.Width / 6.0f;
            float y = bounds.Y;
            RectangleF rectangleF = new RectangleF(x, y, 2.0f * bounds.Width / 3.0f, bounds.Height);
            return rectangleF;
        }
    }
}
