/*
 * Outlines a downward-pointing triangle with the full width along the top and the apex at the
 * bottom centre; FlipMode is not used. Text goes in the top half, where the triangle is widest.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class TriangleShape2 : ShapeRenderer {
        internal TriangleShape2(IGraphicsContext graphics, float x, float y, ShapeElement shape)
            : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;
            PointF[] triangle = new PointF[3];
            triangle[0] = new PointF(x1, y1);
            triangle[1] = new PointF(x1 + cx, y1);
            triangle[2] = new PointF(x1 + cx / 2.0f, y1 + cy);

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(triangle);
            return graphicsPath;
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }
        private RectangleF GetTextBounds(RectangleF bounds) {
            // At half height the triangle is w/2 wide, spanning x+w/4 to x+3w/4, so this
            // rectangle's lower corners sit exactly on the sloped sides.
            float x = bounds.X + bounds.Width / 4.0f;
            float y = bounds.Y;
            RectangleF rectangleF = new RectangleF(x, y, bounds.Width / 2.0f, bounds.Height / 2.0f);
            return rectangleF;
        }
    }
}
