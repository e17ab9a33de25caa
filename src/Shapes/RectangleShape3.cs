/*
 * Draws a rectangle directly instead of through a path: Draw fills the shape's bounds, strokes its
 * outline without arrowheads and then draws the text.
 */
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

		private static void FillAndOutline(IGraphicsContext graphicsContext, ShapeInfo shapeInfo)
		{
			if (!shapeInfo.Fill.IsNoFill())
			{
				// The path exists only so the fill brush is built over the rectangle's area.
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddRectangle(shapeInfo.GetBounds());
				Brush brush = GeometryHelper.CreateFillBrush(shapeInfo.Fill, graphicsPath);
				graphicsContext.FillRect(brush, shapeInfo.GetBounds());
			}
			if (!shapeInfo.Line.IsHidden())
			{
				// Arrowheads are cleared on the shared Line object while the pen is built. The
				// saved styles are then put back, so later users of shapeInfo still see them.
				ArrowheadStyle startArrowhead = shapeInfo.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endArrowhead = shapeInfo.Line.GetEndArrowheadStyle();
				shapeInfo.Line.SetBeginArrowheadStyle(ArrowheadStyle.None);
				shapeInfo.Line.SetEndArrowheadStyle(ArrowheadStyle.None);
				Pen pen = GeometryHelper.CreateLinePen(shapeInfo.Line);
				graphicsContext.DrawRectangle(pen, shapeInfo.X, shapeInfo.Y, shapeInfo.Width, shapeInfo.Height);
				shapeInfo.Line.SetBeginArrowheadStyle(startArrowhead);
				shapeInfo.Line.SetEndArrowheadStyle(endArrowhead);
			}
		}

		internal override void Draw()
		{
			RectangleShape3.FillAndOutline(graphics, info);
			DrawText();
		}
	}
}
