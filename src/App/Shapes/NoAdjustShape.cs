/*
 * Draws a fixed outline from a preset geometry that has no adjust values, formulas or guides, only
 * one path made of a move and two lines. Draw positions a rectangle and saves the graphics state.
 * It then strokes each outline the geometry returns unless the line is hidden, draws the text and
 * restores the state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class NoAdjustShape : ShapeRenderer
	{
		internal NoAdjustShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			AdjustValue[] adjustValues = new AdjustValue[0];
			GuideFormula[] formulas = new GuideFormula[0];
			// The middle point takes its first entry from the last point and its second entry from
			// the first point. The first and last pairs are reused as the two points passed to
			// GeometryPresetShape.
			PathDefinition[] paths = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329610L,
					-27273042329609L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.Normal, true, true)
			};
			GeometryPresetShape presetShape = new GeometryPresetShape(adjustValues, formulas, null, null, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Filled);
			float left;
			float top;
			// A standalone, unrotated shape sits at its negated offset, and a grouped or
			// rotated-anchor shape sits at the constructor's origin.
			if (!Shape.IsInGroup && !Shape.IsRotatedAnchor)
			{
				left = -Shape.GetOffset().X;
				top = -Shape.GetOffset().Y;
			}
			else
			{
				left = OriginX;
				top = OriginY;
			}
			RectangleF rect = new RectangleF(left, top, Shape.GetBounds().Width, Shape.GetBounds().Height);
			GraphicsState gstate = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			GraphicsPath[] outlines = presetShape.CreatePaths(rect.X, rect.Y, rect.Width, rect.Height);
			int count = outlines.Length;
			// No outlines means an early return, with no text drawn.
			if (count == 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (!Shape.Line.IsHidden())
				{
					Context.DrawPath(pen, outlines[i]);
				}
			}
			base.DrawText();
			Context.Restore(gstate);
		}
	}
}
