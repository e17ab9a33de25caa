using App.Shapes;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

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
			if (!shapeInfo.Fill.method_0())
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(shapeInfo.GetBounds());
				// The brush is built from a path of the same bounds, so brush geometry matches the
				// filled rectangle.
				Brush brush = GeometryHelper.smethod_0(shapeInfo.Fill, graphicsPath);
				graphicsContext.FillRect(brush, shapeInfo.GetBounds());
			}
			if (!shapeInfo.Line.method_0())
			{
				ArrowheadStyle startArrowhead = shapeInfo.Line.method_2();
				ArrowheadStyle endArrowhead = shapeInfo.Line.method_8();
				// Arrowheads are cleared on the shared line object only while the pen is made and
				// used, then restored. If either call throws, they stay None.
				shapeInfo.Line.method_3(ArrowheadStyle.None);
				shapeInfo.Line.method_9(ArrowheadStyle.None);
				Pen pen = GeometryHelper.smethod_4(shapeInfo.Line);
				graphicsContext.DrawRectangle(pen, shapeInfo.X, shapeInfo.Y, shapeInfo.Width, shapeInfo.Height);
				shapeInfo.Line.method_3(startArrowhead);
				shapeInfo.Line.method_9(endArrowhead);
			}
		}

		internal override void Draw()
		{
			RectangleShape3.FillAndOutline(graphics, info);
			vmethod_4();
		}
	}
}
