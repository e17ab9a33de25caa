/*
 * Draws a curly brace straight onto the context, spanning the box's height: it points left for
 * FlipMode 1 or 2 and right for 3 or 4, and the shape's text is drawn afterwards. The first adjust
 * value sets the height of the quarter-ellipse bends, and the second sets how far down the point
 * sits. Draw saves the graphics state, turns on anti-aliasing, and restores the state only after
 * the text is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    internal class CylinderRenderer:ShapeRenderer
    {
		internal CylinderRenderer(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
		{
		}
		internal override void Draw()
		{
			float fX=this.Left;
			float fY=this.Top;

			float fWidth=this.Shape.GetBounds().Width;
			float fHeight=this.Shape.GetBounds().Height;
			GraphicsState gs=this.Context.Save();
			this.Context.SmoothingMode=SmoothingMode.AntiAlias;

			RectangleF rect=new RectangleF(this.Left,this.Top,fWidth,fHeight);
			GraphicsPath path1=new GraphicsPath();
			path1.AddRectangle(rect);
			// The fill brush is sized from the bounding rectangle path1, not from the brace
			// outline that is filled below.
			Brush fillBrush=ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill,path1);
			Pen linePen=ShapeRenderer3.CreateLinePen(this.Shape.Line);
			float singleA=0;
			float singleB=0;
			if(this.Shape.adjustValues!=null)
			{
				if(this.Shape.adjustValues.Values.Count>0)
				{
					// singleA is half the height of each bend's ellipse; a 100-tall box with a
					// first value of 10000 gives about 4.76. A zero result becomes 0.1 so the
					// ellipses keep some height.
					singleA=fHeight*Convert.ToSingle(this.Shape.adjustValues.Values[0])/209999.98f;
					if(singleA==0)
						singleA=0.1F;
					// singleB is the depth of the point below the top edge; without a second value
					// it sits at mid-height.
					singleB=this.Shape.adjustValues.Values.Count>1?fHeight*Convert.ToSingle(this.Shape.adjustValues.Values[1])/100000:3*fHeight/6;
				}
				else
				{
					// Without adjust values the bends use a height of 1/35 (about 2.86 for a
					// height of 100), and the point sits at mid-height.
					singleA=fHeight/35;
					singleB=3*fHeight/6;
				}
			}
			else
			{
				singleA=fHeight/35;
				singleB=3*fHeight/6;
			}
			switch(Shape.FlipMode)
			{
				// Here the brace runs from (x+Width, y) through the point on the left edge at
				// y+singleB to (x+Width, y+Height), with straight stems at x+Width/2. Each arc is
				// a quarter of a Width-wide ellipse centred on a right corner or on the left edge.
				case 1:
				case 2:
					if(!this.Shape.Fill.IsNoFill())
					{
						GraphicsPath path2=new GraphicsPath();
						path2.AddArc(fX+fWidth/2,fY,fWidth,2*singleA,270,-90);
						path2.AddLine(fX+fWidth/2,fY+singleA,fX+fWidth/2,fY+singleB-singleA);
						path2.AddArc(fX-fWidth/2,fY+singleB-2*singleA,fWidth,2*singleA,0,90);
						path2.AddArc(fX-fWidth/2,fY+singleB,fWidth,2*singleA,270,90);
						path2.AddLine(fX+fWidth/2,fY+singleB+singleA,fX+fWidth/2,fY+fHeight-singleA);
						path2.AddArc(fX+fWidth/2,fY+fHeight-2*singleA,fWidth,2*singleA,180,-90);
						// Closing joins the end back to the start along the right edge, so the
						// fill lies between the brace and that edge. The outline below strokes
						// only the four arcs and two stems.
						path2.CloseFigure();
						this.Context.FillPath(fillBrush,path2);
					}
					if(!this.Shape.Line.IsHidden())
					{
						this.Context.DrawArc(linePen,fX+fWidth/2,fY,fWidth,2*singleA,270,-90);
						this.Context.DrawArc(linePen,fX-fWidth/2,fY+singleB-2*singleA,fWidth,2*singleA,0,90);
						this.Context.DrawArc(linePen,fX-fWidth/2,fY+singleB,fWidth,2*singleA,270,90);
						this.Context.DrawArc(linePen,fX+fWidth/2,fY+fHeight-2*singleA,fWidth,2*singleA,180,-90);
						this.Context.DrawLine(linePen,fX+fWidth/2,fY+singleA,fX+fWidth/2,fY+singleB-singleA);
						this.Context.DrawLine(linePen,fX+fWidth/2,fY+singleB+singleA,fX+fWidth/2,fY+fHeight-singleA);
					}
					break;
				// FlipMode 3 and 4 mirror the brace left to right, pointing at the right edge,
				// with the fill between it and the left edge. Any other FlipMode draws only the
				// text.
				case 3:
				case 4:
					if(!this.Shape.Fill.IsNoFill())
					{
						GraphicsPath path2=new GraphicsPath();
						path2.AddArc(fX-fWidth/2,fY,fWidth,2*singleA,270,90);
						path2.AddLine(fX+fWidth/2,fY+singleA,fX+fWidth/2,fY+singleB-singleA);
						path2.AddArc(fX+fWidth/2,fY+singleB-2*singleA,fWidth,2*singleA,180,-90);
						path2.AddArc(fX+fWidth/2,fY+singleB,fWidth,2*singleA,270,-90);
						path2.AddLine(fX+fWidth/2,fY+singleB+singleA,fX+fWidth/2,fY+fHeight-singleA);
						path2.AddArc(fX-fWidth/2,fY+fHeight-2*singleA,fWidth,2*singleA,0,90);
						path2.CloseFigure();
						this.Context.FillPath(fillBrush,path2);
					}
					if(!this.Shape.Line.IsHidden())
					{
						this.Context.DrawArc(linePen,fX-fWidth/2,fY,fWidth,2*singleA,270,90);
						this.Context.DrawArc(linePen,fX+fWidth/2,fY+singleB-2*singleA,fWidth,2*singleA,180,-90);
						this.Context.DrawArc(linePen,fX+fWidth/2,fY+singleB,fWidth,2*singleA,270,-90);
						this.Context.DrawArc(linePen,fX-fWidth/2,fY+fHeight-2*singleA,fWidth,2*singleA,0,90);
						this.Context.DrawLine(linePen,fX+fWidth/2,fY+singleA,fX+fWidth/2,fY+singleB-singleA);
						this.Context.DrawLine(linePen,fX+fWidth/2,fY+singleB+singleA,fX+fWidth/2,fY+fHeight-singleA);
					}
					break;
			}
            base.DrawText();
			this.Context.Restore(gs);
		}
    }
}
