/*
 * Draws a preset auto shape with eight adjust values, following the same flow as EightAdjustShapeA
 * but with a longer path and preset const_114. Draw turns info's position and size into integer
 * bounds and merges info's adjust entries over defaults. It packs the static tables and those
 * values into a path definition and hands it, with line, fill and rotation, to an AutoShape that
 * draws it. The base class then draws the text, and the whole sequence sits between saving and
 * restoring the graphics state.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class EightAdjustShapeB : ShapeBase
	{
		/// <summary>
		/// These are the nine points of EightAdjustShapeA plus two more. The two extra points share
		/// the ninth point's x value, one at y 0 and one at y 21600.
		/// </summary>
		private static readonly Point[] pathPoints = new Point[]
		{
			new Point(0, 0),
			new Point(21600, 0),
			new Point(21600, 21600),
			new Point(0, 21600),
			new Point(0, 0),
			new Point(-2147483648, -2147483647),
			new Point(-2147483646, -2147483645),
			new Point(-2147483644, -2147483643),
			new Point(-2147483642, -2147483641),
			new Point(-2147483642, 0),
			new Point(-2147483642, 21600)
		};

		/// <summary>
		/// The first six commands are the same as EightAdjustShapeA's list, and three more are
		/// appended after them.
		/// </summary>
		private static readonly ushort[] pathCommands = new ushort[]
		{
			4,
			24576,
			32784,
			3,
			43520,
			32768,
			1,
			43520,
			32803
		};

		private static readonly Point[] connectionPoints = new Point[]
		{
			new Point(10800, 0),
			new Point(0, 10800),
			new Point(10800, 21600),
			new Point(21600, 10800),
			new Point(-2147483648, -2147483647)
		};

		private static readonly ShapeGeometry.ShapeGuide[] guides = new ShapeGeometry.ShapeGuide[]
		{
			new ShapeGeometry.ShapeGuide(8192, 327, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 328, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 329, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 330, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 331, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 332, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 333, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 334, 0, 0)
		};

		private static readonly ShapeGeometry.ShapeRectangle[] textRectangles = new ShapeGeometry.ShapeRectangle[]
		{
			new ShapeGeometry.ShapeRectangle(0, 0, 21600, 21600)
		};

		/// <summary>
		/// This array belongs to each instance and is overwritten by Draw only when info carries
		/// adjust entries. Otherwise the array already held by the field is passed on.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			23400,
			24400,
			25200,
			21600,
			25200,
			4050,
			23400,
			4050
		};

		internal EightAdjustShapeB(App.DrawingSurfaces.IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// The int casts drop any fraction, for example 7.6 becomes 7, and bounds reuses those
			// truncated numbers.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// Defaults repeat the field initializer so that a partial set of entries changes only
			// the ids it names.
			int adjust1 = 23400;
			int adjust2 = 24400;
			int adjust3 = 25200;
			int adjust4 = 21600;
			int adjust5 = 25200;
			int adjust6 = 4050;
			int adjust7 = 23400;
			int adjust8 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// The loop maps ids 327–334 to adjust1–adjust8 in order. A later entry with the
				// same id overwrites an earlier one, and other ids are skipped.
				foreach (AdjustValue adjustment in adjustments)
				{
					if (adjustment.GetPropertyId() == 327)
					{
						adjust1 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 328)
					{
						adjust2 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 329)
					{
						adjust3 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 330)
					{
						adjust4 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 331)
					{
						adjust5 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 332)
					{
						adjust6 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 333)
					{
						adjust7 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 334)
					{
						adjust8 = System.Convert.ToInt32(adjustment.Value);
					}
				}
				// Index i of the new array holds the value for id 327 + i, in the same order as
				// the guide table.
				adjustValues = new int[]
				{
					adjust1,
					adjust2,
					adjust3,
					adjust4,
					adjust5,
					adjust6,
					adjust7,
					adjust8
				};
			}
			ShapeGeometry.ShapePathDefinition path = new ShapeGeometry.ShapePathDefinition(pathPoints, pathCommands, guides, adjustValues, textRectangles, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
			// A non-solid fill is switched to white before its color is read for the AutoShape.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			ShapeGeometry.AutoShape shape = new ShapeGeometry.AutoShape(ShapeGeometry.ShapePresetType.const_114, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), path);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// Restore comes last so the text drawing also happens with the anti-alias setting
			// applied above.
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
