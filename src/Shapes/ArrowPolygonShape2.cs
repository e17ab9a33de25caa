/*
 * Builds the outline of a vertical double-headed arrow, with one head pointing up and one pointing
 * down, as a GraphicsPath. CreatePath turns zero to two adjust values, scaled by 21600, into the
 * shaft width and into the row where each head meets the shaft. With no adjust values it falls
 * back to fixed fractions of the box. When the computed sizes collapse to zero or below, it
 * returns a line figure or a triangle instead. Points are placed from the inherited Left and Top,
 * not from bounds.X and bounds.Y.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace Shapes{
	/// <summary>
	/// Holds no state of its own; every coordinate comes from the bounds passed to CreatePath, the
	/// adjust values in info and the inherited Left and Top.
	/// </summary>
	internal class ArrowPolygonShape2:ShapeBase{
		#region 构造方法
		internal ArrowPolygonShape2(IGraphicsContext context,float offsetX,float offsetY, ShapeInfo  shapeInfo):base(context,offsetX,offsetY,shapeInfo){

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
			// Both placeholders are overwritten by every branch of the switch below, since default
			// also catches counts of zero and of three or more.
			float shapeWidth=1;
			float shapeHeight=1;
			//生成箭头的顶点坐标点的数组。
			PointF[] points=new PointF[10]; 	
			//生成路径
			GraphicsPath path=new GraphicsPath();

			// With no adjust value, a 100 by 200 box gives shapeHeight 200-40.2=159.8 and
			// shapeWidth 100-2*23.69=52.63, so the shaft runs from x 23.69 to 76.31 and the heads
			// end at y 40.2 and 159.8.
			switch(this.info.adjustValues.Values.Count){
				default:
					//自选图形高度
					shapeHeight=bounds.Height-bounds.Height*0.20101851f;
					//自选图形宽度
					shapeWidth=bounds.Width-2*(bounds.Width*0.23685186f);
					break;
				case 1:
					// Id 327 is read as the horizontal handle: a value of 5400 on a width of 100
					// gives 100-2*(5400/21600)*100=50. Any other id is read as the vertical
					// handle, where 5400 leaves shapeHeight at 0.75 of the height.
					if(((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId()==327){
						//读取用户调整控点x坐标所设置的值并将所设置的值作为自选图形宽度
						shapeWidth=bounds.Width-2*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)*bounds.Width;
						//自选图形高度
						shapeHeight=bounds.Height-bounds.Height*0.20101851f;
					}
					else{
						//自选图形宽度
						shapeWidth=bounds.Width-2*(bounds.Width*0.23685186f);
						//读取用户调整控点y坐标所设置的值并将所设置的值作为自选图形高度
						shapeHeight=bounds.Height-Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600*bounds.Height;
					}
					break;
				// With two values the first is taken as the width handle and the second as the
				// height handle, without checking their ids.
				case 2:
					//读取用户调整控点x坐标所设置的值并将所设置的值作为自选图形宽度
					shapeWidth=bounds.Width-2*(Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value)/21600)*bounds.Width;
					//读取用户调整控点y坐标所设置的值并将所设置的值作为自选图形高度
					shapeHeight=bounds.Height-Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value)/21600*bounds.Height;
					break;
			}
			//如果自选图形的宽度小于等于0，高度为图形包围框的宽度则生成若干条直线
			if(shapeWidth<=0&&shapeHeight==bounds.Width){
				// This case tests shapeHeight against the box width and returns an open path with
				// no CloseFigure: a horizontal line from the left middle to the right middle, plus
				// the right edge from top to bottom. GraphicsPath joins each AddLine to the
				// previous end point, so the right edge is traced through points[2].
				points[0]=new PointF(Left,bounds.Height/2+Top);
				points[1]=new PointF(bounds.Width+Left,Top);
				points[2]=new PointF(bounds.Width+Left,bounds.Height/2+Top);
				points[3]=new PointF(bounds.Width+Left,bounds.Height+Top);
				path.AddLine(points[0],points[2]);
				path.AddLine(points[1],points[2]);
				path.AddLine(points[2],points[3]);
				return path;
			}
			//如果自选图形的宽度和高度均小于等于0则生成三角形
			else if(shapeWidth<=0&&shapeHeight<=0){
				// When both sizes are at or below zero, the result is a closed triangle with its
				// base on the left edge and its apex at the right middle.
				points[0]=new PointF(Left,Top);
				points[1]=new PointF(bounds.Width+Left,bounds.Height/2+Top);
				points[2]=new PointF(Left,bounds.Height+Top);
				path.AddLine(points[0],points[1]);
				path.AddLine(points[1],points[2]);
				path.AddLine(points[2],points[0]);		
				return path;
			}
			// FlipMode selects the flip variant. Cases 1 to 4 build the same points with
			// Left/Top offsets. Any other value leaves every point at the
			// origin.
			switch(this.info.FlipMode){
				// Points run clockwise from the left end of the upper head base: up to the top
				// tip, out to the right, in to the shaft, down its right side, out to the lower
				// head, to the bottom tip and back up the left side. bounds.Height-shapeHeight is
				// the depth of each head, 40.2 in the 100 by 200 default.
				case 1:
					//生成箭头的顶点坐标点的数组。
					points[0]=new PointF(Left,bounds.Height-shapeHeight+Top);
					points[1]=new PointF(bounds.Width/2+Left,Top);
					points[2]=new PointF(bounds.Width+Left,bounds.Height-shapeHeight+Top);
					points[3]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,bounds.Height-shapeHeight+Top);
					points[4]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,shapeHeight+Top);
					points[5]=new PointF(bounds.Width+Left,shapeHeight+Top);
					points[6]=new PointF(bounds.Width/2+Left,bounds.Height+Top);
					points[7]=new PointF(Left,shapeHeight+Top);
					points[8]=new PointF((bounds.Width-shapeWidth)/2+Left,shapeHeight+Top);
					points[9]=new PointF((bounds.Width-shapeWidth)/2+Left,bounds.Height-shapeHeight+Top);
					break;
				case 2:
					//生成箭头的顶点坐标点的数组。
					points[0]=new PointF(Left,bounds.Height-shapeHeight+Top);
					points[1]=new PointF(bounds.Width/2+Left,Top);
					points[2]=new PointF(bounds.Width+Left,bounds.Height-shapeHeight+Top);
					points[3]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,bounds.Height-shapeHeight+Top);
					points[4]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,shapeHeight+Top);
					points[5]=new PointF(bounds.Width+Left,shapeHeight+Top);
					points[6]=new PointF(bounds.Width/2+Left,bounds.Height+Top);
					points[7]=new PointF(Left,shapeHeight+Top);
					points[8]=new PointF((bounds.Width-shapeWidth)/2+Left,shapeHeight+Top);
					points[9]=new PointF((bounds.Width-shapeWidth)/2+Left,bounds.Height-shapeHeight+Top);
					break;
				case 3:
					//生成箭头的顶点坐标点的数组。
					points[0]=new PointF(Left,bounds.Height-shapeHeight+Top);
					points[1]=new PointF(bounds.Width/2+Left,Top);
					points[2]=new PointF(bounds.Width+Left,bounds.Height-shapeHeight+Top);
					points[3]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,bounds.Height-shapeHeight+Top);
					points[4]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,shapeHeight+Top);
					points[5]=new PointF(bounds.Width+Left,shapeHeight+Top);
					points[6]=new PointF(bounds.Width/2+Left,bounds.Height+Top);
					points[7]=new PointF(Left,shapeHeight+Top);
					points[8]=new PointF((bounds.Width-shapeWidth)/2+Left,shapeHeight+Top);
					points[9]=new PointF((bounds.Width-shapeWidth)/2+Left,bounds.Height-shapeHeight+Top);
					break;
				case 4:
					//生成箭头的顶点坐标点的数组。
					points[0]=new PointF(Left,bounds.Height-shapeHeight+Top);
					points[1]=new PointF(bounds.Width/2+Left,Top);
					points[2]=new PointF(bounds.Width+Left,bounds.Height-shapeHeight+Top);
					points[3]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,bounds.Height-shapeHeight+Top);
					points[4]=new PointF((bounds.Width-shapeWidth)/2+shapeWidth+Left,shapeHeight+Top);
					points[5]=new PointF(bounds.Width+Left,shapeHeight+Top);
					points[6]=new PointF(bounds.Width/2+Left,bounds.Height+Top);
					points[7]=new PointF(Left,shapeHeight+Top);
					points[8]=new PointF((bounds.Width-shapeWidth)/2+Left,shapeHeight+Top);
					points[9]=new PointF((bounds.Width-shapeWidth)/2+Left,bounds.Height-shapeHeight+Top);
					break;
			}
			//添加每个顶点之间的直线。
			path.AddLine(points[0],points[1]);
			path.AddLine(points[1],points[2]);
			path.AddLine(points[2],points[3]);
			path.AddLine(points[3],points[4]);
			path.AddLine(points[4],points[5]);
			path.AddLine(points[5],points[6]);
			path.AddLine(points[6],points[7]);
			path.AddLine(points[7],points[8]);
			path.AddLine(points[8],points[9]);
			path.AddLine(points[9],points[0]);
			//封闭路径
			path.CloseFigure();
		
			return path;
		}
		#endregion
	}
}
