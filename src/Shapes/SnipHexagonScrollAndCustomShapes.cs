/*
 * Four shapes that derive from ShapeBase and draw themselves onto an IGraphicsContext. Three of
 * them override Draw: each saves the graphics state, turns on anti-aliasing, fills and outlines
 * its geometry, then restores the saved state. SnipCornerRectangle and ScrollShape2 also call
 * base.DrawText before that restore. HexagonPath overrides only CreatePath and hands back a closed
 * outline for the caller to fill or stroke. Sizes come from the shape's adjust values, which are
 * divided by 21600 to give a fraction, and from built-in defaults when no adjust value is present.
 */
using System;
using System.Drawing;
using ShapeGeometry;
using App.DrawingSurfaces;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace Shapes
{
	/// <summary>
	/// A rectangle with one corner cut off diagonally, plus a shaded triangular flap that sits over
	/// the cut.
	/// </summary>
	internal class SnipCornerRectangle : ShapeBase
	{
		internal SnipCornerRectangle(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// Builds a five-point outline and a three-point flap from the bounds and FlipMode, fills
		/// both when there is a fill, then strokes both when the line is visible.
		/// </summary>
		internal override void Draw()
		{
			float x = this.Left;
			float y = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			float foldRatio = 0f;
			// With no adjust value the cut covers 17% of the width.
			if (this.info.adjustValues.Values.Count <= 0)
			{
				foldRatio = 0.17f;
			}
			else
			{
				// The adjust value is inverted, so a larger value gives a smaller cut. For
				// example, 18000 gives 1 - 18000/21600 ≈ 0.167.
				foldRatio = 1f - Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
			}
			RectangleF rectangleF = new RectangleF(x, y, width, height);
			System.Drawing.Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			// The cut length is taken from the width only and is used on both axes. With width 120
			// and ratio 0.167 the cut is about 20 units along each edge.
			float foldSize = foldRatio * width;
			System.Drawing.Drawing2D.GraphicsState graphicsState = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PointF[] outline = new PointF[5];
			PointF[] fold = new PointF[3];
			// FlipMode picks the clipped corner: 1 is bottom-right, 2 is top-right, 3 is top-left
			// and 4 is bottom-left. For any other value both arrays keep their default (0,0)
			// points.
			switch (this.info.FlipMode)
			{
				case 1:
				{
					PointF first = new PointF(x, y);
					PointF second = new PointF(x + width, y);
					PointF third = new PointF(x + width, y + height - foldSize);
					PointF fourth = new PointF(x + width - foldSize, y + height);
					PointF fifth = new PointF(x, y + height);
					// The flap tip sits 0.8 of the cut length in from the corner on both axes.
					// With a cut of 20 it lands 16 units in from each edge, inside the cut line.
					PointF foldTip = new PointF(x + width - 0.8f * foldSize, y + height - 0.8f * foldSize);
					outline[0] = first;
					outline[1] = second;
					outline[2] = third;
					outline[3] = fourth;
					outline[4] = fifth;
					fold[0] = third;
					fold[1] = fourth;
					fold[2] = foldTip;
					break;
				}
				// The top-right corner is clipped here, so the flap is built from the second and
				// third outline points.
				case 2:
				{
					PointF first = new PointF(x, y);
					PointF second = new PointF(x + width - foldSize, y);
					PointF third = new PointF(x + width, y + foldSize);
					PointF fourth = new PointF(x + width, y + height);
					PointF fifth = new PointF(x, y + height);
					PointF foldTip = new PointF(x + width - 0.8f * foldSize, y + 0.8f * foldSize);
					outline[0] = first;
					outline[1] = second;
					outline[2] = third;
					outline[3] = fourth;
					outline[4] = fifth;
					fold[0] = second;
					fold[1] = third;
					fold[2] = foldTip;
					break;
				}
				// The outline starts at the end of the top-left cut and closes back through the
				// fifth point at the bottom of that cut.
				case 3:
				{
					PointF first = new PointF(x + foldSize, y);
					PointF second = new PointF(x + width, y);
					PointF third = new PointF(x + width, y + height);
					PointF fourth = new PointF(x, y + height);
					PointF fifth = new PointF(x, y + foldSize);
					PointF foldTip = new PointF(x + 0.8f * foldSize, y + 0.8f * foldSize);
					outline[0] = first;
					outline[1] = second;
					outline[2] = third;
					outline[3] = fourth;
					outline[4] = fifth;
					fold[0] = first;
					fold[1] = fifth;
					fold[2] = foldTip;
					break;
				}
				// The flap is built from the fourth and fifth points, which are the two ends of
				// the bottom-left cut.
				case 4:
				{
					PointF first = new PointF(x, y);
					PointF second = new PointF(x + width, y);
					PointF third = new PointF(x + width, y + height);
					PointF fourth = new PointF(x + foldSize, y + height);
					PointF fifth = new PointF(x, y + height - foldSize);
					PointF foldTip = new PointF(x + 0.8f * foldSize, y + height - 0.8f * foldSize);
					outline[0] = first;
					outline[1] = second;
					outline[2] = third;
					outline[3] = fourth;
					outline[4] = fifth;
					fold[0] = fourth;
					fold[1] = fifth;
					fold[2] = foldTip;
					break;
				}
			}
			// The flap is filled after the body so that it paints over the body's fill.
			if (!this.info.Fill.IsNoFill())
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddPolygon(outline);
				Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, graphicsPath);
				this.graphics.FillPolygon(brush, outline);
				GraphicsPath foldPath = new GraphicsPath();
				foldPath.AddPolygon(fold);
				// Gives the flap a shaded version of the same fill, with 0.8 passed as the shading
				// factor, so it reads as a folded-back piece.
				Brush foldBrush = GeometryHelper.CreateShadedBrush(this.info.Fill, foldPath, 0.8f, 0f);
				this.graphics.FillPolygon(foldBrush, fold);
			}
			// Both polygons are stroked, so the cut edge appears as the flap's border as well as
			// the body's.
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawPolygon(pen, outline);
				this.graphics.DrawPolygon(pen, fold);
			}
			// Text is drawn while the anti-alias setting is still active; the Restore that follows
			// puts back the caller's graphics state.
			base.DrawText();
			this.graphics.Restore(graphicsState);
		}
	}

	/// <summary>
	/// Supplies a six-sided outline with pointed left and right ends; this class draws nothing
	/// itself.
	/// </summary>
	internal class HexagonPath : ShapeBase
	{
		internal HexagonPath(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float inset = 0f;
			// With no adjust value, each pointed end is 24% of the shorter side deep. For bounds
			// 200 by 100 that is 24 units.
			if (this.info.adjustValues.Values.Count <= 0)
			{
				inset = Math.Min(bounds.Width, bounds.Height) * 0.24f;
			}
			else
			{
				inset = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
			}
			// A zero or negative inset would leave no points, so a plain rectangle is returned
			// instead.
			if (inset <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// The sizes come from bounds but the position comes from Left and Top. For a 200 by
			// 100 shape with inset 24 the points are (24,0), (176,0), (200,50), (176,100),
			// (24,100) and (0,50), each offset by Left and Top.
			PointF[] pointFArray = new PointF[] { new PointF(inset + this.Left, this.Top), new PointF(bounds.Width - inset + this.Left, this.Top), new PointF(bounds.Width + this.Left, bounds.Height / 2f + this.Top), new PointF(bounds.Width - inset + this.Left, bounds.Height + this.Top), new PointF(inset + this.Left, bounds.Height + this.Top), new PointF(this.Left, bounds.Height / 2f + this.Top) };
			graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
			graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
			graphicsPath.AddLine(pointFArray[2], pointFArray[3]);
			graphicsPath.AddLine(pointFArray[3], pointFArray[4]);
			graphicsPath.AddLine(pointFArray[4], pointFArray[5]);
			graphicsPath.AddLine(pointFArray[5], pointFArray[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}

	/// <summary>
	/// A vertical brace-like outline: two arc-ended runs that meet at a point facing sideways at
	/// the height set by middle.
	/// </summary>
	internal class ScrollShape2 : ShapeBase
	{
		internal ScrollShape2(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// Works out curl and middle from the adjust values, then fills a single path and strokes
		/// the same pieces one by one.
		/// </summary>
		internal override void Draw()
		{
			float x = this.Left;
			float y = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			GraphicsState graphicsState = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			System.Drawing.RectangleF rectangleF = new RectangleF(this.Left, this.Top, width, height);
			Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, rectangleF);
			System.Drawing.Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			float curl = 0f;
			float middle = 0f;
			// curl is half the height of each end arc, and middle is the distance from the top to
			// the brace's centre point. Both are fractions of the height.
			if (this.info.adjustValues.Values.Count == 2)
			{
				curl = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f;
				middle = height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f;
			}
			else if (this.info.adjustValues.Values.Count != 1)
			{
				// Used when there are no adjust values or more than two. For height 200 this gives
				// curl 20 and middle 100.
				curl = height / 10f;
				middle = 3f * height / 6f;
			}
			else
			{
				// With exactly one adjust value, its property id decides which of the two it sets:
				// 327 sets curl and 328 sets middle. The other one keeps its default.
				curl = (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 ? height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f : height / 10f);
				middle = (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 ? height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f : 3f * height / 6f);
			}
			// Modes 1 and 2 draw the brace with its point on the left; modes 3 and 4 mirror it to
			// point right. Any other mode draws only the text.
			switch (this.info.FlipMode)
			{
				case 1:
				case 2:
				{
					if (!this.info.Fill.IsNoFill())
					{
						GraphicsPath path = new GraphicsPath();
						// Each arc is taken from an ellipse that is as wide as the whole shape and
						// 2*curl high, offset by half the width. As a result, the straight runs at
						// x + width/2 meet the arcs tangentially.
						path.AddArc(x + width / 2f, y, width, 2f * curl, 270f, -90f);
						path.AddLine(x + width / 2f, y + curl, x + width / 2f, y + middle - curl);
						path.AddArc(x - width / 2f, y + middle - 2f * curl, width, 2f * curl, 0f, 90f);
						path.AddArc(x - width / 2f, y + middle, width, 2f * curl, 270f, 90f);
						path.AddLine(x + width / 2f, y + middle + curl, x + width / 2f, y + height - curl);
						path.AddArc(x + width / 2f, y + height - 2f * curl, width, 2f * curl, 180f, -90f);
						path.CloseFigure();
						this.graphics.FillPath(brush, path);
					}
					// A hidden line skips the stroke only; the text is still drawn after the
					// switch.
					if (this.info.Line.IsHidden())
					{
						break;
					}
					// The outline is stroked piece by piece instead of through the fill path. This
					// keeps the closing segment that CloseFigure adds to the fill from being drawn
					// as a visible line.
					this.graphics.DrawArc(pen, x + width / 2f, y, width, 2f * curl, 270f, -90f);
					this.graphics.DrawArc(pen, x - width / 2f, y + middle - 2f * curl, width, 2f * curl, 0f, 90f);
					this.graphics.DrawArc(pen, x - width / 2f, y + middle, width, 2f * curl, 270f, 90f);
					this.graphics.DrawArc(pen, x + width / 2f, y + height - 2f * curl, width, 2f * curl, 180f, -90f);
					this.graphics.DrawLine(pen, x + width / 2f, y + curl, x + width / 2f, y + middle - curl);
					this.graphics.DrawLine(pen, x + width / 2f, y + middle + curl, x + width / 2f, y + height - curl);
					break;
				}
				// Here the arc ellipses swap sides and sweep directions compared with modes 1 and
				// 2, which mirrors the brace horizontally.
				case 3:
				case 4:
				{
					if (!this.info.Fill.IsNoFill())
					{
						GraphicsPath path = new GraphicsPath();
						path.AddArc(x - width / 2f, y, width, 2f * curl, 270f, 90f);
						path.AddLine(x + width / 2f, y + curl, x + width / 2f, y + middle - curl);
						path.AddArc(x + width / 2f, y + middle - 2f * curl, width, 2f * curl, 180f, -90f);
						path.AddArc(x + width / 2f, y + middle, width, 2f * curl, 270f, -90f);
						path.AddLine(x + width / 2f, y + middle + curl, x + width / 2f, y + height - curl);
						path.AddArc(x - width / 2f, y + height - 2f * curl, width, 2f * curl, 0f, 90f);
						path.CloseFigure();
						this.graphics.FillPath(brush, path);
					}
					if (this.info.Line.IsHidden())
					{
						break;
					}
					this.graphics.DrawArc(pen, x - width / 2f, y, width, 2f * curl, 270f, 90f);
					this.graphics.DrawArc(pen, x + width / 2f, y + middle - 2f * curl, width, 2f * curl, 180f, -90f);
					this.graphics.DrawArc(pen, x + width / 2f, y + middle, width, 2f * curl, 270f, -90f);
					this.graphics.DrawArc(pen, x - width / 2f, y + height - 2f * curl, width, 2f * curl, 0f, 90f);
					this.graphics.DrawLine(pen, x + width / 2f, y + curl, x + width / 2f, y + middle - curl);
					this.graphics.DrawLine(pen, x + width / 2f, y + middle + curl, x + width / 2f, y + height - curl);
					break;
				}
			}
			// The text is drawn inside the saved state, so the anti-alias setting still applies to
			// it.
			base.DrawText();
			this.graphics.Restore(graphicsState);
		}
	}

	/// <summary>
	/// Renders its outline through the shared AutoShape path engine, using fixed vertex, segment,
	/// guide and text-box tables instead of drawing code of its own.
	/// </summary>
	internal class CustomGeometryShape2 : ShapeBase
	{
		/// <summary>
		/// These tables are static and read-only, so every instance shares them; only adjustValues
		/// changes between instances.
		/// </summary>
		private static readonly Point[] PathVertices;

		private static readonly ushort[] PathSegments;

		private static readonly Point[] ConnectionPoints;

		private static readonly ShapeGuide[] Guides;

		private static readonly ShapeRectangle[] TextRectangles;

		/// <summary>
		/// Holds one adjust value for the path engine. Draw replaces it each time from the shape's
		/// current adjust values.
		/// </summary>
		private int[] adjustValues;

		static CustomGeometryShape2()
		{
			CustomGeometryShape2.PathVertices = new Point[] { new Point(21600, 0), new Point(10800, 0), new Point(0, -2147483645), new Point(0, -2147483647), new Point(0, -2147483646), new Point(0, -2147483644), new Point(10800, 21600), new Point(21600, 21600), new Point(21600, 0), new Point(21600, 0), new Point(10800, 0), new Point(0, -2147483645), new Point(0, -2147483647), new Point(0, -2147483646), new Point(0, -2147483644), new Point(10800, 21600), new Point(21600, 21600) };
			CustomGeometryShape2.PathSegments = new ushort[] { 8193, 1, 8193, 1, 24576, 32788, 8193, 1, 8193, 32768 };
			CustomGeometryShape2.ConnectionPoints = new Point[] { new Point(21600, 0), new Point(0, 10800), new Point(21600, 21600) };
			CustomGeometryShape2.Guides = new ShapeGuide[] { new ShapeGuide(8193, 327, 1, 2), new ShapeGuide(8192, 327, 0, 0), new ShapeGuide(32768, 21600, 0, 327), new ShapeGuide(8192, 1024, 0, 0), new ShapeGuide(32768, 21600, 0, 1024) };
			CustomGeometryShape2.TextRectangles = new ShapeRectangle[] { new ShapeRectangle(new Point(6350, -2147483645), new Point(21600, -2147483644)) };
		}

		internal CustomGeometryShape2(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
			// Starts at 1800, the same default that Draw applies when the shape has no adjust
			// values.
			this.adjustValues = new int[] { 1800 };
		}

		internal override void Draw()
		{
			// Casting to int truncates the position and size to whole numbers, and the position
			// comes from info.X and info.Y rather than Left and Top.
			int x = (int)this.info.X;
			int y = (int)this.info.Y;
			int width = (int)this.info.Width;
			int height = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState graphicsState = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			// Only the first adjust value is used; any further values are ignored.
			if (this.info.adjustValues.Values.Count <= 0)
			{
				this.adjustValues = new int[] { 1800 };
			}
			else
			{
				int[] values = new int[] { Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value) };
				this.adjustValues = values;
			}
			// Combines the shared tables with this shape's adjust value, the 21600 by 21600 sizes
			// and the connection points into one definition for AutoShape to draw.
			ShapePathDefinition pathDefinition = new ShapePathDefinition(CustomGeometryShape2.PathVertices, CustomGeometryShape2.PathSegments, CustomGeometryShape2.Guides, this.adjustValues, CustomGeometryShape2.TextRectangles, 21600, 21600, -2147483648, -2147483648, CustomGeometryShape2.ConnectionPoints);
			// A non-solid fill is switched to solid white on info.Fill itself. The change stays on
			// the shape after Draw returns, and GetColor then reads white.
			if (this.info.Fill.IsNonSolid())
			{
				this.info.Fill.SetColor(System.Drawing.Color.White);
			}
			(new AutoShape(ShapePresetType.LeftBracket, x, y, width, height, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), pathDefinition)
			{
				Rotation = this.info.Rotation
			}).Draw(this.graphics, this.info, rectangleF);
			// No text is drawn for this shape here. The restore only undoes the anti-alias setting
			// and any other state changes made during AutoShape.Draw.
			this.graphics.Restore(graphicsState);
		}
	}
}
