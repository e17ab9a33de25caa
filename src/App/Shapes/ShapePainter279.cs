/*
 * Draws one preset shape from a fixed geometry description. Draw takes the first adjust value of
 * the shape, or 25000 when there is none, and builds the adjust, guide formula, connection site,
 * handle range and path definition arrays. GeometryPresetShape turns these into GraphicsPath
 * objects for a rectangle placed at OriginX/OriginY with the size of Shape.GetBounds(). Each path
 * is filled and outlined on Context with anti-aliasing, the shape text is drawn over them, and the
 * saved graphics state is restored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Snapshots;

namespace App.Shapes
{
	/// <summary>
	/// Only Draw is overridden, and the geometry is rebuilt from constants on every call rather
	/// than kept in fields, so the class holds no state of its own.
	/// </summary>
	internal class ShapePainter279 : ShapeRenderer
	{
		/// <summary>
		/// Adds nothing to the base constructor; Draw relies on the Context, Shape, OriginX and
		/// OriginY members inherited from ShapeRenderer.
		/// </summary>
		internal ShapePainter279(IGraphicsContext graphics, float x, float y, ShapeElement shape) : base(graphics, x, y, shape)
		{
		}

		/// <summary>
		/// The order is fixed: the geometry must be complete before CreatePaths runs, each path is
		/// painted after that, and text comes last so it is painted over the shape.
		/// </summary>
		internal override void Draw()
		{
			long num = 0L;
			// A null adjustValues list and an empty one both fall back to 25000. Only the first
			// entry is read, so any later values have no effect here.
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					// Convert.ToInt64 throws if the stored value cannot be turned into a long, so
					// a bad adjust value stops the whole draw.
					num = Convert.ToInt64(Shape.adjustValues.Values[0]);
				}
				else
				{
					num = 25000L;
				}
			}
			else
			{
				num = 25000L;
			}
			// The geometry gets exactly one adjust value, named "adj", holding num.
			AdjustValue[] adjustValues = new AdjustValue[1];
			adjustValues[0] = new AdjustValue("adj", num);
			AdjustValue[] avList = adjustValues;
			// There are fifty guide formulas, each given as a name, a FormulaType, three long
			// operands and a flag. Every one of the 50 slots is filled, and only the last three
			// entries (3cd4, cd2, cd4) pass true for the flag.
			GuideFormula[] guideFormulas = new GuideFormula[50];
			// Formula "a" takes 12500 and 46875 as operands, the same pair that pathRanges[0] is
			// written with below, so the two read the same values.
			guideFormulas[0] = new GuideFormula("a", FormulaType.const_11, 12500L, 27273042316901L, 46875L, false);
			guideFormulas[1] = new GuideFormula("g0", FormulaType.const_1, 50000L, 0L, -27273042329612L, false);
			guideFormulas[2] = new GuideFormula("g1", FormulaType.const_0, -27273042329613L, 30274L, 32768L, false);
			guideFormulas[3] = new GuideFormula("g2", FormulaType.const_0, -27273042329613L, 12540L, 32768L, false);
			guideFormulas[4] = new GuideFormula("g3", FormulaType.const_1, -27273042329614L, 50000L, 0L, false);
			guideFormulas[5] = new GuideFormula("g4", FormulaType.const_1, -27273042329615L, 50000L, 0L, false);
			guideFormulas[6] = new GuideFormula("g5", FormulaType.const_1, 50000L, 0L, -27273042329614L, false);
			guideFormulas[7] = new GuideFormula("g6", FormulaType.const_1, 50000L, 0L, -27273042329615L, false);
			guideFormulas[8] = new GuideFormula("g7", FormulaType.const_0, -27273042329613L, 23170L, 32768L, false);
			guideFormulas[9] = new GuideFormula("g8", FormulaType.const_1, 50000L, -27273042329620L, 0L, false);
			guideFormulas[10] = new GuideFormula("g9", FormulaType.const_1, 50000L, 0L, -27273042329620L, false);
			guideFormulas[11] = new GuideFormula("g10", FormulaType.const_0, -27273042329618L, 3L, 4L, false);
			guideFormulas[12] = new GuideFormula("g11", FormulaType.const_0, -27273042329619L, 3L, 4L, false);
			guideFormulas[13] = new GuideFormula("g12", FormulaType.const_1, -27273042329623L, 3662L, 0L, false);
			guideFormulas[14] = new GuideFormula("g13", FormulaType.const_1, -27273042329624L, 3662L, 0L, false);
			guideFormulas[15] = new GuideFormula("g14", FormulaType.const_1, -27273042329624L, 12500L, 0L, false);
			guideFormulas[16] = new GuideFormula("g15", FormulaType.const_1, 100000L, 0L, -27273042329623L, false);
			guideFormulas[17] = new GuideFormula("g16", FormulaType.const_1, 100000L, 0L, -27273042329625L, false);
			guideFormulas[18] = new GuideFormula("g17", FormulaType.const_1, 100000L, 0L, -27273042329626L, false);
			guideFormulas[19] = new GuideFormula("g18", FormulaType.const_1, 100000L, 0L, -27273042329627L, false);
			// ox1 and ox2 share one first operand, and oy1 and oy2 share another. The middle
			// operand is 18436 for ox1 and oy2 and 3163 for oy1 and ox2, and all four divide by
			// 21600.
			guideFormulas[20] = new GuideFormula("ox1", FormulaType.const_0, -27273042329602L, 18436L, 21600L, false);
			guideFormulas[21] = new GuideFormula("oy1", FormulaType.const_0, -27273042329603L, 3163L, 21600L, false);
			guideFormulas[22] = new GuideFormula("ox2", FormulaType.const_0, -27273042329602L, 3163L, 21600L, false);
			guideFormulas[23] = new GuideFormula("oy2", FormulaType.const_0, -27273042329603L, 18436L, 21600L, false);
			// x8 through x19 and wR share one first operand, and y8 through y18 and hR share
			// another; each one scales by its second operand over 100000.
			guideFormulas[24] = new GuideFormula("x8", FormulaType.const_0, -27273042329602L, -27273042329621L, 100000L, false);
			guideFormulas[25] = new GuideFormula("x9", FormulaType.const_0, -27273042329602L, -27273042329622L, 100000L, false);
			guideFormulas[26] = new GuideFormula("x10", FormulaType.const_0, -27273042329602L, -27273042329623L, 100000L, false);
			guideFormulas[27] = new GuideFormula("x12", FormulaType.const_0, -27273042329602L, -27273042329625L, 100000L, false);
			guideFormulas[28] = new GuideFormula("x13", FormulaType.const_0, -27273042329602L, -27273042329626L, 100000L, false);
			guideFormulas[29] = new GuideFormula("x14", FormulaType.const_0, -27273042329602L, -27273042329627L, 100000L, false);
			guideFormulas[30] = new GuideFormula("x15", FormulaType.const_0, -27273042329602L, -27273042329628L, 100000L, false);
			guideFormulas[31] = new GuideFormula("x16", FormulaType.const_0, -27273042329602L, -27273042329629L, 100000L, false);
			guideFormulas[32] = new GuideFormula("x17", FormulaType.const_0, -27273042329602L, -27273042329630L, 100000L, false);
			guideFormulas[33] = new GuideFormula("x18", FormulaType.const_0, -27273042329602L, -27273042329631L, 100000L, false);
			guideFormulas[34] = new GuideFormula("x19", FormulaType.const_0, -27273042329602L, -27273042329612L, 100000L, false);
			guideFormulas[35] = new GuideFormula("wR", FormulaType.const_0, -27273042329602L, -27273042329613L, 100000L, false);
			guideFormulas[36] = new GuideFormula("hR", FormulaType.const_0, -27273042329603L, -27273042329613L, 100000L, false);
			guideFormulas[37] = new GuideFormula("y8", FormulaType.const_0, -27273042329603L, -27273042329621L, 100000L, false);
			guideFormulas[38] = new GuideFormula("y9", FormulaType.const_0, -27273042329603L, -27273042329622L, 100000L, false);
			guideFormulas[39] = new GuideFormula("y10", FormulaType.const_0, -27273042329603L, -27273042329623L, 100000L, false);
			guideFormulas[40] = new GuideFormula("y12", FormulaType.const_0, -27273042329603L, -27273042329625L, 100000L, false);
			guideFormulas[41] = new GuideFormula("y13", FormulaType.const_0, -27273042329603L, -27273042329626L, 100000L, false);
			guideFormulas[42] = new GuideFormula("y14", FormulaType.const_0, -27273042329603L, -27273042329627L, 100000L, false);
			guideFormulas[43] = new GuideFormula("y15", FormulaType.const_0, -27273042329603L, -27273042329628L, 100000L, false);
			guideFormulas[44] = new GuideFormula("y16", FormulaType.const_0, -27273042329603L, -27273042329629L, 100000L, false);
			guideFormulas[45] = new GuideFormula("y17", FormulaType.const_0, -27273042329603L, -27273042329630L, 100000L, false);
			guideFormulas[46] = new GuideFormula("y18", FormulaType.const_0, -27273042329603L, -27273042329631L, 100000L, false);
			guideFormulas[47] = new GuideFormula("3cd4", FormulaType.const_0, -27273042329601L, 3L, 4L, true);
			guideFormulas[48] = new GuideFormula("cd2", FormulaType.const_0, -27273042329601L, 1L, 2L, true);
			guideFormulas[49] = new GuideFormula("cd4", FormulaType.const_0, -27273042329601L, 1L, 4L, true);
			GuideFormula[] avar = guideFormulas;
			// Four connection sites are built, each from three values. The fourth passes a literal
			// 0 as its last value.
			ConnectionSite[] connectionSites = new ConnectionSite[4];
			connectionSites[0] = new ConnectionSite(-27273042329606L, -27273042329609L, -27273042329659L);
			connectionSites[1] = new ConnectionSite(-27273042329608L, -27273042329607L, -27273042329660L);
			connectionSites[2] = new ConnectionSite(-27273042329606L, -27273042329611L, -27273042329661L);
			connectionSites[3] = new ConnectionSite(-27273042329610L, -27273042329607L, 0L);
			ConnectionSite[] avGuide = connectionSites;
			GeometryPathRange[] pathRanges = new GeometryPathRange[1];
			pathRanges[0] = new GeometryPathRange(false, 27273042316901L, 12500L, 46875L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329646L, -27273042329607L);
			GeometryPathRange[] avHandle = pathRanges;
			// Only one path definition is made, and index2 stays 0, so it lands in the first and
			// only slot.
			PathDefinition[] pathDefinitions = new PathDefinition[1];
			PathDefinition[] avConnectionSite = pathDefinitions;
			int index2 = 0;
			// There are thirty-five command slots. Eight groups each hold one const_1 followed by
			// two const_2 and leave their fourth slot unassigned; const_1 and const_3 then sit at
			// 32 and 33. Slots 3, 7, 11, 15, 19, 23, 27, 31 and 34 keep the default value of
			// GeometryPathCommand.
			GeometryPathCommand[] commands = new GeometryPathCommand[35];
			commands[0] = GeometryPathCommand.const_1;
			commands[1] = GeometryPathCommand.const_2;
			commands[2] = GeometryPathCommand.const_2;
			commands[4] = GeometryPathCommand.const_1;
			commands[5] = GeometryPathCommand.const_2;
			commands[6] = GeometryPathCommand.const_2;
			commands[8] = GeometryPathCommand.const_1;
			commands[9] = GeometryPathCommand.const_2;
			commands[10] = GeometryPathCommand.const_2;
			commands[12] = GeometryPathCommand.const_1;
			commands[13] = GeometryPathCommand.const_2;
			commands[14] = GeometryPathCommand.const_2;
			commands[16] = GeometryPathCommand.const_1;
			commands[17] = GeometryPathCommand.const_2;
			commands[18] = GeometryPathCommand.const_2;
			commands[20] = GeometryPathCommand.const_1;
			commands[21] = GeometryPathCommand.const_2;
			commands[22] = GeometryPathCommand.const_2;
			commands[24] = GeometryPathCommand.const_1;
			commands[25] = GeometryPathCommand.const_2;
			commands[26] = GeometryPathCommand.const_2;
			commands[28] = GeometryPathCommand.const_1;
			commands[29] = GeometryPathCommand.const_2;
			commands[30] = GeometryPathCommand.const_2;
			commands[32] = GeometryPathCommand.const_1;
			commands[33] = GeometryPathCommand.const_3;
			// The coordinates are written as five arrays of ten and one of four. They are joined
			// in order below into one list of 54 values, so reordering any of them changes the
			// list handed to PathDefinition.
			long[] numArray1 = new long[10];
			numArray1[0] = -27273042329610L;
			numArray1[1] = -27273042329607L;
			numArray1[2] = -27273042329642L;
			numArray1[3] = -27273042329658L;
			numArray1[4] = -27273042329642L;
			numArray1[5] = -27273042329654L;
			numArray1[6] = -27273042329632L;
			numArray1[7] = -27273042329633L;
			numArray1[8] = -27273042329643L;
			numArray1[9] = -27273042329653L;
			long[] numArray2 = new long[10];
			numArray2[0] = -27273042329644L;
			numArray2[1] = -27273042329652L;
			numArray2[2] = -27273042329606L;
			numArray2[3] = -27273042329609L;
			numArray2[4] = -27273042329645L;
			numArray2[5] = -27273042329651L;
			numArray2[6] = -27273042329641L;
			numArray2[7] = -27273042329651L;
			numArray2[8] = -27273042329634L;
			numArray2[9] = -27273042329633L;
			long[] numArray3 = new long[10];
			numArray3[0] = -27273042329640L;
			numArray3[1] = -27273042329652L;
			numArray3[2] = -27273042329639L;
			numArray3[3] = -27273042329653L;
			numArray3[4] = -27273042329608L;
			numArray3[5] = -27273042329607L;
			numArray3[6] = -27273042329638L;
			numArray3[7] = -27273042329654L;
			numArray3[8] = -27273042329638L;
			numArray3[9] = -27273042329658L;
			long[] numArray4 = new long[10];
			numArray4[0] = -27273042329634L;
			numArray4[1] = -27273042329635L;
			numArray4[2] = -27273042329639L;
			numArray4[3] = -27273042329657L;
			numArray4[4] = -27273042329640L;
			numArray4[5] = -27273042329656L;
			numArray4[6] = -27273042329606L;
			numArray4[7] = -27273042329611L;
			numArray4[8] = -27273042329641L;
			numArray4[9] = -27273042329655L;
			long[] numArray5 = new long[10];
			numArray5[0] = -27273042329645L;
			numArray5[1] = -27273042329655L;
			numArray5[2] = -27273042329632L;
			numArray5[3] = -27273042329635L;
			numArray5[4] = -27273042329644L;
			numArray5[5] = -27273042329656L;
			numArray5[6] = -27273042329643L;
			numArray5[7] = -27273042329657L;
			numArray5[8] = -27273042329646L;
			numArray5[9] = -27273042329607L;
			// numArray6 closes the list, and its last entry, 21600000, is the only positive
			// literal among the coordinates.
			long[] numArray6 = new long[4];
			numArray6[0] = -27273042329647L;
			numArray6[1] = -27273042329648L;
			numArray6[2] = -27273042329660L;
			numArray6[3] = 21600000L;
			// In the joined layout, entry 0 is numArray1[0], entry 10 is numArray2[0], entry 40 is
			// numArray5[0], entry 50 is numArray6[0], and entry 53 is 21600000.
			avConnectionSite[index2] = new PathDefinition(commands, new long[54] {
				numArray1[0],
				numArray1[1],
				numArray1[2],
				numArray1[3],
				numArray1[4],
				numArray1[5],
				numArray1[6],
				numArray1[7],
				numArray1[8],
				numArray1[9],
				numArray2[0],
				numArray2[1],
				numArray2[2],
				numArray2[3],
				numArray2[4],
				numArray2[5],
				numArray2[6],
				numArray2[7],
				numArray2[8],
				numArray2[9],
				numArray3[0],
				numArray3[1],
				numArray3[2],
				numArray3[3],
				numArray3[4],
				numArray3[5],
				numArray3[6],
				numArray3[7],
				numArray3[8],
				numArray3[9],
				numArray4[0],
				numArray4[1],
				numArray4[2],
				numArray4[3],
				numArray4[4],
				numArray4[5],
				numArray4[6],
				numArray4[7],
				numArray4[8],
				numArray4[9],
				numArray5[0],
				numArray5[1],
				numArray5[2],
				numArray5[3],
				numArray5[4],
				numArray5[5],
				numArray5[6],
				numArray5[7],
				numArray5[8],
				numArray5[9],
				numArray6[0],
				numArray6[1],
				numArray6[2],
				numArray6[3]
			}, 0L, 0L, PathFillMode.const_1, true, true);
			// The arrays go in as avList, avar, avGuide, avHandle and avConnectionSite, which hold
			// the adjust values, guide formulas, connection sites, handle range and path
			// definitions in that order. The two GeometryPoint values follow them.
			GeometryPresetShape presetShape = new GeometryPresetShape(avList, avar, avGuide, avHandle, avConnectionSite, new GeometryPoint(-27273042329637L, -27273042329650L), new GeometryPoint(-27273042329636L, -27273042329649L));
			presetShape.SetFillMode(GeometryFillMode.const_1);
			// Position comes from OriginX/OriginY, while only the size is taken from
			// Shape.GetBounds() and its X and Y are not used. For example, OriginX 10, OriginY 20
			// and bounds of 100 by 50 give a drawing rectangle of (10, 20, 100, 50).
			float m = OriginX;
			float n = OriginY;
			RectangleF rectf = Shape.GetBounds();
			float width = rectf.Width;
			rectf = Shape.GetBounds();
			float height = rectf.Height;
			RectangleF bounds = new RectangleF(m, n, width, height);
			// The state is saved so the anti-alias setting can be undone by Restore after
			// drawing.
			GraphicsState gs = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			// One pen is made before the loop and shared by every path.
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			// CreatePaths receives the rectangle as separate X, Y, width and height values.
			GraphicsPath[] paths = presetShape.CreatePaths(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			int length = paths.Length;
			// With no paths the method returns at once, so no fill, outline or text is drawn.
			if (length == 0)
			{
				return;
			}
			// Each path is filled before it is outlined, so the line sits on top of the fill.
			// IsNoFill or IsHidden returning true skips that part.
			for (int index1 = 0; index1 < length; ++index1)
			{
				if (!Shape.Fill.IsNoFill())
				{
					// A new brush is made for each path, and that path is passed in with the fill.
					Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, paths[index1]);
					Context.FillPath(brush, paths[index1]);
				}
				if (!Shape.Line.IsHidden())
				{
					Context.DrawPath(pen, paths[index1]);
				}
			}
			// Text is drawn after all paths, so it sits above both the fill and the outline.
			base.DrawText();
			Context.Restore(gs);
		}
	}
}
