/*
 * Builds a closed eleven-point polygon path for a zigzag bolt with its tip in one corner of the
 * box. Case 1 is the base layout. Case 4 mirrors it left to right, case 2 top to bottom, and case
 * 3 both ways; case 2 and case 3 list the same points in a shifted order.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    /// <summary>
    /// Lightning-bolt outline of eleven points at fixed fractions of the box; FlipMode mirrors it
    /// horizontally or vertically.
    /// </summary>
    internal class SparkShape:ShapeRenderer
    {
        internal SparkShape(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
        {
        }

        /// <summary>
        /// Only the size of bounds is used: each vertex is OriginX or OriginY plus a fixed fraction
        /// of Width or Height.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path1=new GraphicsPath();

            float x=this.OriginX;
            float y=this.OriginY;
            float width=bounds.Width;
            float height=bounds.Height;
            // The array must hold exactly the eleven points each case sets, because AddPolygon
            // uses every entry.
            PointF[] points=new PointF[11];
            switch(this.Shape.FlipMode)
            {
                // Case 1 starts on the left edge 18% down and rises to the top 40% across. It then
                // zigzags to the tip at the bottom-right corner (p6) and back. A 100×50 box at
                // origin (10,20) puts p0 at (10,29) and the tip at (110,70).
                case 1:
                    points[0].X=x;
                    points[0].Y=y+0.18f*height;

                    points[1].X=x+0.4f*width;
                    points[1].Y=y;

                    points[2].X=x+0.6f*width;
                    points[2].Y=y+0.28f*height;

                    points[3].X=x+0.51f*width;
                    points[3].Y=y+0.32f*height;

                    points[4].X=x+0.77f*width;
                    points[4].Y=y+0.56f*height;

                    points[5].X=x+0.7f*width;
                    points[5].Y=y+0.6f*height;

                    points[6].X=x+width;
                    points[6].Y=y+height;

                    points[7].X=x+0.47f*width;
                    points[7].Y=y+0.7f*height;

                    points[8].X=x+0.59f*width;
                    points[8].Y=y+0.65f*height;

                    points[9].X=x+0.24f*width;
                    points[9].Y=y+0.46f*height;

                    points[10].X=x+0.35f*width;
                    points[10].Y=y+0.4f*height;
                    break;
                // Case 2 flips case 1 top to bottom, so the tip is the top-right corner and comes
                // first. Each y fraction is 1 minus case 1's; for example, case 1's 0.18 becomes
                // 0.82 in p6.
                case 2:
                    points[0].X=x+width;
                    points[0].Y=y;

                    points[1].X=x+0.7f*width;
                    points[1].Y=y+0.4f*height;

                    points[2].X=x+0.77f*width;
                    points[2].Y=y+0.44f*height;

                    points[3].X=x+0.51f*width;
                    points[3].Y=y+0.68f*height;

                    points[4].X=x+0.6f*width;
                    points[4].Y=y+0.72f*height;

                    points[5].X=x+0.4f*width;
                    points[5].Y=y+height;

                    points[6].X=x;
                    points[6].Y=y+0.82f*height;

                    points[7].X=x+0.35f*width;
                    points[7].Y=y+0.6f*height;

                    points[8].X=x+0.24f*width;
                    points[8].Y=y+0.54f*height;

                    points[9].X=x+0.59f*width;
                    points[9].Y=y+0.35f*height;

                    points[10].X=x+0.47f*width;
                    points[10].Y=y+0.3f*height;

                    break;
                // Case 3 turns case 1 half a turn, both flips at once, so the tip is the top-left
                // corner at p0. Each x and y fraction is 1 minus case 1's.
                case 3:
                    points[0].X=x;
                    points[0].Y=y;

                    points[1].X=x+0.3f*width;
                    points[1].Y=y+0.4f*height;

                    points[2].X=x+0.23f*width;
                    points[2].Y=y+0.44f*height;

                    points[3].X=x+0.49f*width;
                    points[3].Y=y+0.68f*height;

                    points[4].X=x+0.4f*width;
                    points[4].Y=y+0.72f*height;

                    points[5].X=x+0.6f*width;
                    points[5].Y=y+height;

                    points[6].X=x+width;
                    points[6].Y=y+0.82f*height;

                    points[7].X=x+0.65f*width;
                    points[7].Y=y+0.6f*height;

                    points[8].X=x+0.76f*width;
                    points[8].Y=y+0.54f*height;

                    points[9].X=x+0.41f*width;
                    points[9].Y=y+0.35f*height;

                    points[10].X=x+0.53f*width;
                    points[10].Y=y+0.3f*height;
                    break;
                // Case 4 flips case 1 left to right with the same point order. Each x fraction
                // becomes 1 minus case 1's, so the tip lands at the bottom-left corner.
                case 4:
                    points[0].X=x+width;
                    points[0].Y=y+0.18f*height;

                    points[1].X=x+0.6f*width;
                    points[1].Y=y;

                    points[2].X=x+0.4f*width;
                    points[2].Y=y+0.28f*height;

                    points[3].X=x+0.49f*width;
                    points[3].Y=y+0.32f*height;

                    points[4].X=x+0.23f*width;
                    points[4].Y=y+0.56f*height;

                    points[5].X=x+0.3f*width;
                    points[5].Y=y+0.6f*height;

                    points[6].X=x;
                    points[6].Y=y+height;

                    points[7].X=x+0.53f*width;
                    points[7].Y=y+0.7f*height;

                    points[8].X=x+0.41f*width;
                    points[8].Y=y+0.65f*height;

                    points[9].X=x+0.76f*width;
                    points[9].Y=y+0.46f*height;

                    points[10].X=x+0.65f*width;
                    points[10].Y=y+0.4f*height;
                    break;
            }
            // AddPolygon closes the figure itself. For an FlipMode outside 1 to 4 all points stay at
            // (0,0).
            path1.AddPolygon(points);
            path1.CloseFigure();

            return path1;
        }
    }
}
