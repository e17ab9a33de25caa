/*
 * Draws a shape whose outline comes from a preset geometry built on each call, with two adjust
 * values read from the shape's adjust list. Draw places a rectangle and saves the graphics state.
 * It turns on anti-aliasing and builds a pen from the shape's line. It then asks the preset
 * geometry for outline paths, strokes each one unless the line is hidden, draws the text and
 * restores the state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class DualAdjustShape : ShapeRenderer
	{
		internal DualAdjustShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			long adjust1 = 0L;
            long adjust2 = 0L;
			// With no list, or an empty one, both values default to 50000; a lone first value
			// leaves the second at 50000.
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					// A list of [30000, 70000] gives adj1 = 30000 and adj2 = 70000. An entry that
					// Convert.ToInt64 can't convert throws.
					adjust1 = Convert.ToInt64(Shape.adjustValues.Values[0]);
					adjust2 = Shape.adjustValues.Values.Count > 1 ? Convert.ToInt64(Shape.adjustValues.Values[1]) : 50000L;
				}
				else
				{
					adjust1 = 50000L;
					adjust2 = 50000L;
				}
			}
			else
			{
				adjust1 = 50000L;
				adjust2 = 50000L;
			}
            AdjustValue[] adjustValues = new AdjustValue[] { new AdjustValue("adj1", adjust1), new AdjustValue("adj2", adjust2) };
            GuideFormula[] formulas = new GuideFormula[] { new GuideFormula("x1", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false), new GuideFormula("x2", FormulaType.AddDivide, -27273042329612L, -27273042329610L, 2L, false), new GuideFormula("y2", FormulaType.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false), new GuideFormula("y1", FormulaType.AddDivide, -27273042329609L, -27273042329614L, 2L, false) };
            GeometryPathRange[] guides = new GeometryPathRange[] { new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329612L, -27273042329615L), new GeometryPathRange(false, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, 27273042316902L, -2147483647L, 2147483647L, -27273042329613L, -27273042329614L) };
            // The path has five commands and ten coordinate entries, read in pairs. Its first and
            // last pairs are the same pairs passed as the two points to GeometryPresetShape.
            PathDefinition[] paths = new PathDefinition[] { new PathDefinition(new GeometryPathCommand[] { GeometryPathCommand.MoveTo, GeometryPathCommand.LineTo, GeometryPathCommand.LineTo, GeometryPathCommand.LineTo, GeometryPathCommand.LineTo }, new long[] { -27273042329608L, -27273042329609L, -27273042329612L, -27273042329609L, -27273042329612L, -27273042329614L, -27273042329610L, -27273042329614L, -27273042329610L, -27273042329611L }, 0L, 0L, PathFillMode.Normal, true, true) };
			GeometryPresetShape presetShape = new GeometryPresetShape(adjustValues, formulas, null, guides, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Filled);
			float left;
			float top;
			// A standalone, unrotated shape is placed at its negated offset, while a grouped or
			// rotated-anchor shape uses the origin given to the constructor. The size always comes
			// from the shape's bounds.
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
			// The Restore at the end puts back the smoothing mode that is changed here.
			GraphicsState gstate = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			GraphicsPath[] outlines = presetShape.CreatePaths(rect.X, rect.Y, rect.Width, rect.Height);
			int count = outlines.Length;
			// With no outlines the method returns here, before any text is drawn.
			if (count == 0)
			{
				return;
			}
			// This method only strokes the outlines, never fills them. Each outline is skipped
			// while the line is hidden.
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
