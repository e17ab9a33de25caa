/*
 * Fills and outlines the shape's rectangle and then draws its text, using the shape's own X, Y and
 * bounds rather than Left and Top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    internal class RectangleShape2 : ShapeRenderer
    {
        internal RectangleShape2(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        private void DrawRectangle(IGraphicsContext context, ShapeElement shape)
        {
            if (!shape.Fill.IsNoFill())
            {
                var graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(shape.GetBounds());
                // The brush is built for a path covering the bounds, while the fill itself is a
                // plain rectangle of the same bounds.
                var brush = ShapeRenderer3.CreatePathFillBrush(shape.Fill, graphicsPath);
                context.FillRect(brush, shape.GetBounds());
            }
            if (!shape.Line.IsHidden())
            {
                // Both arrowhead styles are saved and set to const_0 while the pen is created,
                // then put back. The pen is therefore made with const_0 at both ends, but the
                // shape's line keeps its own styles afterwards.
                var savedStartStyle = shape.Line.GetBeginArrowheadStyle();
                var savedEndStyle = shape.Line.GetEndArrowheadStyle();
                shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
                shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
                var pen = ShapeRenderer3.CreateLinePen(shape.Line);
                // Lines of weight 1 or less use an integer rectangle, so X, Y, Width and Height
                // are truncated toward zero (10.7 becomes 10). Heavier lines keep float
                // coordinates.
                if (shape.Line.Weight <= 1f)
                {
                    var rectangle = new Rectangle((int)shape.X, (int)shape.Y, (int)shape.Width, (int)shape.Height);
                    context.DrawRectInt(pen, rectangle);
                }
                else
                {
                    context.DrawRectangle(pen, shape.X, shape.Y, shape.Width, shape.Height);
                }
                shape.Line.SetBeginArrowheadStyle(savedStartStyle);
                shape.Line.SetEndArrowheadStyle(savedEndStyle);
            }
        }

        internal override void Draw()
        {
            DrawRectangle(Context, Shape);
            DrawText();
        }
    }
}
