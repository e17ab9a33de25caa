/*
 * Draws a fixed preset outline. Draw builds a GeometryPresetShape from two adjustment values, ten
 * named guide formulas, two range entries and one path made of a move followed by three cubic
 * curves. It then asks that shape for GraphicsPaths sized to the renderer's origin and the shape's
 * size. The paths are only stroked, with a pen built from the shape's line settings. The shape's
 * text is drawn last, before the saved graphics state is restored.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class PresetGeometryShape : App.Shapes.ShapeRenderer
	{

		internal PresetGeometryShape(App.DrawingSurfaces.IGraphicsContext graphics, float originX, float originY, App.Shapes.ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}

		internal override void Draw()
		{
			// When the shape has no adjustment list, or an empty one, both values are 50000. A
			// single value, such as 25000, gives adj1 = 25000, and adj2 falls back to 50000. Any
			// values after the second are ignored.
			long adjust1 = 0L, adjust2 = 0L;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					adjust1 = Convert.ToInt64(this.Shape.adjustValues.Values[0]);
					adjust2 = this.Shape.adjustValues.Values.Count > 1
						? Convert.ToInt64(this.Shape.adjustValues.Values[1])
						: 50000L;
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
			
			AdjustValue[] adjustArray = new AdjustValue[2];
			adjustArray[0] = new AdjustValue("adj1", adjust1);
			adjustArray[1] = new AdjustValue("adj2", adjust2);
			AdjustValue[] adjustments = adjustArray;
			// Each guide gets a result name, a formula kind, two operands and a constant. The
			// constant is 100000 for both MultiplyDivide guides and 2 for every AddDivide guide.
			GuideFormula[] formulaArray = new GuideFormula[10];
			formulaArray[0] = new GuideFormula("x2", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, (long)100000, false);
			formulaArray[1] = new GuideFormula("x1", FormulaType.AddDivide, -27273042329608L, -27273042329612L, (long)2, false);
			formulaArray[2] = new GuideFormula("x3", FormulaType.AddDivide, -27273042329610L, -27273042329612L, (long)2, false);
			formulaArray[3] = new GuideFormula("x4", FormulaType.AddDivide, -27273042329612L, -27273042329614L, (long)2, false);
			formulaArray[4] = new GuideFormula("x5", FormulaType.AddDivide, -27273042329614L, -27273042329610L, (long)2, false);
			formulaArray[5] = new GuideFormula("y4", FormulaType.MultiplyDivide, -27273042329603L, 27273042316902L, (long)100000, false);
			formulaArray[6] = new GuideFormula("y1", FormulaType.AddDivide, -27273042329609L, -27273042329617L, (long)2, false);
			formulaArray[7] = new GuideFormula("y2", FormulaType.AddDivide, -27273042329609L, -27273042329618L, (long)2, false);
			formulaArray[8] = new GuideFormula("y3", FormulaType.AddDivide, -27273042329618L, -27273042329617L, (long)2, false);
			formulaArray[9] = new GuideFormula("y5", FormulaType.AddDivide, -27273042329611L, -27273042329617L, (long)2, false);
			GuideFormula[] calculations = formulaArray;
			GeometryPathRange[] rangeArray = new GeometryPathRange[2];
			rangeArray[0] = new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329612L, -27273042329618L);
			rangeArray[1] = new GeometryPathRange(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, -2147483647L, 2147483647L, -27273042329614L, -27273042329617L);
			GeometryPathRange[] paths = rangeArray;
			PathDefinition[] pathArray = new PathDefinition[1];
			
			GeometryPathCommand[] commands = new GeometryPathCommand[4];
			commands[0] = GeometryPathCommand.MoveTo;
			commands[1] = GeometryPathCommand.CubicBezierTo;
			commands[2] = GeometryPathCommand.CubicBezierTo;
			commands[3] = GeometryPathCommand.CubicBezierTo;
			// The twenty values fit two per point, with one point for the move and three for each
			// cubic curve: 2 + 3 × 6 = 20.
			pathArray[0] = new PathDefinition(commands, new long[]
			{
				-27273042329608L,
				-27273042329609L,
				-27273042329613L,
				-27273042329609L,
				-27273042329612L,
				-27273042329619L,
				-27273042329612L,
				-27273042329618L,
				-27273042329612L,
				-27273042329620L,
				-27273042329615L,
				-27273042329617L,
				-27273042329614L,
				-27273042329617L,
				-27273042329616L,
				-27273042329617L,
				-27273042329610L,
				-27273042329621L,
				-27273042329610L,
				-27273042329611L
			}, 
				0L, 0L, 
				PathFillMode.Normal, 
				true, 
				true);
			PathDefinition[] guideLists = pathArray;
			
			// No connection sites are passed. The two GeometryPoint values reuse the first and
			// last value pairs of the path data.
			GeometryPresetShape presetShape = new GeometryPresetShape(adjustments, calculations, (ConnectionSite[])null, paths, guideLists, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Stroke);

			// The position comes from the renderer's origin rather than the bounds' X and Y; only
			// the width and height come from the shape's bounds.
			float left = this.OriginX;
			float top = this.OriginY;
			float width = this.Shape.GetBounds().Width;
			float height = this.Shape.GetBounds().Height;

			RectangleF Rect = new RectangleF(left, top, width, height);
			GraphicsState state = this.Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(Rect);
			
			App.Shapes.ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, gp);

			Pen pen_ = App.Shapes.ShapeRenderer3.CreateLinePen(this.Shape.Line);
			

			// An empty path array ends drawing before any stroke is made.
			GraphicsPath[] gps = presetShape.CreatePaths(Rect.X,Rect.Y,Rect.Width,Rect.Height);
			int length = gps.Length;
			if (length == 0) return;
		
			for (int i = 0; i < length; i++)
			{				
				if (!this.Shape.Line.IsHidden())
					this.Context.DrawPath(pen_, gps[i]);
			}
			// Text is drawn before the state is restored, so it is anti-aliased too.
			base.DrawText();
			this.Context.Restore(state);
		}
	}
}
