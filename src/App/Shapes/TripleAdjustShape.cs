/*
 * Draws a shape from a preset geometry with three adjust values, six formulas, three guide ranges
 * and a six-point path. The values come from the shape's adjust list, with per-position defaults.
 * Draw positions a rectangle and saves the graphics state with anti-aliasing on. It then asks the
 * geometry for outlines, strokes each one unless the line is hidden, draws the text and restores
 * the state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class TripleAdjustShape : ShapeRenderer
	{
		internal TripleAdjustShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			long adjust1 = 0L;
			long adjust2 = 0L;
			long adjust3 = 0L;
			// Values missing from a shorter list keep their defaults. The defaults are -25532,
			// -670584 and 75000, so the first two fall outside the 0 to 100000 span.
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					// For example, [10000, 20000] gives adj1 = 10000, adj2 = 20000 and adj3 =
					// 75000. An entry that Convert.ToInt64 can't convert throws.
					adjust1 = Convert.ToInt64(Shape.adjustValues.Values[0]);
					adjust2 = Shape.adjustValues.Values.Count > 1 ? Convert.ToInt64(Shape.adjustValues.Values[1]) : -670584L;
					adjust3 = Shape.adjustValues.Values.Count > 2 ? Convert.ToInt64(Shape.adjustValues.Values[2]) : 75000L;
				}
				else
				{
					adjust1 = -25532L;
					adjust2 = -670584L;
					adjust3 = 75000L;
				}
			}
			else
			{
				adjust1 = -25532L;
				adjust2 = -670584L;
				adjust3 = 75000L;
			}
			AdjustValue[] adjustValues = new AdjustValue[]
			{
				new AdjustValue("adj1", adjust1),
				new AdjustValue("adj2", adjust2),
				new AdjustValue("adj3", adjust3)
			};
			GuideFormula[] formulas = new GuideFormula[]
			{
				new GuideFormula("x1", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
				new GuideFormula("x3", FormulaType.MultiplyDivide, -27273042329602L, 27273042316903L, 100000L, false),
				new GuideFormula("x2", FormulaType.AddDivide, -27273042329612L, -27273042329613L, 2L, false),
				new GuideFormula("y2", FormulaType.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false),
				new GuideFormula("y1", FormulaType.AddDivide, -27273042329609L, -27273042329615L, 2L, false),
				new GuideFormula("y3", FormulaType.AddDivide, -27273042329611L, -27273042329615L, 2L, false)
			};
			GeometryPathRange[] guides = new GeometryPathRange[]
			{
				new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329612L, -27273042329616L),
				new GeometryPathRange(false, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, 27273042316902L, -2147483647L, 2147483647L, -27273042329614L, -27273042329615L),
				new GeometryPathRange(false, 27273042316903L, -2147483647L, 2147483647L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329613L, -27273042329617L)
			};
			// Six commands take twelve entries in pairs. Each point shares one entry with the
			// next, alternating between the second and the first entry. The first and last pairs
			// are also passed as the two points to GeometryPresetShape.
			PathDefinition[] paths = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329612L,
					-27273042329609L,
					-27273042329612L,
					-27273042329615L,
					-27273042329613L,
					-27273042329615L,
					-27273042329613L,
					-27273042329611L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.Normal, true, true)
			};
			GeometryPresetShape presetShape = new GeometryPresetShape(adjustValues, formulas, null, guides, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Filled);
			float left;
			float top;
			// A standalone, unrotated shape is placed at its negated offset, and a grouped or
			// rotated-anchor shape at the constructor's origin. Width and height always come from
			// the shape's bounds.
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
			// The state is saved before SmoothingMode changes, and the matching Restore is the
			// last call.
			GraphicsState gstate = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			// The outlines are requested for the placed rectangle's position and size.
			GraphicsPath[] outlines = presetShape.CreatePaths(rect.X, rect.Y, rect.Width, rect.Height);
			int count = outlines.Length;
			// An empty result returns early and leaves the text undrawn.
			if (count == 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				// The hidden check repeats for each outline. With the line hidden, nothing is
				// stroked, but the text is still drawn.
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
