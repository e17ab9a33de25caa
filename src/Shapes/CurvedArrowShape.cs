/*
 * Draws an arch-shaped curved arrow: a left leg rising from the bottom edge, a rounded top built
 * from quarter-ellipse arcs, and a right leg ending in a downward head whose tip sits at 0.66 of
 * the height. All proportions are fixed fractions of the box. The constructor sets a mirror or
 * half-turn transform on the inherited graphics context, chosen by FlipMode, before any path is
 * built.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace Shapes{
	internal class CurvedArrowShape:ShapeBase{
		#region 构造方法
		internal CurvedArrowShape(IGraphicsContext context,float offsetX,float offsetY, ShapeInfo  shapeInfo):base(context,offsetX,offsetY,shapeInfo){
			// Each matrix maps x' = m11*x + m21*y + dx and y' = m12*x + m22*y + dy, using only the
			// box width and height. Mode 2 mirrors vertically (y 10 in a box 100 high lands at
			// 90), mode 3 turns by 180 degrees and mode 4 mirrors horizontally. Other modes leave
			// the transform untouched.
			switch(this.info.FlipMode){
				case 2:
					float vFlipM11=1;
					float vFlipM12=0;
					float vFlipM21=0;
					float vFlipM22=-1;
					float vFlipDx=0;
					RectangleF vFlipBounds=this.info.GetBounds();
					Matrix vFlipMatrix=new Matrix(vFlipM11,vFlipM12,vFlipM21,vFlipM22,vFlipDx,vFlipBounds.Height);
					this.graphics.SetTransform(vFlipMatrix);
					break;
				case 3:
					float rotM11=-1;
					float rotM12=0;
					float rotM21=0;
					float rotM22=-1;
					float rotDx=this.info.GetBounds().Width;
					RectangleF rotBounds=this.info.GetBounds();
					Matrix rotMatrix=new Matrix(rotM11,rotM12,rotM21,rotM22,rotDx,rotBounds.Height);
					this.graphics.SetTransform(rotMatrix);
					break;
				case 4:
					float hFlipM11=-1;
					float hFlipM12=0;
					float hFlipM21=0;
					float hFlipM22=1;
					RectangleF hFlipBounds=this.info.GetBounds();
					float hFlipDx=hFlipBounds.Width;
					float hFlipDy=0;
					Matrix hFlipMatrix=new Matrix(hFlipM11,hFlipM12,hFlipM21,hFlipM22,hFlipDx,hFlipDy);
					this.graphics.SetTransform(hFlipMatrix);
					break;
			}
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
			float left=bounds.X;
			float top=bounds.Y;
			float width=bounds.Width;
			float height=bounds.Height;
			float shaftWidth=width*0.28f;
			float innerTop=height*0.26f;
			float headHalfWidth=width*0.28f;
			float headHeight=height*0.28f;
			float arcWidth=width*0.4f;
			float arcHeight=height*0.36f;
			float tipY=height*0.66f;
			// headHalfWidth is zero when the width is zero; the shaft then takes a quarter of the
			// line weight and the head height drops to zero.
			if(headHalfWidth==0){
				shaftWidth=this.info.Line.Weight/4;
				headHeight=0;
			}
			//创建路径；
			GraphicsPath path=new GraphicsPath();
			// For a width of 100 the head spans x 44 to 100 with its tip at 72. shaftOffset
			// 28-14=14 centres the 28-wide shaft under it, from 58 to 86.
			float shaftOffset=headHalfWidth-shaftWidth/2;
			float rightArcX=left+(width-arcWidth-shaftOffset);
			float innerArcWidth=arcWidth-shaftWidth;
			float innerArcHeight=arcHeight-innerTop;
			// The outer edge is the top-left quarter arc, the straight top and the top-right
			// quarter arc, whose ellipse ends at x 86 in the example, on the outer side of the
			// right shaft.
			path.AddArc(left,top,arcWidth*2,arcHeight*2,180,90);
			path.AddLine(left+arcWidth,top,rightArcX,top);
			path.AddArc(rightArcX-arcWidth,top,2*arcWidth,2*arcHeight,270,90);
			path.AddLine(left+(width-shaftOffset),top+arcHeight,left+(width-shaftOffset),top+(tipY-headHeight));
			path.AddLine(left+(width-shaftOffset),top+(tipY-headHeight),left+width,top+(tipY-headHeight));
			path.AddLine(left+width,top+(tipY-headHeight),left+(width-headHalfWidth),top+tipY);
			path.AddLine(left+(width-headHalfWidth),top+tipY,left+width-2*headHalfWidth,top+(tipY-headHeight));
			path.AddLine(left+width-2*headHalfWidth,top+(tipY-headHeight),left+(width-2*headHalfWidth)+shaftOffset,top+(tipY-headHeight));
			// Negative sweeps trace the inner edge backwards. The inner arcs are
			// arcWidth-shaftWidth wide and start at innerTop, so they share the centre row
			// arcHeight with the outer arcs and keep the top band 0.26 of the height thick.
			path.AddArc(rightArcX-innerArcWidth,top+innerTop,2*innerArcWidth,2*innerArcHeight,0,-90);
			path.AddArc(left+shaftWidth,top+innerTop,2*innerArcWidth,2*innerArcHeight,270,-90);
			// The path goes down the inner side of the left leg, across the bottom, and up its
			// outer side to where the first arc began.
			path.AddLine(left+shaftWidth,top+arcHeight,left+shaftWidth,top+height);
			path.AddLine(left+shaftWidth,top+height,left,top+height);
			path.AddLine(left,top+height,left,top+arcHeight);
			//封闭路径
			path.CloseFigure();
			return path;
		}
		#endregion
	}
}
