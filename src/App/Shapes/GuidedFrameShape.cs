/*
 * Draws an open curve through a GeometryPresetShape that has no adjust values and no path ranges.
 * The geometry uses two guide formulas, one move and one cubic Bezier, and is set to stroke only.
 * It is turned into GraphicsPaths over a rectangle at the renderer's origin, sized from the
 * shape's bounds. Each path is stroked with the line pen and text is drawn, with the context's
 * antialiasing change bracketed by Save and Restore.
 */
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Drawing;
using Snapshots;

namespace App.Shapes
{
	internal class GuidedFrameShape : ShapeRenderer
	{
		internal GuidedFrameShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}

		internal override void Draw()
		{
			// An empty array gives the geometry no adjust values.
			AdjustValue[] adjustValues = new AdjustValue[0];
			GuideFormula[] guides = new GuideFormula[]
			{
				new GuideFormula("wd2", FormulaType.MultiplyDivide, -27273042329602L, 1L, 2L, true),
				new GuideFormula("hd2", FormulaType.MultiplyDivide, -27273042329603L, 1L, 2L, true)
			};
			// The path consumes 2 + 6 = 8 values: two for MoveTo and six for the single cubic
			// Bezier.
			PathDefinition[] paths = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.CubicBezierTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329612L,
					-27273042329609L,
					-27273042329610L,
					-27273042329613L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.Normal, true, true)
			};
			// Both null arguments are left unset, so no path ranges are supplied.
			GeometryPresetShape geometry = new GeometryPresetShape(adjustValues, guides, null, null, paths, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			geometry.SetFillMode(GeometryFillMode.Stroke);
			float left = this.OriginX;
			float top = this.OriginY;
			RectangleF widthBounds = this.Shape.GetBounds();
			float width = widthBounds.Width;
			RectangleF heightBounds = this.Shape.GetBounds();
			RectangleF rect = new RectangleF(left, top, width, heightBounds.Height);
			// Restore at the end returns the context to the smoothing mode it had before this
			// change.
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, boundsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			GraphicsPath[] outlines = geometry.CreatePaths(rect.X, rect.Y, rect.Width, rect.Height);
			int count = outlines.Length;
			// With no outlines, the method returns before any stroke or text.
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
