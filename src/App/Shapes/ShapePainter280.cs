/*
 * Draws a preset shape that can be mirrored. The constructor sets a flip transform on Context from
 * Shape.FlipMode. Draw takes the first adjust value, or 100000 when there is none, builds the
 * guide formulas, connection sites, handle range and one path definition, and lets
 * GeometryPresetShape turn them into paths for a rectangle at OriginX/OriginY sized by
 * Shape.GetBounds(). Each path is filled, then outlined, with anti-aliasing, and the text is drawn
 * before the saved state is restored. Because the transform is set before Draw runs, it is in
 * place for everything Draw paints.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	internal class ShapePainter280 : ShapeRenderer
	{
		/// <summary>
		/// Flip handling happens here, once per renderer, and uses the image bounds rather than
		/// GetBounds.
		/// </summary>
		internal ShapePainter280(IGraphicsContext graphics, float x, float y, ShapeElement shape) : base(graphics, x, y, shape)
		{
			// FlipMode 2 mirrors top to bottom, 3 mirrors both ways and 4 mirrors left to right.
			// Any other value leaves the transform unchanged.
			switch (Shape.FlipMode)
			{
				case 2:
					// The matrix maps (x, y) to (x, H − y), with H the image height. With H at 80,
					// a point at y 10 lands at y 70.
					Context.SetTransform(new Matrix(1, 0f, 0f, -1f, 0f, Shape.GetImageBounds().Height));

					break;
				case 3:
					// Both axes flip here: (x, y) goes to (W − x, H − y), using the image width
					// and height.
					Context.SetTransform(new Matrix(-1, 0f, 0f, -1f, Shape.GetImageBounds().Width,
					                                    Shape.GetImageBounds().Height));

					break;
				case 4:
					// (x, y) goes to (W − x, y), so only the horizontal direction is reversed.
					Context.SetTransform(new Matrix(-1, 0f, 0f, 1f, Shape.GetImageBounds().Width, 0f));

					break;
			}
		}

		/// <summary>
		/// Draw uses the same build-then-paint order as ShapePainter279: geometry first, then fill
		/// and outline for each path, then text.
		/// </summary>
		internal override void Draw()
		{
			long num = 0L;
			// A null or empty adjustValues both give 100000. Only the first value is read, and
			// Convert.ToInt64 throws on a value it cannot convert.
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					num = Convert.ToInt64(Shape.adjustValues.Values[0]);
				}
				else
				{
					num = 100000L;
				}
			}
			else
			{
				num = 100000L;
			}
			AdjustValue[] adjustValues = new AdjustValue[1];
			adjustValues[0] = new AdjustValue("adj", num);
			AdjustValue[] avList = adjustValues;
			// There are twenty-three guide formulas. The last five (wd2, hd2, cd4, cd2 and 3cd4)
			// are the only ones whose flag is true.
			GuideFormula[] guideFormulas = new GuideFormula[23];
			// Formula "a" carries 0 and 200000, the same pair that pathRanges[0] is written with
			// below.
			guideFormulas[0] = new GuideFormula("a", FormulaType.const_11, 0L, 27273042316901L, 200000L, false);
			guideFormulas[1] = new GuideFormula("r2", FormulaType.const_14, 2L, 0L, 0L, false);
			guideFormulas[2] = new GuideFormula("tw", FormulaType.const_0, -27273042329630L, -27273042329613L, 1L, false);
			guideFormulas[3] = new GuideFormula("th", FormulaType.const_0, -27273042329631L, -27273042329613L, 1L, false);
			guideFormulas[4] = new GuideFormula("sw", FormulaType.const_0, -27273042329614L, -27273042329612L, 100000L, false);
			guideFormulas[5] = new GuideFormula("sh", FormulaType.const_0, -27273042329615L, -27273042329612L, 100000L, false);
			guideFormulas[6] = new GuideFormula("dx1", FormulaType.const_7, -27273042329616L, 2700000L, 0L, false);
			guideFormulas[7] = new GuideFormula("dy1", FormulaType.const_13, -27273042329617L, 2700000L, 0L, false);
			guideFormulas[8] = new GuideFormula("x1", FormulaType.const_1, -27273042329606L, -27273042329618L, 0L, false);
			guideFormulas[9] = new GuideFormula("y1", FormulaType.const_1, -27273042329607L, 0L, -27273042329619L, false);
			guideFormulas[10] = new GuideFormula("x2", FormulaType.const_2, -27273042329606L, -27273042329620L, 2L, false);
			guideFormulas[11] = new GuideFormula("y2", FormulaType.const_2, -27273042329607L, -27273042329621L, 2L, false);
			guideFormulas[12] = new GuideFormula("idx", FormulaType.const_7, -27273042329630L, 2700000L, 0L, false);
			guideFormulas[13] = new GuideFormula("idy", FormulaType.const_13, -27273042329631L, 2700000L, 0L, false);
			guideFormulas[14] = new GuideFormula("il", FormulaType.const_1, -27273042329606L, 0L, -27273042329624L,
			                               false);
			guideFormulas[15] = new GuideFormula("ir", FormulaType.const_1, -27273042329606L, -27273042329624L, 0L,
			                               false);
			guideFormulas[16] = new GuideFormula("it", FormulaType.const_1, -27273042329607L, 0L, -27273042329625L,
			                               false);
			guideFormulas[17] = new GuideFormula("ib", FormulaType.const_1, -27273042329607L, -27273042329625L,
			                               0L, false);
			guideFormulas[18] = new GuideFormula("wd2", FormulaType.const_0, -27273042329602L, 1L, 2L, true);
			guideFormulas[19] = new GuideFormula("hd2", FormulaType.const_0, -27273042329603L, 1L, 2L, true);
			guideFormulas[20] = new GuideFormula("cd4", FormulaType.const_0, -27273042329601L, 1L, 4L, true);
			guideFormulas[21] = new GuideFormula("cd2", FormulaType.const_0, -27273042329601L, 1L, 2L, true);
			guideFormulas[22] = new GuideFormula("3cd4", FormulaType.const_0, -27273042329601L, 3L, 4L, true);
			GuideFormula[] avar = guideFormulas;
			// Eight connection sites are built, each from three values; the first passes a literal
			// 0 as its last value.
			ConnectionSite[] connectionSites = new ConnectionSite[8];
			connectionSites[0] = new ConnectionSite(-27273042329610L, -27273042329607L, 0L);
			connectionSites[1] = new ConnectionSite(-27273042329627L, -27273042329629L, -27273042329632L);
			connectionSites[2] = new ConnectionSite(-27273042329606L, -27273042329611L, -27273042329632L);
			connectionSites[3] = new ConnectionSite(-27273042329626L, -27273042329629L, -27273042329632L);
			connectionSites[4] = new ConnectionSite(-27273042329608L, -27273042329607L, -27273042329633L);
			connectionSites[5] = new ConnectionSite(-27273042329626L, -27273042329628L, -27273042329634L);
			connectionSites[6] = new ConnectionSite(-27273042329606L, -27273042329609L, -27273042329634L);
			connectionSites[7] = new ConnectionSite(-27273042329620L, -27273042329621L, -27273042329634L);
			ConnectionSite[] avGuide = connectionSites;
			GeometryPathRange[] pathRanges = new GeometryPathRange[1];
			pathRanges[0] = new GeometryPathRange(false, 27273042316901L, 0L, 200000L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329620L, -27273042329609L);
			GeometryPathRange[] avHandle = pathRanges;
			PathDefinition[] pathDefinitions = new PathDefinition[1];
			PathDefinition[] avConnectionSite = pathDefinitions;
			int index2 = 0;
			// There are seven command slots but only six are assigned, so slot 6 keeps the default
			// value of GeometryPathCommand.
			GeometryPathCommand[] commands = new GeometryPathCommand[7];
			commands[0] = GeometryPathCommand.const_1;
			commands[1] = GeometryPathCommand.const_3;
			commands[2] = GeometryPathCommand.const_4;
			commands[3] = GeometryPathCommand.const_4;
			commands[4] = GeometryPathCommand.const_3;
			commands[5] = GeometryPathCommand.const_3;
			// The 22 coordinate values go to PathDefinition as they are, with no joining step, and
			// entry 16 is a literal 0.
			long[] numArray1 = new long[22];
			numArray1[0] = -27273042329608L;
			numArray1[1] = -27273042329607L;
			numArray1[2] = -27273042329630L;
			numArray1[3] = -27273042329631L;
			numArray1[4] = -27273042329633L;
			numArray1[5] = -27273042329632L;
			numArray1[6] = -27273042329622L;
			numArray1[7] = -27273042329609L;
			numArray1[8] = -27273042329620L;
			numArray1[9] = -27273042329621L;
			numArray1[10] = -27273042329610L;
			numArray1[11] = -27273042329623L;
			numArray1[12] = -27273042329610L;
			numArray1[13] = -27273042329607L;
			numArray1[14] = -27273042329630L;
			numArray1[15] = -27273042329631L;
			numArray1[16] = 0L;
			numArray1[17] = -27273042329632L;
			numArray1[18] = -27273042329630L;
			numArray1[19] = -27273042329631L;
			numArray1[20] = -27273042329632L;
			numArray1[21] = -27273042329632L;
			avConnectionSite[index2] = new PathDefinition(commands, numArray1, 0L, 0L, PathFillMode.const_1, true, true);
			// avGuide holds the connection sites, avHandle the handle range and avConnectionSite
			// the path definitions. They are passed in that order after the adjust values and
			// guide formulas.
			GeometryPresetShape presetShape = new GeometryPresetShape(avList, avar, avGuide, avHandle, avConnectionSite, new GeometryPoint(-27273042329626L, -27273042329628L), new GeometryPoint(-27273042329627L, -27273042329629L));
			presetShape.SetFillMode(GeometryFillMode.const_1);
			float m = OriginX;
			float n = OriginY;
			// The rectangle takes its position from OriginX/OriginY and only its size from
			// Shape.GetBounds().
			RectangleF rectf = Shape.GetBounds();
			float width = rectf.Width;
			rectf = Shape.GetBounds();
			float height = rectf.Height;

			RectangleF bounds = new RectangleF(m, n, width, height);
			GraphicsState gs = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			GraphicsPath[] paths = presetShape.CreatePaths(bounds.X, bounds.Y, 
				bounds.Width, bounds.Height);
			int length = paths.Length;
			// If there are no paths the method returns at once, with nothing drawn.
			if (length == 0)
			{
				return;
			}
			for (int index1 = 0; index1 < length; ++index1)
			{
				if (!Shape.Fill.IsNoFill())
				{
					Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, paths[index1]);
					Context.FillPath(brush, paths[index1]);
				}
				if (!Shape.Line.IsHidden())
				{
					Context.DrawPath(pen, paths[index1]);
				}
			}
			// Text follows the paths so it is painted above them.
			base.DrawText();
			Context.Restore(gs);
		}
	}
}
