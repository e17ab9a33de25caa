using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    /// <summary>
    /// Draws a right triangle filling its box. The flip picks the corner with the right angle: 1
    /// bottom-left, 2 top-left, 3 top-right, 4 bottom-right.
    /// </summary>
    internal class TriangleShape3 : ShapeBase
    {
        internal TriangleShape3(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            PointF[] array = new PointF[3];
            // Corners are placed from pathLeft and pathTop, and only the size of bounds is used.
            // Any other flip leaves all three points at the origin, giving an empty figure.
            switch (info.int_5)
            {
                case 1:
                    array[0] = new PointF(this.float_3, this.float_4);
                    array[1] = new PointF(bounds.Width + this.float_3, bounds.Height + this.float_4);
                    array[2] = new PointF(this.float_3, bounds.Height + this.float_4);
                    break;

                case 2:
                    array[0] = new PointF(this.float_3, this.float_4);
                    array[1] = new PointF(bounds.Width + this.float_3, this.float_4);
                    array[2] = new PointF(this.float_3, bounds.Height + this.float_4);
                    break;

                case 3:
                    array[0] = new PointF(this.float_3, this.float_4);
                    array[1] = new PointF(bounds.Width + this.float_3, this.float_4);
                    array[2] = new PointF(bounds.Width + this.float_3, bounds.Height + this.float_4);
                    break;

                case 4:
                    array[0] = new PointF(bounds.Width + this.float_3, this.float_4);
                    array[1] = new PointF(bounds.Width + this.float_3, bounds.Height + this.float_4);
                    array[2] = new PointF(this.float_3, bounds.Height + this.float_4);
                    break;
            }
            path.AddLine(array[0], array[1]);
            path.AddLine(array[1], array[2]);
            path.AddLine(array[2], array[0]);
            path.CloseFigure();
            return path;
        }
    }
}
