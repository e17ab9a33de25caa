/*
 * Builds a seven-point GraphicsPath whose vertices sit at fixed fractions of the box, so the
 * heptagon stretches with the box instead of staying regular. FlipMode 2 and 3 give a flat top
 * edge with one vertex at bottom centre. FlipMode 1 and 4 give the same outline turned upside
 * down, with the vertex at top centre and a flat bottom.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    internal class HeptagonShape:ShapeRenderer
    {
        internal HeptagonShape(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
        {
        }
        /// <summary>
        /// Only the size of bounds is read; the points are offset from OriginX and OriginY. For a
        /// 100×50 box at origin (0,0) in case 2, the top edge runs from (28,0) to (72,0) and the
        /// bottom vertex is (50,50).
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path1=new GraphicsPath();

            float x=this.OriginX;
            float y=this.OriginY;
            float width=bounds.Width;
            float height=bounds.Height;
            PointF[] points=new PointF[7];
            switch(this.Shape.FlipMode)
            {
                case 2:
                case 3:
                    points[0].X=x+0.28f*width;
                    points[0].Y=y;

                    points[1].X=x+0.72f*width;
                    points[1].Y=y;

                    points[2].X=x+width;
                    points[2].Y=y+0.36f*height;

                    points[3].X=x+0.9f*width;
                    points[3].Y=y+0.8f*height;

                    points[4].X=x+0.5f*width;
                    points[4].Y=y+height;

                    points[5].X=x+0.1f*width;
                    points[5].Y=y+0.8f*height;

                    points[6].X=x;
                    points[6].Y=y+0.36f*height;
                    break;
                case 1:
                case 4:
                    points[0].X=x+0.5f*width;
                    points[0].Y=y;

                    points[1].X=x+0.9f*width;
                    points[1].Y=y+0.2f*height;

                    points[2].X=x+width;
                    points[2].Y=y+0.64f*height;

                    points[3].X=x+0.72f*width;
                    points[3].Y=y+height;

                    points[4].X=x+0.28f*width;
                    points[4].Y=y+height;

                    points[5].X=x;
                    points[5].Y=y+0.64f*height;

                    points[6].X=x+0.1f*width;
                    points[6].Y=y+0.2f*height;
                    // Any other FlipMode leaves all seven points at the origin, and a degenerate
                    // path is returned.
                    break;
            }
            // The seven segments follow array order, so moving a point within a case would make
            // the outline cross itself.
            path1.AddLine(points[0],points[1]);
            path1.AddLine(points[1],points[2]);
            path1.AddLine(points[2],points[3]);
            path1.AddLine(points[3],points[4]);
            path1.AddLine(points[4],points[5]);
            path1.AddLine(points[5],points[6]);
            path1.AddLine(points[6],points[0]);
            path1.CloseFigure();

            return path1;
        }
    }
}
