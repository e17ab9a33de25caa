/*
 * Draws an outline through a GeometryPresetShape that is built fresh on every call. Draw reads one
 * adjust value, defaulting to 50000, and wraps it as "adj1". It combines this with five guide
 * formulas, one path range and one path made of a move and two cubic Beziers. The geometry is set
 * to stroke only and turned into GraphicsPaths over a rectangle at the renderer's origin, sized
 * from the shape's bounds. Each path is stroked with the line pen, and then text is drawn, all
 * between a Save and a Restore of the context.
 */
using System;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Drawing;
using Snapshots;

namespace App.Shapes
{
	internal class GuidedDoubleFrameShape : ShapeRenderer
	{
		internal GuidedDoubleFrameShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}

		internal override void Draw()
		{
			// If adjust values are missing or the list is empty, adjust falls back to 50000.
			long adjust = 0L;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					adjust = Convert.ToInt64(this.Shape.adjustValues.Values[0]);
				}
				else
				{
					adjust = 50000L;
				}
			}
			else
			{
				adjust = 50000L;
			}
			AdjustValue[] adjustValues = new AdjustValue[]
			{
				new AdjustValue("adj1", adjust)
			};
			// The long operands and the final flags are passed through as given; this method does
			// not interpret them.
			GuideFormula[] guides = new GuideFormula[]
			{
				new GuideFormula("x2", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
				new GuideFormula("x1", FormulaType.AddDivide, -27273042329608L, -27273042329612L, 2L, false),
				new GuideFormula("x3", FormulaType.AddDivide, -27273042329610L, -27273042329612L, 2L, false),
				new GuideFormula("y3", FormulaType.MultiplyDivide, -27273042329603L, 3L, 4L, false),
				new GuideFormula("hd4", FormulaType.MultiplyDivide, -27273042329603L, 1L, 4L, true)
			};
			GeometryPathRange[] pathRanges = new GeometryPathRange[]
			{
				new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, 9223372036854775807L, 9223372036854775807L, 9223372036854775807L, -27273042329612L, -27273042329607L)
			};
			// The command list consumes 2 + 6 + 6 = 14 values: two for MoveTo and six for each
			// cubic Bezier.
			PathDefinition[] paths = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.CubicBezierTo,
					GeometryPathCommand.CubicBezierTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329613L,
					-27273042329609L,
					-27273042329612L,
					-27273042329616L,
					-27273042329612L,
					-27273042329607L,
					-27273042329612L,
					-27273042329615L,
					-27273042329614L,
					-27273042329611L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.Normal, true, true)
			};
			GeometryPresetShape geometry = new GeometryPresetShape(adjustValues, guides, null, pathRanges, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			// Stroke mode means the geometry is only outlined, which matches the loop below that
			// calls DrawPath and never FillPath.
			geometry.SetFillMode(GeometryFillMode.Stroke);
			float left = this.OriginX;
			float top = this.OriginY;
			RectangleF widthBounds = this.Shape.GetBounds();
			float width = widthBounds.Width;
			RectangleF heightBounds = this.Shape.GetBounds();
			RectangleF rect = new RectangleF(left, top, width, heightBounds.Height);
			// Saving first lets the antialiasing change stay local, because Restore at the end
			// puts the earlier smoothing mode back.
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, boundsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			GraphicsPath[] outlines = geometry.CreatePaths(rect.X, rect.Y, rect.Width, rect.Height);
			int count = outlines.Length;
			// With no outlines, the method returns at once and draws no text.
			if (count == 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (!this.Shape.Line.IsHidden())
				{
					this.Context.DrawPath(pen, outlines[i]);
				}
			}
			base.DrawText();
			this.Context.Restore(state);
		}
	}
}
