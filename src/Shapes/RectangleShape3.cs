using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering2;
using ns29;

namespace Shapes
{
	internal class RectangleShape3 : ShapeBase
	{
		internal RectangleShape3(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// Fills and strokes the shape bounds directly, without CreatePath.
		/// </summary>
		private static void FillAndOutline(IGraphicsContext graphicsContext, ShapeInfo shapeInfo)
		{
			if (!shapeInfo.Fill.IsEmpty())
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(shapeInfo.GetBounds());
				// The brush is built from a path of the same bounds, so brush geometry matches the
				// filled rectangle.
				Brush brush = GeometryHelper.smethod_0(shapeInfo.Fill, graphicsPath);
				graphicsContext.imethod_37(brush, shapeInfo.GetBounds());
			}
			if (!shapeInfo.Line.IsEmpty())
			{
				ArrowheadStyleKind startArrowhead = shapeInfo.Line.GetStartArrowhead();
				ArrowheadStyleKind endArrowhead = shapeInfo.Line.GetEndArrowhead();
				// Arrowheads are cleared on the shared line object only while the pen is made and
				// used, then restored. If either call throws, they stay None.
				shapeInfo.Line.SetStartArrowhead(ArrowheadStyleKind.None);
				shapeInfo.Line.SetEndArrowhead(ArrowheadStyleKind.None);
				Pen pen = GeometryHelper.smethod_4(shapeInfo.Line);
				graphicsContext.imethod_23(pen, shapeInfo.X, shapeInfo.Y, shapeInfo.Width, shapeInfo.Height);
				shapeInfo.Line.SetStartArrowhead(startArrowhead);
				shapeInfo.Line.SetEndArrowhead(endArrowhead);
			}
		}

		internal override void Draw()
		{
			RectangleShape3.FillAndOutline(interface70_0, class1378_0);
			vmethod_4();
		}
	}
}
