/*
 * Draws a plain rectangle: DrawRectangle fills the shape bounds and strokes its outline, then Draw
 * adds the shape text on top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter283 : ShapeRenderer
	{
		internal ShapePainter283(IGraphicsContext graphics, float x, float y, ShapeElement shape) : base(graphics, x, y, shape)
		{
		}

		/// <summary>
		/// Arrowhead styles are switched to const_0 only while the pen is created and the rectangle
		/// drawn; the saved styles are then written back so the shape's line keeps them. The path
		/// built for the fill is used only to make the brush, and the fill itself goes through
		/// FillRect with GetBounds().
		/// </summary>
		private static void DrawRectangle(IGraphicsContext graphics, ShapeElement shape)
		{
			if (!shape.Fill.IsNoFill())
			{
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(shape.GetBounds());
				Brush brush = ShapeRenderer3.CreatePathFillBrush(shape.Fill, path);
				graphics.FillRect(brush, shape.GetBounds());
			}
			if (!shape.Line.IsHidden())
			{
				ArrowheadStyle startArrowhead = shape.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endArrowhead = shape.Line.GetEndArrowheadStyle();
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);

				// Thin lines take their position from GetImageBounds; thicker ones use shape.X and
				// shape.Y.
				if (shape.Line.Weight <= 1)
				{
				    graphics.DrawRectangle(pen, shape.GetImageBounds().X, shape.GetImageBounds().Y,
				                             shape.Width, shape.Height);
				}
				else
				{
				    graphics.DrawRectangle(pen, shape.X, shape.Y, shape.Width,
				                             shape.Height);
				}
			    shape.Line.SetBeginArrowheadStyle(startArrowhead);
				shape.Line.SetEndArrowheadStyle(endArrowhead);
			}
		}

		internal override void Draw()
		{
			DrawRectangle(Context, Shape); 
			DrawText();
		}
	}
}
