/*
 * Draws a shape from a preset geometry that has one adjust value, one formula and one guide range,
 * with a four-point path. The adjust value comes from the shape's list and defaults to 50000. Draw
 * places a rectangle, saves the graphics state and turns on anti-aliasing. It then strokes each
 * outline the geometry returns unless the line is hidden, draws the text and restores the state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class SingleAdjustShape : ShapeRenderer
	{
		internal SingleAdjustShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			long adjust1 = 0L;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					// A list of [25000] gives adj1 = 25000. An entry that Convert.ToInt64 can't
					// convert throws.
					adjust1 = Convert.ToInt64(Shape.adjustValues.Values[0]);
				}
				else
				{
					adjust1 = 50000L;
				}
			}
			else
			{
				adjust1 = 50000L;
			}
			AdjustValue[] adjustValues = new AdjustValue[]
			{
				new AdjustValue("adj1", adjust1)
			};
			GuideFormula[] formulas = new GuideFormula[]
			{
				new GuideFormula("x1", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false)
			};
			GeometryPathRange[] guides = new GeometryPathRange[]
			{
				new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329612L, -27273042329607L)
			};
			// Four commands take eight entries in pairs. The first and second points share their
			// second entry, the second and third share their first, and the third and fourth share
			// their second.
			PathDefinition[] paths = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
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
					-27273042329611L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.Normal, true, true)
			};
			GeometryPresetShape presetShape = new GeometryPresetShape(adjustValues, formulas, null, guides, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Filled);
			float left;
			float top;
			// A standalone, unrotated shape uses its negated offset, and a grouped or
			// rotated-anchor shape uses the constructor's origin.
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
			if (count == 0)
			{
				return;
			}
			// Every outline is stroked with the same pen unless the line is hidden. No fill is
			// painted by this method.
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
