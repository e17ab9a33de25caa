/*
 * Builds a hexagon path with flat top and bottom edges and pointed left and right ends. For text,
 * it finds the largest axis-aligned rectangle that fits inside that hexagon. CreatePath and
 * GetTextBounds each recompute the shared cornerInset from the first adjust value before using it,
 * so neither depends on the other having run first. DrawText replaces the base text area with the
 * inner rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    internal class HexagonShape:ShapeRenderer
    {
        /// <summary>
        /// Horizontal distance from each side to where the top and bottom edges begin; both
        /// CreatePath and GetTextBounds overwrite it.
        /// </summary>
        private float cornerInset;

        internal HexagonShape(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
        {
        }
        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            GraphicsPath path1=new GraphicsPath();
            if(this.Shape.adjustValues!=null)
            {
                if(this.Shape.adjustValues.Values.Count>0)
                    this.cornerInset=Math.Min(bounds.Width,bounds.Height)*Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000;
                else
                    this.cornerInset=Math.Min(bounds.Width,bounds.Height)*0.24f;
            }
            else
            {
                this.cornerInset=Math.Min(bounds.Width,bounds.Height)*0.24f;
            }
            // A zero or negative inset gives the plain bounds rectangle.
            if(this.cornerInset<=0)
            {
                path1.AddRectangle(bounds);
                path1.CloseFigure();
                return path1;
            }
            PointF[] points=new PointF[6];
            // For 200×100 with inset 24, the vertices from the origin are (24,0), (176,0),
            // (200,50), (176,100), (24,100), (0,50).
            points[0].X=this.cornerInset+this.OriginX;
            points[0].Y=this.OriginY;

            points[1].X=bounds.Width-this.cornerInset+this.OriginX;
            points[1].Y=this.OriginY;

            points[2].X=bounds.Width+this.OriginX;
            points[2].Y=bounds.Height/2+this.OriginY;

            points[3].X=bounds.Width-this.cornerInset+this.OriginX;
            points[3].Y=bounds.Height+this.OriginY;

            points[4].X=this.cornerInset+this.OriginX;
            points[4].Y=bounds.Height+this.OriginY;

            points[5].X=this.OriginX;
            points[5].Y=bounds.Height/2+this.OriginY;

            path1.AddLine(points[0],points[1]);
            path1.AddLine(points[1],points[2]);
            path1.AddLine(points[2],points[3]);
            path1.AddLine(points[3],points[4]);
            path1.AddLine(points[4],points[5]);
            path1.AddLine(points[5],points[0]);
            path1.CloseFigure();

            return path1;
        }
		internal override void DrawText()
		{
			RectangleF textBounds=this.GetTextBounds(this.Shape.GetBounds());
			base.DrawTextInBounds(textBounds);
		}
		/// <summary>
		/// Unlike CreatePath, this works from Shape.GetBounds() including its X and Y.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			if(this.Shape.adjustValues!=null)
			{
				if(this.Shape.adjustValues.Values.Count>0)
					this.cornerInset=Math.Min(bounds.Width,bounds.Height)*Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000;
				else
					this.cornerInset=Math.Min(bounds.Width,bounds.Height)*0.24f;
			}
			else
			{
				this.cornerInset=Math.Min(bounds.Width,bounds.Height)*0.24f;
			}
			if(this.cornerInset<=0)
				return bounds;

			float singleG=0.0f, singleH=0.0f, singleI = 0.0f;
			float singleL=cornerInset;
			float singleM=bounds.Height/2;

			// singleN is the shorter side divided by the longer, so it is at most 1. singleC and
			// singleJ bound the horizontal insets to try, and they are swapped when singleN is
			// above 0.5 so that singleC is never the larger.
			float singleN=(bounds.Width/bounds.Height),singleO;
			if(singleN>1)
				singleN=bounds.Height/bounds.Width;
			float singleC=singleL*singleN;
			float singleJ=singleL-singleL*singleN,swap;
			if(singleN>0.5)
			{
				swap=singleC;
				singleC=singleJ;
				singleJ=swap;
			}
			float singleD,Height,width;
			// Each step tries a horizontal inset singleD in whole units and puts the rectangle's
			// corner on the slanted edge, where the vertical inset is (Height/2)·(L−D)/L. The
			// largest area wins. For 200×100 with inset 24, singleC = singleJ = 12, which gives a
			// vertical inset of 25 and an area of 176 × 50 = 8800.
			for(singleD=singleC;singleD<=singleJ;singleD++)
			{
				Height=singleL-singleD;
				width=singleM*Height/singleL;
				singleO=(bounds.Width-2*(singleL-Height))*(bounds.Height-2*width);
				// A tie keeps the first inset tried. If no area is positive, both insets stay 0
				// and the full bounds are returned.
				if(singleO>singleG)
				{
					singleG=singleO;
					singleH=singleL-Height;
					singleI=width;
				}
			}
			RectangleF innerBounds=new RectangleF(bounds.X+singleH,bounds.Y+singleI,bounds.Width-2*singleH,bounds.Height-2*singleI);
			return innerBounds;
		}

    }
}
