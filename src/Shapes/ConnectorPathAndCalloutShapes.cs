/*
 * Renders connector, free-form and preset outline shapes through the shared IGraphicsContext. Each
 * class derives from ShapeBase, reads geometry and style from the ShapeInfo in this.info, and does
 * its work in Draw. The connector trims its ends for arrowheads and, for diagonals, writes the
 * trimmed endpoints back into the info. The path shape rebuilds each stored path as a GDI+
 * GraphicsPath scaled into the bounds, then fills, strokes and labels it. The preset shapes pair
 * static vertex, segment and guide tables with adjust values from the info, wrap them in a
 * ShapePathDefinition and an AutoShape, copy the line colour, weight, fill colour, rotation and
 * flips onto it, and let the AutoShape draw.
 */
using App.Shapes;
using App.DrawingSurfaces;

using ShapeGeometry;

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

namespace Shapes
{
	/// <summary>
	/// Draws a straight connector across the shape's bounds and shortens it at ends that carry an
	/// arrowhead. Nothing is drawn when the line's IsHidden reports true.
	/// </summary>
	internal class LineConnectorShape : ShapeBase
	{
		internal LineConnectorShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		/// <summary>
		/// Works out a trim length for each end first, then picks one of three layouts by testing
		/// which size is zero: vertical when Width is 0, horizontal when Height is 0, otherwise a
		/// diagonal across the box. Width is tested first, so a shape with both sizes at zero takes
		/// the vertical branch and draws a line of zero length.
		/// </summary>
		internal override void Draw()
		{
			if (!this.info.Line.IsHidden())
			{
				Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
				double weight = (double)this.info.Line.Weight;
				double num = 0.0;
				// Only const_5 gives a trim, about 0.6 times the line weight, so a weight of 5
				// pulls the start in by roughly 3 units. Every other style, listed in the switch
				// or not, leaves num at 0 and the start untouched.
				switch (this.info.Line.GetBeginArrowheadStyle())
				{
					case ArrowheadStyle.const_1:
					case ArrowheadStyle.const_2:
						num = 0.0;
						break;
					case ArrowheadStyle.const_3:
						num = 0.0;
						break;
					case ArrowheadStyle.const_4:
						num = 0.0;
						break;
					case ArrowheadStyle.const_5:
						num = weight * 0.6000000238418579;
						break;
				}
				double num2 = 0.0;
				// The end trim follows the same rule, taken from the end arrowhead style instead
				// of the begin style.
				switch (this.info.Line.GetEndArrowheadStyle())
				{
					case ArrowheadStyle.const_1:
					case ArrowheadStyle.const_2:
						num2 = 0.0;
						break;
					case ArrowheadStyle.const_3:
						num2 = 0.0;
						break;
					case ArrowheadStyle.const_4:
						num2 = 0.0;
						break;
					case ArrowheadStyle.const_5:
						num2 = weight * 0.6000000238418579;
						break;
				}
				if (this.info.Width == 0f)
				{
					// Both points sit on the vertical centre line of the bounds, one on its top
					// edge and one on its bottom edge.
					PointF pointF = new PointF(this.info.GetBounds().X + this.info.GetBounds().Width / 2f, this.info.GetBounds().Y);
					PointF pointF2 = new PointF(this.info.GetBounds().X + this.info.GetBounds().Width / 2f, this.info.GetBounds().Bottom);
					// When FlipMode is 1 or 4, the line runs from top to bottom. Otherwise it runs
					// from bottom to top. num always trims the drawn start and num2 the drawn end,
					// so each arrowhead gap stays with its own end.
					if (this.info.FlipMode == 1 || this.info.FlipMode == 4)
					{
						pointF.Y += (float)num;
						pointF2.Y -= (float)num2;
						this.graphics.DrawLineBetween(pen, pointF, pointF2);
						return;
					}
					pointF2.Y -= (float)num;
					pointF.Y += (float)num2;
					this.graphics.DrawLineBetween(pen, pointF2, pointF);
					return;
				}
				else if (this.info.Height == 0f)
				{
					// The horizontal line takes its ends from info.X and info.X + Width, but its Y
					// from info.Y plus half the bounds height, which puts it across the middle of
					// the box.
					PointF pointF3 = new PointF(this.info.X, this.info.Y + this.info.GetBounds().Height / 2f);
					PointF pointF4 = new PointF(this.info.X + this.info.Width, this.info.Y + this.info.GetBounds().Height / 2f);
					// When FlipMode is 1 or 2, the line runs left to right. Otherwise it runs right
					// to left, with the same start and end trims as the vertical case.
					if (this.info.FlipMode == 1 || this.info.FlipMode == 2)
					{
						pointF3.X += (float)num;
						pointF4.X -= (float)num2;
						this.graphics.DrawLineBetween(pen, pointF3, pointF4);
						return;
					}
					pointF4.X -= (float)num;
					pointF3.X += (float)num2;
					this.graphics.DrawLineBetween(pen, pointF4, pointF3);
					return;
				}
				else
				{
					// num3 is the length of the diagonal. Each trim is split into X and Y parts in
					// proportion to Width and Height, so the endpoint moves along the line itself.
					// With Width 30, Height 40 and a begin trim of 3, num3 is 50, num4 is 1.8 and
					// num5 is 2.4.
					double num3 = Math.Sqrt(Math.Pow((double)this.info.Width, 2.0) + Math.Pow((double)this.info.Height, 2.0));
					double num4 = (double)this.info.Width * num / num3;
					double num5 = (double)this.info.Height * num / num3;
					double num6 = (double)this.info.Width * num2 / num3;
					double num7 = (double)this.info.Height * num2 / num3;
					// The four corners of the box: pointF5 top-left, pointF6 bottom-left, pointF7
					// bottom-right and pointF8 top-right. They start from the bounds origin but
					// take their size from info.Width and info.Height.
					PointF pointF5 = new PointF(this.info.GetBounds().X, this.info.GetBounds().Y);
					PointF pointF6 = new PointF(this.info.GetBounds().X, this.info.GetBounds().Y + this.info.Height);
					PointF pointF7 = new PointF(this.info.GetBounds().X + this.info.Width, this.info.GetBounds().Y + this.info.Height);
					PointF pointF8 = new PointF(this.info.GetBounds().X + this.info.Width, this.info.GetBounds().Y);
					// FlipMode picks the diagonal and its direction. 1 runs top-left to bottom-right,
					// 2 bottom-left to top-right, 3 bottom-right to top-left, and any other value
					// top-right to bottom-left.
					if (this.info.FlipMode == 1)
					{
						pointF5.X += (float)num4;
						pointF5.Y += (float)num5;
						pointF7.X -= (float)num6;
						pointF7.Y -= (float)num7;
						this.graphics.DrawLineBetween(pen, pointF5, pointF7);
						// The trimmed endpoints are stored back only for diagonal lines. The
						// vertical and horizontal branches leave StartPoint and EndPoint untouched.
						this.info.StartPoint = pointF5;
						this.info.EndPoint = pointF7;
						return;
					}
					if (this.info.FlipMode == 2)
					{
						pointF6.X += (float)num4;
						pointF6.Y -= (float)num5;
						pointF8.X -= (float)num6;
						pointF8.Y += (float)num7;
						this.graphics.DrawLineBetween(pen, pointF6, pointF8);
						this.info.StartPoint = pointF6;
						this.info.EndPoint = pointF8;
						return;
					}
					if (this.info.FlipMode == 3)
					{
						pointF7.X -= (float)num4;
						pointF7.Y -= (float)num5;
						pointF5.X += (float)num6;
						pointF5.Y += (float)num7;
						this.graphics.DrawLineBetween(pen, pointF7, pointF5);
						this.info.StartPoint = pointF7;
						this.info.EndPoint = pointF5;
						return;
					}
					pointF8.X -= (float)num4;
					pointF8.Y += (float)num5;
					pointF6.X += (float)num6;
					pointF6.Y -= (float)num7;
					this.graphics.DrawLineBetween(pen, pointF8, pointF6);
					this.info.StartPoint = pointF8;
					this.info.EndPoint = pointF6;
				}
			}
		}
	}
	/// <summary>
	/// Draws a free-form shape from the path collection held in its info. Each path is rebuilt as a
	/// GraphicsPath scaled into the shape's bounds, and DrawPath then fills, strokes and labels the
	/// results.
	/// </summary>
	internal class PathShape : ShapeBase
	{
		internal PathShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		/// <summary>
		/// Returns null when the info has no path collection. Otherwise it returns one PathInfo2
		/// per path, in the same order, each holding a new GraphicsPath and the path's filled and
		/// closed flags. Point coordinates live in each path's own Width by Height space and are
		/// mapped to the bounds as point / size * boundsSize + boundsOrigin.
		/// </summary>
		private PathInfo2[] BuildPaths(RectangleF bounds)
		{
			PathInfo2[] array = null;
			GraphicsPath graphicsPath = null;
			if (this.info.GetPaths() == null)
			{
				return null;
			}
			PathCollectionInfo class2 = this.info.GetPaths();
			int count = class2.GetPaths().Count;
			array = new PathInfo2[count];
			// Every slot gets an object before any path is built, so the returned array never
			// holds null entries.
			for (int i = 0; i < count; i++)
			{
				array[i] = new PathInfo2();
			}
			int num = 0;
			int num2 = 0;
			// result and result2 hold the current pen position. They are declared outside the path
			// loop and are not reset between paths, so a first segment that is not a move starts
			// from the previous path's last point, or from (0, 0) for the first path.
			float result = 0f;
			float result2 = 0f;
			float num3 = 0f;
			float num4 = 0f;
			float num5 = 0f;
			float num6 = 0f;
			float num7 = 0f;
			float num8 = 0f;
			// The bounds are truncated to int before scaling, so a bounds X of 10.7 maps points
			// from 10.
			int x = (int)bounds.X;
			int x2 = (int)bounds.Y;
			int x3 = (int)bounds.Width;
			int x4 = (int)bounds.Height;
			for (int j = 0; j < count; j++)
			{
				PathInfo class3 = (PathInfo)class2.GetPaths()[j];
				num = (int)class3.Width;
				num2 = (int)class3.Height;
				// A zero width or height would divide by zero in the scaling below. It is raised
				// to 1, which leaves each coordinate as its raw value times the bounds size.
				if (num == 0)
				{
					num = 1;
				}
				if (num2 == 0)
				{
					num2 = 1;
				}
				graphicsPath = new GraphicsPath();
				foreach (PathSegmentInfo class4 in ((PathInfo)class2.GetPaths()[j]).GetSegments())
				{
					// Items are copied into a fixed four-slot buffer. Only item counts of 1, 2 and
					// 4 are copied; any other count leaves all four slots at (0, 0), and slots not
					// filled also read as (0, 0).
					Point[] array2 = new Point[4];
					if (class4.GetItems().Count == 1)
					{
						array2[0] = (Point)class4.GetItems()[0];
					}
					else if (class4.GetItems().Count == 2)
					{
						array2[0] = (Point)class4.GetItems()[0];
						array2[1] = (Point)class4.GetItems()[1];
					}
					else if (class4.GetItems().Count == 4)
					{
						array2[0] = (Point)class4.GetItems()[0];
						array2[1] = (Point)class4.GetItems()[1];
						array2[2] = (Point)class4.GetItems()[2];
						array2[3] = (Point)class4.GetItems()[3];
					}
					// const_0 and const_1 draw from the current position, const_2 moves it without
					// drawing, and const_3 closes the figure. Any other kind is skipped without
					// effect.
					switch (class4.Type)
					{
						// A line reads its end from slot 1 and leaves slot 0 unused. Worked
						// scaling: path width 1000, item X 250, bounds width 200 and bounds X 10
						// give 250 / 1000 * 200 + 10 = 60.
						case PathSegmentKind.const_0:
							num3 = (float)array2[1].X / (float)num * (float)x3 + (float)x;
							num4 = (float)array2[1].Y / (float)num2 * (float)x4 + (float)x2;
							graphicsPath.AddLine(result, result2, num3, num4);
							result = num3;
							result2 = num4;
							break;
						// A cubic Bezier: slots 1 and 2 are the control points and slot 3 is the
						// end, which becomes the new current position.
						case PathSegmentKind.const_1:
							num3 = (float)array2[1].X / (float)num * (float)x3 + (float)x;
							num4 = (float)array2[1].Y / (float)num2 * (float)x4 + (float)x2;
							num5 = (float)array2[2].X / (float)num * (float)x3 + (float)x;
							num6 = (float)array2[2].Y / (float)num2 * (float)x4 + (float)x2;
							num7 = (float)array2[3].X / (float)num * (float)x3 + (float)x;
							num8 = (float)array2[3].Y / (float)num2 * (float)x4 + (float)x2;
							graphicsPath.AddBezier(result, result2, num3, num4, num5, num6, num7, num8);
							result = num7;
							result2 = num8;
							break;
						// A move takes its point from slot 0 and only sets the current position.
						// StartFigure keeps the segments that follow from joining the previous
						// figure.
						case PathSegmentKind.const_2:
							graphicsPath.StartFigure();
							result = (float)array2[0].X / (float)num * (float)x3 + (float)x;
							result2 = (float)array2[0].Y / (float)num2 * (float)x4 + (float)x2;
							break;
						case PathSegmentKind.const_3:
							graphicsPath.CloseFigure();
							break;
					}
				}
				// The filled and closed flags are copied from the source path so that DrawPath can
				// decide fill and stroke for each path on its own.
				array[j].Path = graphicsPath;
				array[j].IsFilled = class3.IsFilled();
				array[j].IsClosed = class3.IsClosed();
			}
			return array;
		}

		/// <summary>
		/// Saves the graphics state, turns on anti-aliasing, builds the paths for the shape's
		/// bounds and draws them in collection order, so later paths paint over earlier ones, with
		/// the text drawn last on top.
		/// </summary>
		internal void DrawPath()
		{
			float x = this.info.GetBounds().X;
			float y = this.info.GetBounds().Y;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			RectangleF bounds = new RectangleF(x, y, width, height);
			System.Drawing.Drawing2D.GraphicsState gstate = this.graphics.Save();
			this.graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			PathInfo2[] array = this.BuildPaths(bounds);
			Brush brush = null;
			// With no path collection, or an empty one, the method returns before anything is
			// filled, stroked or labelled.
			if (array == null)
			{
				return;
			}
			int num = array.Length;
			if (num == 0)
			{
				return;
			}
			for (int i = 0; i < num; i++)
			{
				// A path is filled only when the shape has a fill and the path is flagged as
				// filled. A fresh brush is made from the fill for each path, built against that
				// path.
				if (!this.info.Fill.IsNoFill() && array[i].IsFilled)
				{
					brush = GeometryHelper.CreateFillBrush(this.info.Fill, array[i].Path);
					this.graphics.FillPath(brush, array[i].Path);
				}
				// Only paths flagged as closed are stroked, so an open path gets no outline even
				// when the line is visible.
				if (!this.info.Line.IsHidden() && array[i].IsClosed)
				{
					this.graphics.DrawPath(pen, array[i].Path);
				}
			}
			// DrawText runs before the saved state is restored, so it still draws with
			// anti-aliasing on.
			base.DrawText();
			this.graphics.Restore(gstate);
		}

		internal override void Draw()
		{
			this.DrawPath();
		}
	}
	/// <summary>
	/// Preset outline of type const_140 whose geometry takes two adjust values, read from the
	/// info's adjust list under property ids 327 and 328.
	/// </summary>
	internal class TwoAdjustShape : ShapeBase
	{
		/// <summary>
		/// The adjust values handed to ShapePathDefinition. Both start at 10800, and the field
		/// keeps whatever the last Draw stored in it.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			10800,
			10800
		};

		internal TwoAdjustShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		/// <summary>
		/// Builds a path definition from the static tables and the current adjust values, wraps it
		/// in an AutoShape that carries the line colour, weight, fill colour, rotation and flips,
		/// and lets the AutoShape draw into the target rectangle.
		/// </summary>
		internal override void Draw()
		{
			// count and num become the AutoShape's left and top, and the target rectangle also
			// starts at (1, 1). Neither uses the shape's X or Y.
			int count = 1;
			int num = 1;
			int num2 = (int)this.info.Width;
			int num3 = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF(1f, 1f, (float)num2, (float)num3);
			ArrayList arrayList_ = this.info.adjustValues.Values;
			int num4 = 10800;
			int num5 = 10800;
			// The field is replaced only when the list has entries, and an id missing from the
			// list then keeps 10800. An empty list leaves the field as it was, including values
			// stored by an earlier Draw. An id listed twice takes the later entry.
			if (arrayList_.Count > 0)
			{
				foreach (AdjustValue @class in arrayList_)
				{
					if (@class.GetPropertyId() == 327)
					{
						num4 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 328)
					{
						num5 = Convert.ToInt32(@class.Value);
					}
				}
				this.adjustValues = new int[]
				{
					num4,
					num5
				};
			}
			// Every instance shares the same static Vertices, Segments, Guides and Handles; only
			// the adjust values differ from one shape to the next.
			ShapePathDefinition class2 = new ShapePathDefinition(TwoAdjustShape.Vertices, TwoAdjustShape.Segments, TwoAdjustShape.Guides, this.adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, TwoAdjustShape.Handles);
			AutoShape @class5 = new AutoShape(ShapePresetType.const_140, count, num, num2, num3, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), class2);
			@class5.Rotation = this.info.Rotation;
			@class5.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			@class5.SetFlipVertical(this.info.IsFlippedVertically());
			@class5.Draw(this.graphics, this.info, rectangleF);
		}

		/// <summary>
		/// Five vertices, read in order by the path definition. The array is static and shared, so
		/// changing its contents at run time would change every instance.
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(-2147483648, 0),
			new Point(-2147483648, -2147483647),
			new Point(21600, -2147483647),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			4,
			32768
		};

		private static readonly Point[] Handles = new Point[0];

		/// <summary>
		/// One guide for each adjust id that Draw reads, 327 and 328, in that order.
		/// </summary>
		private static readonly ShapeGuide[] Guides = new ShapeGuide[]
		{
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(8192, 328, 0, 0)
		};
	}
	/// <summary>
	/// Follows the TwoAdjustShape pattern with a third adjust value under property id 329, preset
	/// type const_141 and a six-vertex outline.
	/// </summary>
	internal class ThreeAdjustShape : ShapeBase
	{
		/// <summary>
		/// All three values start at 10800 and, like the two-value field, carry over between Draw
		/// calls.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			10800,
			10800,
			10800
		};

		internal ThreeAdjustShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		internal override void Draw()
		{
			int count = 1;
			int num = 1;
			int num2 = (int)this.info.Width;
			int num3 = (int)this.info.Height;
			// Drawn at (1, 1), with left and top of 1 passed to the AutoShape, just as in
			// TwoAdjustShape.
			RectangleF rectangleF = new RectangleF(1f, 1f, (float)num2, (float)num3);
			ArrayList arrayList_ = this.info.adjustValues.Values;
			int num4 = 10800;
			int num5 = 10800;
			int num6 = 10800;
			// Replaced only when the list has entries. A missing id keeps 10800, and an id listed
			// twice takes the later value.
			if (arrayList_.Count > 0)
			{
				foreach (AdjustValue @class in arrayList_)
				{
					if (@class.GetPropertyId() == 327)
					{
						num4 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 328)
					{
						num5 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 329)
					{
						num6 = Convert.ToInt32(@class.Value);
					}
				}
				this.adjustValues = new int[]
				{
					num4,
					num5,
					num6
				};
			}
			ShapePathDefinition class2 = new ShapePathDefinition(ThreeAdjustShape.Vertices, ThreeAdjustShape.Segments, ThreeAdjustShape.Guides, this.adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, ThreeAdjustShape.Handles);
			AutoShape @class5 = new AutoShape(ShapePresetType.const_141, count, num, num2, num3, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), class2);
			@class5.Rotation = this.info.Rotation;
			@class5.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			@class5.SetFlipVertical(this.info.IsFlippedVertically());
			@class5.Draw(this.graphics, this.info, rectangleF);
		}

		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(-2147483648, 0),
			new Point(-2147483648, -2147483647),
			new Point(-2147483646, -2147483647),
			new Point(-2147483646, 21600),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			5,
			32768
		};

		/// <summary>
		/// One guide for each adjust id, 327, 328 and 329, in that order.
		/// </summary>
		private static readonly ShapeGuide[] Guides = new ShapeGuide[]
		{
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(8192, 328, 0, 0),
			new ShapeGuide(8192, 329, 0, 0)
		};

		private static readonly Point[] Handles = new Point[0];
	}
	/// <summary>
	/// Fixed three-point outline of preset type const_138. It has no guides and no adjust values,
	/// so null is passed for both.
	/// </summary>
	internal class TriangleShape4 : ShapeBase
	{
		internal TriangleShape4(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// Drawn at the origin: the rectangle and the AutoShape's left and top are all 0,
			// whatever info.X and info.Y hold. The sizes are truncated to int.
			int num = (int)this.info.Width;
			int num2 = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF(0f, 0f, (float)num, (float)num2);
			ShapePathDefinition definition = new ShapePathDefinition(TriangleShape4.Vertices, TriangleShape4.Segments, null, null, null, 21600, 21600, int.MinValue, int.MinValue, TriangleShape4.Handles);
			AutoShape class2 = new AutoShape(ShapePresetType.const_138, 0, 0, num, num2, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), definition);
			class2.Rotation = this.info.Rotation;
			class2.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			class2.SetFlipVertical(this.info.IsFlippedVertically());
			class2.Draw(this.graphics, this.info, rectangleF);
		}

		/// <summary>
		/// Three of the four corners of the square from 0 to 21600. The corner (0, 21600) is the
		/// one left out.
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(21600, 0),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			2,
			32768
		};

		private static readonly Point[] Handles = new Point[0];
	}
	/// <summary>
	/// Fixed four-point outline of preset type const_142, with no adjust values, drawn at the
	/// shape's own position.
	/// </summary>
	internal class StepShape : ShapeBase
	{
		internal StepShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// X, Y, width and height are truncated to int and used both for the AutoShape's
			// position and for the target rectangle.
			int x = (int)this.info.X;
			int y = (int)this.info.Y;
			int num = (int)this.info.Width;
			int num2 = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF((float)x, (float)y, (float)num, (float)num2);
			ShapePathDefinition definition = new ShapePathDefinition(StepShape.Vertices, StepShape.Segments, null, null, null, 21600, 21600, int.MinValue, int.MinValue, StepShape.Handles);
			AutoShape class2 = new AutoShape(ShapePresetType.const_142, x, y, num, num2, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), definition);
			class2.Rotation = this.info.Rotation;
			class2.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			class2.SetFlipVertical(this.info.IsFlippedVertically());
			class2.Draw(this.graphics, this.info, rectangleF);
		}

		/// <summary>
		/// 10800 is half of 21600, so the second point sits midway along the top edge and the third
		/// midway down the right edge of the square.
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(10800, 0),
			new Point(21600, 10800),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			8193,
			32768
		};

		private static readonly Point[] Handles = new Point[0];
	}
	/// <summary>
	/// Callout outline of preset type const_144, driven by adjust ids 327 and 328 and drawn at the
	/// shape's own truncated position and size.
	/// </summary>
	internal class TwoAdjustCalloutShape : ShapeBase
	{
		/// <summary>
		/// Both values start at zero, unlike the 10800 defaults of TwoAdjustShape. With an empty
		/// adjust list the definition gets zeros, unless an earlier Draw stored other values.
		/// </summary>
		private int[] adjustValues = new int[2];

		internal TwoAdjustCalloutShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		internal override void Draw()
		{
			int x = (int)this.info.X;
			int y = (int)this.info.Y;
			int num = (int)this.info.Width;
			int num2 = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF((float)x, (float)y, (float)num, (float)num2);
			ArrayList arrayList_ = this.info.adjustValues.Values;
			// The locals start at 0, so when the list has entries, an id missing from it becomes
			// 0.
			int num3 = 0;
			int num4 = 0;
			if (arrayList_.Count > 0)
			{
				foreach (AdjustValue @class in arrayList_)
				{
					if (@class.GetPropertyId() == 327)
					{
						num3 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 328)
					{
						num4 = Convert.ToInt32(@class.Value);
					}
				}
				this.adjustValues = new int[]
				{
					num3,
					num4
				};
			}
			ShapePathDefinition class2 = new ShapePathDefinition(TwoAdjustCalloutShape.Vertices, TwoAdjustCalloutShape.Segments, TwoAdjustCalloutShape.Guides, this.adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, TwoAdjustCalloutShape.Handles);
			AutoShape class3 = new AutoShape(ShapePresetType.const_144, x, y, num, num2, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), class2);
			class3.Rotation = this.info.Rotation;
			class3.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			class3.SetFlipVertical(this.info.IsFlippedVertically());
			class3.Draw(this.graphics, this.info, rectangleF);
		}

		/// <summary>
		/// Ten vertices, read in order. The first and last are the corners (0, 0) and (21600,
		/// 21600).
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(-2147483648, 0),
			new Point(-2147483647, -2147483646),
			new Point(-2147483647, -2147483645),
			new Point(-2147483647, -2147483644),
			new Point(-2147483643, -2147483642),
			new Point(-2147483641, -2147483642),
			new Point(-2147483640, -2147483642),
			new Point(21600, -2147483639),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			8195,
			32768
		};

		/// <summary>
		/// Ten guides, whose inputs include property ids 327 and 328, the same ids that Draw reads
		/// from the adjust list.
		/// </summary>
		private static readonly ShapeGuide[] Guides = new ShapeGuide[]
		{
			new ShapeGuide(8193, 327, 1, 2),
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(8193, 328, 1, 4),
			new ShapeGuide(8193, 328, 1, 2),
			new ShapeGuide(8193, 328, 3, 4),
			new ShapeGuide(24578, 327, 1031, 0),
			new ShapeGuide(8192, 328, 0, 0),
			new ShapeGuide(8194, 327, 21600, 0),
			new ShapeGuide(8194, 1031, 21600, 0),
			new ShapeGuide(8194, 328, 21600, 0)
		};

		private static readonly Point[] Handles = new Point[0];
	}
	/// <summary>
	/// Callout outline driven by three adjust values. All three default to 10800, the preset's
	/// middle; a listed value replaces them under the same rules as TwoAdjustCalloutShape.
	/// </summary>
	internal class ThreeAdjustCalloutShape : ShapeBase
	{
		/// <summary>
		/// The 10800 defaults hold only while the adjust list is empty, and only until a Draw with
		/// entries replaces them.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			10800,
			10800,
			10800
		};

		internal ThreeAdjustCalloutShape(IGraphicsContext graphics, float left, float top, ShapeInfo shapeInfo) : base(graphics, left, top, shapeInfo)
		{
		}

		internal override void Draw()
		{
			int x = (int)this.info.X;
			int y = (int)this.info.Y;
			int num = (int)this.info.Width;
			int num2 = (int)this.info.Height;
			RectangleF rectangleF = new RectangleF((float)x, (float)y, (float)num, (float)num2);
			ArrayList arrayList_ = this.info.adjustValues.Values;
			// These locals start at 0, not 10800, so once the list has entries, any of ids 327,
			// 328 or 329 that it lacks becomes 0.
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			if (arrayList_.Count > 0)
			{
				foreach (AdjustValue @class in arrayList_)
				{
					if (@class.GetPropertyId() == 327)
					{
						num3 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 328)
					{
						num4 = Convert.ToInt32(@class.Value);
					}
					if (@class.GetPropertyId() == 329)
					{
						num5 = Convert.ToInt32(@class.Value);
					}
				}
				this.adjustValues = new int[]
				{
					num3,
					num4,
					num5
				};
			}
			// Preset const_145 with the three-value definition. Position and size come from the
			// truncated info values, as in TwoAdjustCalloutShape.
			ShapePathDefinition class2 = new ShapePathDefinition(ThreeAdjustCalloutShape.Vertices, ThreeAdjustCalloutShape.Segments, ThreeAdjustCalloutShape.Guides, this.adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, ThreeAdjustCalloutShape.Handles);
			AutoShape class3 = new AutoShape(ShapePresetType.const_145, x, y, num, num2, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), class2);
			class3.Rotation = this.info.Rotation;
			class3.SetFlipHorizontal(this.info.IsFlippedHorizontally());
			class3.SetFlipVertical(this.info.IsFlippedVertically());
			class3.Draw(this.graphics, this.info, rectangleF);
		}

		/// <summary>
		/// Thirteen vertices, read in order, starting at (0, 0) and ending at (21600, 21600).
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(0, 0),
			new Point(-2147483648, 0),
			new Point(-2147483647, -2147483646),
			new Point(-2147483647, -2147483645),
			new Point(-2147483647, -2147483644),
			new Point(-2147483643, -2147483642),
			new Point(-2147483641, -2147483642),
			new Point(-2147483640, -2147483642),
			new Point(-2147483639, -2147483638),
			new Point(-2147483639, -2147483637),
			new Point(-2147483639, -2147483636),
			new Point(-2147483635, 21600),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			8196,
			32768
		};

		/// <summary>
		/// Fourteen guides, whose inputs include ids 327, 328 and 329, the three ids that Draw
		/// reads.
		/// </summary>
		private static readonly ShapeGuide[] Guides = new ShapeGuide[]
		{
			new ShapeGuide(8193, 327, 1, 2),
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(8193, 328, 1, 4),
			new ShapeGuide(8193, 328, 1, 2),
			new ShapeGuide(8193, 328, 3, 4),
			new ShapeGuide(24578, 1031, 327, 0),
			new ShapeGuide(8192, 328, 0, 0),
			new ShapeGuide(24578, 327, 329, 0),
			new ShapeGuide(24578, 1031, 329, 0),
			new ShapeGuide(8192, 329, 0, 0),
			new ShapeGuide(24578, 328, 1035, 0),
			new ShapeGuide(8194, 328, 21600, 0),
			new ShapeGuide(8194, 1035, 21600, 0),
			new ShapeGuide(8194, 329, 21600, 0)
		};

		private static readonly Point[] Handles = new Point[0];
	}
}
