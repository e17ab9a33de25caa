/*
 * Draws a preset geometry: a GeometryPresetShape set to fill mode const_77 turns the shape's box
 * into an array of paths. Each path is then filled and stroked in turn, and the text follows, all
 * under one saved, anti-aliased graphics state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
    internal class FillAndStrokeRenderer:ShapeRenderer
    {
		internal FillAndStrokeRenderer(IGraphicsContext graphics,float left,float top,ShapeElement shape):base(graphics,left,top,shape)
		{
		}
		internal override void Draw()
		{
			GeometryPresetShape preset=new GeometryPresetShape();
			preset.SetFillMode(GeometryFillMode.const_77);
			float fX=this.OriginX;
			float fY=this.OriginY;
			float fWidth=this.Shape.GetBounds().Width;
			float fHeight=this.Shape.GetBounds().Height;
			RectangleF rect=new RectangleF(fX,fY,fWidth,fHeight);
			GraphicsState gs=this.Context.Save();
			this.Context.SmoothingMode=SmoothingMode.AntiAlias;
			Pen linePen=ShapeRenderer3.CreateLinePen(this.Shape.Line);
			GraphicsPath [] paths=preset.CreatePaths(rect.X,rect.Y,rect.Width,rect.Height);
			int pathCount=paths.Length;
			// An empty path array ends Draw here, before DrawText is reached.
			if(pathCount==0)
				return;
			for(int index=0;index<pathCount;index++)
			{
				// Fill and outline are each skipped when IsNoFill and IsHidden report them unset; every path
				// gets its own brush.
				if(!this.Shape.Fill.IsNoFill())
				{
					Brush fillBrush=ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill,paths[index]);
					this.Context.FillPath(fillBrush,paths[index]);
				}
				if(!this.Shape.Line.IsHidden())
					this.Context.DrawPath(linePen,paths[index]);
			}
            base.DrawText();
			this.Context.Restore(gs);
		}
    }
}
