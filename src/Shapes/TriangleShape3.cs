/*
 * Builds a right triangle filling its box, with the flip mode choosing the corner that holds the
 * right angle. The box is placed at Left and Top, and only the width and height of bounds are
 * used.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    internal class TriangleShape3 : ShapeBase
    {
        internal TriangleShape3(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            PointF[] array = new PointF[3];
            // Mode 1 puts the right angle at bottom-left, 2 at top-left, 3 at top-right and 4 at
            // bottom-right; any other mode leaves all three points at (0, 0).
            switch (info.FlipMode)
            {
                case 1:
                    array[0] = new PointF(this.Left, this.Top);
                    array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
                    array[2] = new PointF(this.Left, bounds.Height + this.Top);
                    break;

                case 2:
                    array[0] = new PointF(this.Left, this.Top);
                    array[1] = new PointF(bounds.Width + this.Left, this.Top);
                    array[2] = new PointF(this.Left, bounds.Height + this.Top);
                    break;

                case 3:
                    array[0] = new PointF(this.Left, this.Top);
                    array[1] = new PointF(bounds.Width + this.Left, this.Top);
                    array[2] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
                    break;

                case 4:
                    array[0] = new PointF(bounds.Width + this.Left, this.Top);
                    array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
                    array[2] = new PointF(this.Left, bounds.Height + this.Top);
                    break;
            }
            // The three edges are added one by one, the last running back to the first point
            // before CloseFigure.
            path.AddLine(array[0], array[1]);
            path.AddLine(array[1], array[2]);
            path.AddLine(array[2], array[0]);
            path.CloseFigure();
            return path;
        }
    }
}
