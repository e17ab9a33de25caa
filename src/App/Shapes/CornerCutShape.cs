/*
 * Builds the GraphicsPath for a right triangle whose hypotenuse is recessed by a rectangular
 * notch, so that only an L-shaped band along the two legs remains. The first adjust value sets the
 * depth of the band under the horizontal leg, and the second sets the width of the band beside the
 * vertical leg. A zero cut yields the whole rectangle, and values that add up to exactly 100000
 * yield the plain triangle. Only the box's size is read from bounds; the points are placed from
 * OriginX and OriginY.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    /// <summary>
    /// Outline with one corner cut by an inner notch; FlipMode (1 to 4) picks which corner, and two
    /// adjust values size the cut.
    /// </summary>
    internal class CornerCutShape:ShapeRenderer
    {
        internal CornerCutShape(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
        {
        }
        /// <summary>
        /// Each call allocates a new path. bounds supplies only Width and Height, except in the
        /// rectangle fallback, which uses the position of bounds itself.
        /// </summary>
        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path1=new GraphicsPath();
            PointF[] points=new PointF[6];
            float singleC=0.0f;
            float singleJ=0.0f;
            float singleM=0.0f;
            if(this.Shape.adjustValues!=null)
            {
                if(this.Shape.adjustValues.Values.Count>0)
                {
                    // Both cuts scale with the shorter side. For a 200×100 box and a first value
                    // of 25000, singleC = 100 × 25000 / 100000 = 25.
                    singleC=Math.Min(bounds.Width,bounds.Height)*Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000;
                    // A list holding one value keeps the default second cut.
                    singleJ=this.Shape.adjustValues.Values.Count>1?Math.Min(bounds.Width,bounds.Height)*Convert.ToSingle(this.Shape.adjustValues.Values[1])/100000:Math.Min(bounds.Width,bounds.Height)*0.33333f;
                    // singleM is the raw sum of the two adjust values, not a length. It stays 0
                    // when there are no values, so the defaults never reach the triangle branch.
                    singleM=Convert.ToSingle(this.Shape.adjustValues.Values[0])+(this.Shape.adjustValues.Values.Count>1?Convert.ToSingle(this.Shape.adjustValues.Values[1]):33333f);
                }
                else
                {
                    // With no adjust values, both cuts default to a third of the shorter side; for
                    // a 200×100 box that is 33.33.
                    singleC=Math.Min(bounds.Width,bounds.Height)*0.33333f;
                    singleJ=Math.Min(bounds.Width,bounds.Height)*0.33333f;
                }
            }
            else
            {
                singleC=Math.Min(bounds.Width,bounds.Height)*0.33333f;
                singleJ=Math.Min(bounds.Width,bounds.Height)*0.33333f;
            }
            // A zero or negative first cut leaves no band, so the full bounds rectangle is
            // returned instead.
            if(singleC<=0)
            {
                path1.AddRectangle(bounds);
                path1.CloseFigure();
                return path1;
            }
            // A sum of exactly 100000 draws only the triangle with its right angle at the top-left
            // corner, whatever FlipMode is.
            if(singleM==100000)
            {
                points[0].X=this.OriginX;
                points[0].Y=this.OriginY;
                points[1].X=bounds.Width+this.OriginX;
                points[1].Y=this.OriginY;
                points[2].X=this.OriginX;
                points[2].Y=bounds.Height+this.OriginY;
                path1.AddLine(points[0],points[1]);
                path1.AddLine(points[1],points[2]);
                path1.AddLine(points[2],points[0]);
            }
            else
            {
                // singleN is where the hypotenuse from (Width,0) to (0,Height) reaches depth
                // singleC, and singleO is where it crosses x = singleJ. For 200×100 with singleC =
                // 25 and singleJ = 33.33: singleN = 75 × 2 = 150 and singleO = 166.67 × 0.5 =
                // 83.33.
                float singleN=(bounds.Height-singleC)*bounds.Width/bounds.Height;
                float singleO=(bounds.Width-singleJ)*bounds.Height/bounds.Width;
                // A FlipMode outside 1 to 4 leaves every point at (0,0), so the path collapses to a
                // single point.
                switch(this.Shape.FlipMode)
                {
                    // Case 1 puts the right angle top-left. It walks the top edge, returns along
                    // the hypotenuse to (150,25) in the example, crosses the notch to (33.33,25),
                    // drops to (33.33,83.33) on the hypotenuse, and ends at the bottom-left
                    // corner.
                    case 1:
                        points[0].X=this.OriginX;
                        points[0].Y=this.OriginY;

                        points[1].X=bounds.Width+this.OriginX;
                        points[1].Y=this.OriginY;

                        points[2].X=singleN+this.OriginX;
                        points[2].Y=singleC+this.OriginY;

                        points[3].X=singleJ+this.OriginX;
                        points[3].Y=singleC+this.OriginY;

                        points[4].X=singleJ+this.OriginX;
                        points[4].Y=singleO+this.OriginY;

                        points[5].X=this.OriginX;
                        points[5].Y=bounds.Height+this.OriginY;

                        break;
                    // Case 2 holds case 1's points mirrored top to bottom, in reverse order, which
                    // puts the right angle at the bottom-left corner.
                    case 2:
                        points[0].X=this.OriginX;
                        points[0].Y=this.OriginY;

                        points[1].X=singleJ+this.OriginX;
                        points[1].Y=bounds.Height-singleO+this.OriginY;

                        points[2].X=singleJ+this.OriginX;
                        points[2].Y=bounds.Height-singleC+this.OriginY;

                        points[3].X=singleN+this.OriginX;
                        points[3].Y=bounds.Height-singleC+this.OriginY;

                        points[4].X=bounds.Width+this.OriginX;
                        points[4].Y=bounds.Height+this.OriginY;

                        points[5].X=this.OriginX;
                        points[5].Y=bounds.Height+this.OriginY;

                        break;
                    // Case 3 holds case 1's points mirrored through both axes, which puts the
                    // right angle at the bottom-right corner.
                    case 3:
                        points[0].X=this.OriginX+bounds.Width;
                        points[0].Y=this.OriginY;

                        points[1].X=bounds.Width+this.OriginX;
                        points[1].Y=this.OriginY+bounds.Height;

                        points[2].X=this.OriginX;
                        points[2].Y=bounds.Height+this.OriginY;

                        points[3].X=bounds.Width-singleN+this.OriginX;
                        points[3].Y=bounds.Height-singleC+this.OriginY;

                        points[4].X=bounds.Width-singleJ+this.OriginX;
                        points[4].Y=bounds.Height-singleC+this.OriginY;

                        points[5].X=this.OriginX+bounds.Width-singleJ;
                        points[5].Y=bounds.Height-singleO+this.OriginY;

                        break;
                    // Case 4 holds case 1's points mirrored left to right, in reverse order, which
                    // puts the right angle at the top-right corner.
                    case 4:
                        points[0].X=this.OriginX;
                        points[0].Y=this.OriginY;

                        points[1].X=bounds.Width+this.OriginX;
                        points[1].Y=this.OriginY;

                        points[2].X=bounds.Width+this.OriginX;
                        points[2].Y=bounds.Height+this.OriginY;

                        points[3].X=bounds.Width-singleJ+this.OriginX;
                        points[3].Y=singleO+this.OriginY;

                        points[4].X=bounds.Width-singleJ+this.OriginX;
                        points[4].Y=singleC+this.OriginY;

                        points[5].X=bounds.Width-singleN+this.OriginX;
                        points[5].Y=singleC+this.OriginY;
                        break;
                }
                // The six segments join the points in array order, so the order within each case
                // is the order of the outline.
                path1.AddLine(points[0],points[1]);
                path1.AddLine(points[1],points[2]);
                path1.AddLine(points[2],points[3]);
                path1.AddLine(points[3],points[4]);
                path1.AddLine(points[4],points[5]);
                path1.AddLine(points[5],points[0]);
                path1.CloseFigure();
            }
            return path1;
        }
    }
}
