/*
 * Builds a four-sided outline from the bounds, with one corner moved inward by 20 percent of the
 * height along its vertical edge. FlipMode chooses the corner. Text takes 80 percent of the height
 * and is shifted down when the moved corner lies on the top edge.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class SkewedQuadShape : ShapeRenderer {
        internal SkewedQuadShape(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;
            PointF[] trapez = new PointF[4];

            // Mode 1 lowers the top-left corner, 2 raises the bottom-left, 3 raises the
            // bottom-right and 4 lowers the top-right. Any other value leaves all four points at
            // (0, 0).
            switch (Shape.FlipMode) {
                case 1:
                    trapez[0] = new PointF(x1,
                    y1 + 0.2f * cy);
                    trapez[1] = new PointF(x1 + cx,
                    y1);
                    trapez[2] = new PointF(x1 + cx,
                    y1 + cy);
                    trapez[3] = new PointF(x1,
                    y1 + cy);
                    break;
                case 2:
                    trapez[0] = new PointF(x1,
                    y1);
                    trapez[1] = new PointF(x1 + cx,
                    y1);
                    trapez[2] = new PointF(x1 + cx,
                    y1 + cy);
                    trapez[3] = new PointF(x1,
                    y1 + 0.8f * cy);
                    break;
                case 3:
                    trapez[0] = new PointF(x1,
                    y1);
                    trapez[1] = new PointF(x1 + cx,
                    y1);
                    trapez[2] = new PointF(x1 + cx,
                    y1 + 0.8f * cy);
                    trapez[3] = new PointF(x1,
                    y1 + cy);
                    break;
                case 4:
                    trapez[0] = new PointF(x1,
                    y1);
                    trapez[1] = new PointF(x1 + cx,
                    y1 + 0.2f * bounds.Height);
                    trapez[2] = new PointF(x1 + cx,
                    y1 + cy);
                    trapez[3] = new PointF(x1,
                    y1 + cy);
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
            float x = bounds.X;
            float y = bounds.Y;
            // Modes 1 and 4 start the text 20 percent down, below the lowered top corner. Modes 2
            // and 3, and any other value, keep it at the top, so the band leaves out the bottom
            // fifth instead.
            switch (Shape.FlipMode) {
                case 1:
                    x = bounds.X;
                    y = bounds.Y + 0.2f * bounds.Height;
                    break;
                case 4:
                    x = bounds.X;
                    y = bounds.Y + 0.2f * bounds.Height;
                    break;
            }
            // For a height of 50, modes 1 and 4 give text from y+10 to y+50, and the other modes
            // from y to y+40.
            return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
        }
    }
}
