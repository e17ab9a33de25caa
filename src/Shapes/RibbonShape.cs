/*
 * Builds a ribbon-like outline as one 18-point polygon: a pointed tip at the top and bottom
 * centre, a full-width horizontal band across the middle, a central column, and slanted wings set
 * in by tipInset. Four parameters set the shape: band top, tip inset, tip depth and center inset.
 * CreatePath reads any subset of them from the adjust values, scaled by 21600, and derives the
 * rest of the geometry from them. Points are placed relative to bounds.X and bounds.Y, and the
 * outline is mirrored both left to right and top to bottom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace Shapes{
	internal class RibbonShape:ShapeBase{
		#region 构造方法
		internal RibbonShape(IGraphicsContext context,float offsetX,float offsetY, ShapeInfo  shapeInfo):base(context,offsetX,offsetY,shapeInfo){

		}
		#endregion

		#region 实现从基类继承下来的抽象方法：CreatePath(RectangleF bounds)（生成指定的自选图形路径）
		/// <summary>
		/// 功能：实现从基类继承下来的抽象方法：CreatePath(RectangleF bounds)
		/// 描述：生成指定的自选图形路径
		/// 参数：绘制图形的包围框
		/// 返回值：生成的图形的路径
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds){
			GraphicsPath path=new GraphicsPath();
			float centerWidth=0;
			float innerOffset=0;
			float notchY=0;
			float bandHeight=0;
			// All four parameters start at zero and stay zero if no branch below assigns them.
			float bandTop=0;
			float tipInset=0;
			float tipDepth=0;
			float centerInset=0;
			PointF[] points=new PointF[18];

			// The number of adjust values chooses the branch, and GetPropertyId of each one tells which
			// parameter it replaces: 327 band top, 328 tip inset, 329 tip depth, 330 center inset.
			// Any parameter not supplied keeps its default.
			switch(this.info.adjustValues.Values.Count){
				// For a 216 by 216 box the defaults give bandTop 55.0, tipInset 52, tipDepth 26.3
				// and centerInset 81.93.
				default:
					bandTop=bounds.Height*0.25462964f;
					tipInset=bounds.Width	*5200/21600	;
					tipDepth=bounds.Height	*2630/21600	;
					centerInset=bounds.Width	*8193/21600	;
					break;
				// A single value replaces only the parameter its id names. Ids other than 327, 328
				// and 329 all fall to the last branch and set center inset.
				case 1:
					if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*5200/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*8193/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==328){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*8193/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==329){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width*5200/21600;
						tipDepth=bounds.Height*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600;
						centerInset=bounds.Width*8193/21600;
					}
					else{
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width	*5200/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600	;
					}
					break;
				case 2:
					// The pair tests expect the ids in ascending order across the first and second
					// value. A pair in any other order, or one repeating an id, matches no branch
					// and leaves all four parameters at zero.
					if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==328){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*8193/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==329){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*5200/21600	;
						tipDepth=bounds.Height*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600;
						centerInset=bounds.Width*8193/21600;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==330){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*5200/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==328&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==329){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600	;
						tipDepth=bounds.Height	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
						centerInset=bounds.Width	*8193/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==328&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==330){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==329&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==330){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width*5200/21600;
						tipDepth=bounds.Height*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
					}
					break;
				case 3:
					// Triples are matched the same way, and each accepted triple is listed in
					// ascending id order.
					if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==328&&((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId()==329){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
						tipDepth=bounds.Height	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value)/21600	;
						centerInset=bounds.Width	*8193/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==329&&((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId()==330){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*5200/21600	;
						tipDepth=bounds.Height*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600;
						centerInset=bounds.Width*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value)/21600;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==328&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==329&&((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId()==330){
						bandTop=bounds.Height*0.25462964f;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600	;
						tipDepth=bounds.Height	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value)/21600	;
					}
					else if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327&&((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId()==328&&((AdjustValue)this.info.adjustValues.Values[2]).GetPropertyId()==330){
						bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
						tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
						tipDepth=bounds.Height	*2630/21600	;
						centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value)/21600	;
					}
					break;
				case 4:
					// Four values are taken in the fixed order 327, 328, 329, 330, without
					// checking their ids.
					bandTop=bounds.Height	*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)	;
					tipInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600	;
					tipDepth=bounds.Height	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[2]).Value)/21600	;
					centerInset=bounds.Width	*Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[3]).Value)/21600	;
					break;
			}
			// centerWidth is the column between the two center insets, innerOffset runs from the
			// tip inset to the middle, and bandHeight is what lies between bandTop and its mirror
			// at the bottom. The defaults on 216 give 52.14, 56 and 106.0. An adjusted bandTop of
			// half the height (value 10800) makes bandHeight zero.
			centerWidth=bounds.Width-centerInset*2;
			innerOffset=bounds.Width/2f-tipInset;
			notchY=tipDepth;
			bandHeight=bounds.Height-bandTop*2;
			
			// Points run clockwise from the top tip: right wing, column edge, band top, band right
			// end, band bottom, column, lower wing, bottom tip, then the same on the left back up
			// to the upper left wing.
			points[0]=new PointF(bounds.X+bounds.Width/2,bounds.Y);
			points[1]=new PointF(bounds.X+bounds.Width-tipInset,bounds.Y+notchY);
			points[2]=new PointF(bounds.X+bounds.Width/2+centerWidth/2,bounds.Y+notchY);
			points[3]=new PointF(bounds.X+bounds.Width/2+centerWidth/2,bounds.Y+bandTop);
			points[4]=new PointF(bounds.X+bounds.Width,bounds.Y+bandTop);
			points[5]=new PointF(bounds.X+bounds.Width,bounds.Y+bandTop+bandHeight);
			points[6]=new PointF(bounds.X+bounds.Width/2+centerWidth/2,bounds.Y+bandTop+bandHeight);
			// bandTop+bandHeight+bandTop-notchY reduces to the height minus notchY, so the lower
			// wing mirrors the upper one. In the default 216 box this is 189.7.
			points[7]=new PointF(bounds.X+bounds.Width/2+centerWidth/2,bounds.Y+bandTop+bandHeight+bandTop-notchY);
			points[8]=new PointF(bounds.X+bounds.Width-tipInset,bounds.Y+bandTop+bandHeight+bandTop-notchY);
			points[9]=new PointF(bounds.X+bounds.Width/2,bounds.Y+bounds.Height);
			points[10]=new PointF(bounds.X+tipInset,bounds.Y+bandTop+bandHeight+bandTop-notchY);
			// tipInset+innerOffset-centerWidth/2 reduces to Width/2-centerWidth/2, which equals
			// centerInset, so points 11 and 12 line up with the left column edge at points 15 and
			// 16.
			points[11]=new PointF(bounds.X+tipInset+innerOffset-centerWidth/2,bounds.Y+bandTop+bandHeight+bandTop-notchY);
			points[12]=new PointF(bounds.X+tipInset+innerOffset-centerWidth/2,bounds.Y+bandTop+bandHeight);
			points[13]=new PointF(bounds.X,bounds.Y+bandTop+bandHeight);
			points[14]=new PointF(bounds.X,bounds.Y+bandTop);
			points[15]=new PointF(bounds.X+centerInset,bounds.Y+bandTop);
			points[16]=new PointF(bounds.X+centerInset,bounds.Y+notchY);
			points[17]=new PointF(bounds.X+tipInset,bounds.Y+notchY);
			// AddPolygon adds the points as one closed figure, so no CloseFigure call follows.
			path.AddPolygon(points);

			return path;
		}
		#endregion
	}
}
