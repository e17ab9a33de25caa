using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using App.Drawing.Placement;
using App.ShapeImaging;
using ShapeGeometry;
using Shapes;
using Xunit;

namespace Cells.Tests
{
	public class LegacyShapeTests
	{
		// The bracket's formula table: half the adjust value, the adjust value, 21600 less it, a
		// copy of guide 0 and 21600 less that.
		private static readonly ShapeGuide[] BracketGuides = new ShapeGuide[]
		{
			new ShapeGuide(0x2001, 327, 1, 2),
			new ShapeGuide(0x2000, 327, 0, 0),
			new ShapeGuide(0x8000, 21600, 0, 327),
			new ShapeGuide(0x2000, 0x400, 0, 0),
			new ShapeGuide(0x8000, 21600, 0, 0x400)
		};

		private static ShapePathDefinition Definition(Point[] vertices, ushort[] segments, ShapeGuide[] guides, int[] adjust)
		{
			return new ShapePathDefinition(vertices, segments, guides, adjust, null, 21600, 21600, int.MinValue, int.MinValue, null);
		}

		[Fact]
		public void GuideReferencesResolveAdjustValuesAndEarlierGuides()
		{
			ShapePathDefinition definition = Definition(null, null, BracketGuides, new int[] { 1800 });
			Assert.Equal(900.0, definition.GetGuide(0));
			Assert.Equal(1800.0, definition.GetGuide(1));
			Assert.Equal(19800.0, definition.GetGuide(2));
			Assert.Equal(900.0, definition.GetGuide(3));
			Assert.Equal(20700.0, definition.GetGuide(4));
			// An adjust value the shape does not give counts as 0.
			ShapePathDefinition without = Definition(null, null, BracketGuides, new int[0]);
			Assert.Equal(21600.0, without.GetGuide(2));
			// A vertex value 0x80000000 + n is guide n; other values are grid coordinates.
			Assert.Equal(19800.0, definition.ResolveCoordinate(int.MinValue + 2));
			Assert.Equal(-21600.0, definition.ResolveCoordinate(-21600));
		}

		[Theory]
		[InlineData(0x0000, 100, 30, 20, 110.0)]
		[InlineData(0x0001, 100, 30, 20, 150.0)]
		[InlineData(0x0001, 100, 30, 0, 0.0)]
		[InlineData(0x0002, 100, 30, 0, 65.0)]
		[InlineData(0x0003, -7, 0, 0, 7.0)]
		[InlineData(0x0004, 5, 3, 0, 3.0)]
		[InlineData(0x0005, 5, 3, 0, 5.0)]
		[InlineData(0x0006, 1, 8, 9, 8.0)]
		[InlineData(0x0006, 0, 8, 9, 9.0)]
		[InlineData(0x0007, 3, 4, 12, 13.0)]
		[InlineData(0x000D, 144, 0, 0, 12.0)]
		[InlineData(0x000E, 10, 2, 1, 65546.0)]
		[InlineData(0x000F, 6, 10, 20, 16.0)]
		public void GuideOperationsFollowTheFormat(int flags, int p1, int p2, int p3, double expected)
		{
			ShapePathDefinition definition = Definition(null, null, new ShapeGuide[] { new ShapeGuide(flags, p1, p2, p3) }, null);
			Assert.Equal(expected, definition.GetGuide(0), 6);
		}

		[Fact]
		public void AngleOperationsUseDegreesTimes65536()
		{
			ShapeGuide[] guides = new ShapeGuide[]
			{
				new ShapeGuide(0x0008, 10, 10, 0),
				new ShapeGuide(0x0009, 100, 30 * 65536, 0),
				new ShapeGuide(0x000A, 100, 60 * 65536, 0),
				new ShapeGuide(0x000B, 10, 3, 4),
				new ShapeGuide(0x000C, 10, 3, 4),
				new ShapeGuide(0x0010, 100, 45 * 65536, 0)
			};
			ShapePathDefinition definition = Definition(null, null, guides, null);
			Assert.Equal(45.0 * 65536, definition.GetGuide(0), 3);
			Assert.Equal(50.0, definition.GetGuide(1), 6);
			Assert.Equal(50.0, definition.GetGuide(2), 6);
			Assert.Equal(6.0, definition.GetGuide(3), 6);
			Assert.Equal(8.0, definition.GetGuide(4), 6);
			Assert.Equal(100.0, definition.GetGuide(5), 6);
		}

		[Fact]
		public void GuidesMayReferToLaterGuidesButNotInACircle()
		{
			ShapeGuide[] guides = new ShapeGuide[]
			{
				new ShapeGuide(0x2000, 0x401, 5, 0),
				new ShapeGuide(0x2001, 327, 2, 1),
				new ShapeGuide(0x2000, 0x403, 0, 0),
				new ShapeGuide(0x2000, 0x402, 1, 0)
			};
			ShapePathDefinition definition = Definition(null, null, guides, new int[] { 100 });
			Assert.Equal(205.0, definition.GetGuide(0));
			Assert.Equal(1.0, definition.GetGuide(2));
		}

		// The crescent's tables: the inner curve's x follows the adjust value.
		private static readonly Point[] MoonVertices = new Point[]
		{
			new Point(21600, 0), new Point(-2147483645, -2147483644), new Point(-2147483648, 5080), new Point(-2147483648, 10800),
			new Point(-2147483648, 16520), new Point(-2147483645, -2147483643), new Point(21600, 21600), new Point(9740, 21600),
			new Point(0, 16730), new Point(0, 10800), new Point(0, 4870), new Point(9740, 0), new Point(21600, 0)
		};

		private static readonly ShapeGuide[] MoonGuides = new ShapeGuide[]
		{
			new ShapeGuide(8192, 327, 0, 0), new ShapeGuide(32768, 21600, 0, 327), new ShapeGuide(8193, 1025, 1, 2),
			new ShapeGuide(24576, 1026, 327, 0), new ShapeGuide(8193, 327, 1794, 10000), new ShapeGuide(32768, 21600, 0, 1028),
			new ShapeGuide(8193, 327, 4000, 18900), new ShapeGuide(32897, 0, 10800, 1030), new ShapeGuide(32898, 0, 10800, 1030),
			new ShapeGuide(24576, 1031, 1031, 0), new ShapeGuide(32768, 21600, 0, 1032)
		};

		private static PointF[] MoonOutline(int adjust)
		{
			ShapePathDefinition definition = Definition(MoonVertices, new ushort[] { 8196, 24576, 32768 }, MoonGuides, new int[] { adjust });
			AutoShape shape = new AutoShape(ShapePresetType.Moon, 0, 0, 216, 216, Color.Black, 1f, Color.White, definition);
			GraphicsPath fill;
			GraphicsPath stroke;
			shape.BuildPaths(out fill, out stroke);
			Assert.Equal(stroke.PointCount, fill.PointCount);
			return fill.PathPoints;
		}

		[Fact]
		public void AdjustValueMovesTheOutline()
		{
			PointF[] standard = MoonOutline(10800);
			PointF[] thin = MoonOutline(5400);
			// Start point and four Bezier curves of three points each.
			Assert.Equal(13, standard.Length);
			Assert.Equal(new PointF(216f, 0f), standard[0]);
			// The inner curve passes through (adjust, 10800) on the grid, 1/100 in the box.
			Assert.Equal(108f, standard[3].X, 3);
			Assert.Equal(54f, thin[3].X, 3);
			Assert.Equal(108f, thin[3].Y, 3);
			Assert.Equal(standard[9], thin[9]);
		}

		[Fact]
		public void CalloutLeaderIsStrokedAndItsBoxOnlyFilled()
		{
			// A callout box without border (end command 0x8010) and a leader marked unfilled
			// (0xAA00) from guide points (adjust 1, adjust 2) to (adjust 3, adjust 4).
			Point[] vertices = new Point[]
			{
				new Point(0, 0), new Point(21600, 0), new Point(21600, 21600), new Point(0, 21600), new Point(0, 0),
				new Point(-2147483648, -2147483647), new Point(-2147483646, -2147483645)
			};
			ShapeGuide[] guides = new ShapeGuide[]
			{
				new ShapeGuide(8192, 327, 0, 0), new ShapeGuide(8192, 328, 0, 0), new ShapeGuide(8192, 329, 0, 0), new ShapeGuide(8192, 330, 0, 0)
			};
			ShapePathDefinition definition = Definition(vertices, new ushort[] { 4, 24576, 32784, 1, 43520, 32768 }, guides, new int[] { -1800, 24300, -1800, 4050 });
			AutoShape shape = new AutoShape(ShapePresetType.const_111, 10, 20, 216, 108, Color.Black, 1f, Color.White, definition);
			GraphicsPath fill;
			GraphicsPath stroke;
			shape.BuildPaths(out fill, out stroke);
			Assert.Equal(5, fill.PointCount);
			Assert.Equal(new RectangleF(10f, 20f, 216f, 108f), fill.GetBounds());
			Assert.Equal(2, stroke.PointCount);
			Assert.Equal(new PointF(-8f, 141.5f), stroke.PathPoints[0]);
			Assert.Equal(new PointF(-8f, 40.25f), stroke.PathPoints[1]);
		}

		[Fact]
		public void BracketFillsItsClosedPathAndStrokesOnlyTheOpenOne()
		{
			// The right bracket's tables: a closed copy of the outline ended by 0x8014 (fill only)
			// and the open outline ended by 0x8000, which is not filled.
			Point[] vertices = new Point[]
			{
				new Point(0, 0), new Point(10800, 0), new Point(21600, -2147483645), new Point(21600, -2147483647), new Point(21600, -2147483646),
				new Point(21600, -2147483644), new Point(10800, 21600), new Point(0, 21600), new Point(0, 0),
				new Point(0, 0), new Point(10800, 0), new Point(21600, -2147483645), new Point(21600, -2147483647), new Point(21600, -2147483646),
				new Point(21600, -2147483644), new Point(10800, 21600), new Point(0, 21600)
			};
			ushort[] segments = new ushort[] { 0x2001, 1, 0x2001, 1, 0x6000, 0x8014, 0x2001, 1, 0x2001, 0x8000 };
			ShapePathDefinition definition = Definition(vertices, segments, BracketGuides, new int[] { 1800 });
			AutoShape shape = new AutoShape(ShapePresetType.Custom, 0, 0, 216, 216, Color.Black, 1f, Color.White, definition);
			GraphicsPath fill;
			GraphicsPath stroke;
			shape.BuildPaths(out fill, out stroke);
			Assert.Equal(9, fill.PointCount);
			Assert.Equal(8, stroke.PointCount);
			// The straight part runs from guide 1 (the adjust value) to guide 2 (21600 less it).
			Assert.Equal(new PointF(216f, 18f), stroke.PathPoints[3]);
			Assert.Equal(new PointF(216f, 198f), stroke.PathPoints[4]);
			Assert.Equal(new PointF(0f, 216f), stroke.PathPoints[7]);
		}

		[Fact]
		public void ClockwiseArcRunsFromStartRayToEndRay()
		{
			// One clockwise arc of the circle filling the grid, from its right point to its bottom.
			Point[] vertices = new Point[] { new Point(0, 0), new Point(21600, 21600), new Point(21600, 10800), new Point(10800, 21600) };
			ShapePathDefinition definition = Definition(vertices, new ushort[] { 0xA504, 0x8000 }, null, null);
			AutoShape shape = new AutoShape(ShapePresetType.Custom, 0, 0, 200, 200, Color.Black, 1f, Color.White, definition);
			GraphicsPath fill;
			GraphicsPath stroke;
			shape.BuildPaths(out fill, out stroke);
			PointF[] points = stroke.PathPoints;
			Assert.Equal(200f, points[0].X, 2);
			Assert.Equal(100f, points[0].Y, 2);
			Assert.Equal(100f, points[points.Length - 1].X, 2);
			Assert.Equal(200f, points[points.Length - 1].Y, 2);
			RectangleF bounds = stroke.GetBounds();
			Assert.True(bounds.Left >= 99f && bounds.Top >= 99f);
		}

		[Fact]
		public void StretchReferenceKeepsEndsUnstretched()
		{
			// A box twice as wide as high: x is scaled like y and coordinates past XRef 10800 move
			// right by the spare 100 units.
			Point[] vertices = new Point[] { new Point(0, 0), new Point(5400, 0), new Point(16200, 0), new Point(21600, 21600) };
			ShapePathDefinition definition = new ShapePathDefinition(vertices, new ushort[] { 3, 0x8000 }, null, null, null, 21600, 21600, 10800, 10800, null);
			AutoShape shape = new AutoShape(ShapePresetType.const_97, 0, 0, 200, 100, Color.Black, 1f, Color.White, definition);
			GraphicsPath fill;
			GraphicsPath stroke;
			shape.BuildPaths(out fill, out stroke);
			PointF[] points = stroke.PathPoints;
			Assert.Equal(25f, points[1].X, 3);
			Assert.Equal(175f, points[2].X, 3);
			Assert.Equal(new PointF(200f, 100f), points[3]);
		}

		private static Shape Place(ShapeCollection shapes, AutoShapeType type, int left, int top, int width, int height)
		{
			return shapes.AddAutoShape(type, 0, top, 0, left, height, width);
		}

		private static ShapeCollection NewShapes()
		{
			return new Workbook().Worksheets[0].Shapes;
		}

		/// <summary>
		/// The shape as the legacy family sees it, and the class that draws it.
		/// </summary>
		private static ShapeBase Drawer(Shape shape, out ShapeInfo info)
		{
			info = new ShapeInfo(ShapeImaging2.MapShapeKind(shape.MsoDrawingType));
			ShapeImaging2.LoadShapeState(shape, info);
			return ShapeFactory.Create(null, info);
		}

		[Fact]
		public void CalculateGivesTheBoxOfAnOvalARectangleAndAStar()
		{
			ShapeCollection shapes = NewShapes();
			Oval oval = (Oval)Place(shapes, AutoShapeType.Oval, 20, 10, 80, 40);
			RectangleShape rectangle = (RectangleShape)Place(shapes, AutoShapeType.Rectangle, 5, 30, 100, 50);
			CellsDrawing star = (CellsDrawing)Place(shapes, AutoShapeType.Star5, 40, 0, 60, 60);
			Assert.Equal(new RectangleF(20f, 10f, 80f, 40f), ShapeImaging2.Calculate(oval));
			Assert.Equal(new RectangleF(5f, 30f, 100f, 50f), ShapeImaging2.Calculate(rectangle));
			Assert.Equal(new RectangleF(40f, 0f, 60f, 60f), ShapeImaging2.Calculate(star));
		}

		[Fact]
		public void StarOutlineHasTenVertices()
		{
			ShapeInfo info;
			ShapeBase drawer = Drawer((CellsDrawing)Place(NewShapes(), AutoShapeType.Star5, 0, 0, 100, 100), out info);
			Assert.IsType<FivePointStarShape>(drawer);
			GraphicsPath path = drawer.CreatePath(info.GetBounds());
			Assert.Equal(10, new HashSet<PointF>(path.PathPoints).Count);
			// The tips reach the box's edges.
			RectangleF bounds = path.GetBounds();
			Assert.InRange(bounds.Left, -1f, 1f);
			Assert.InRange(bounds.Right, 99f, 101f);
			Assert.InRange(bounds.Top, -1f, 1f);
		}

		[Fact]
		public void RectangleImageIsFilledAtItsCentre()
		{
			RectangleShape rectangle = (RectangleShape)Place(NewShapes(), AutoShapeType.Rectangle, 30, 20, 100, 50);
			rectangle.Fill.Type = FillType.Solid;
			rectangle.Fill.SolidFill.Color = Color.Red;
			Bitmap image = ShapeImaging2.ToImage(new ImageOrPrintOptions(), rectangle);
			Assert.Equal(new Size(100, 50), image.Size);
			Color centre = image.GetPixel(50, 25);
			Assert.Equal(Color.Red.ToArgb(), centre.ToArgb());
		}

		private static CellsDrawing RoundedRectangle(ShapeCollection shapes, int adjust)
		{
			CellsDrawing shape = (CellsDrawing)Place(shapes, AutoShapeType.RoundedRectangle, 0, 0, 100, 50);
			shape.Fill.Type = FillType.Solid;
			shape.Fill.SolidFill.Color = Color.Red;
			if (adjust >= 0)
			{
				// The corner radius, stored as the legacy drawing record's first adjust value.
				shape.GetRecord().GetProperties().SetProperty(327, PropertyAccessMode.Simple, adjust);
			}
			return shape;
		}

		[Fact]
		public void RoundedCornerFollowsTheAdjustValue()
		{
			ShapeCollection shapes = NewShapes();
			// 1080 of 21600 is a radius of a twentieth of the shorter side (2.5 px); by default
			// it is a fifth (10 px).
			Bitmap small = RoundedRectangle(shapes, 1080).ToImage(new ImageOrPrintOptions());
			Bitmap standard = ShapeImaging2.ToImage(new ImageOrPrintOptions(), RoundedRectangle(shapes, -1));
			Assert.Equal(Color.Red.ToArgb(), small.GetPixel(2, 2).ToArgb());
			Assert.Equal(0, standard.GetPixel(2, 2).A);
			Assert.Equal(Color.Red.ToArgb(), standard.GetPixel(50, 25).ToArgb());
		}

		[Fact]
		public void RightArrowWithAnAdjustValueDrawsThroughItsLegacyPainter()
		{
			CellsDrawing arrow = (CellsDrawing)Place(NewShapes(), AutoShapeType.RightArrow, 0, 0, 120, 80);
			arrow.Fill.Type = FillType.Solid;
			arrow.Fill.SolidFill.Color = Color.Red;
			// The head starts at three quarters of the width.
			arrow.GetRecord().GetProperties().SetProperty(327, PropertyAccessMode.Simple, 16200);
			Bitmap image = arrow.ToImage(new ImageOrPrintOptions());
			Assert.Equal(Color.Red.ToArgb(), image.GetPixel(10, 40).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), image.GetPixel(100, 20).ToArgb());
			Assert.Equal(0, image.GetPixel(10, 10).A);
			Assert.Equal(0, image.GetPixel(115, 10).A);
		}

		[Fact]
		public void AdjustValuesAreReadByIdInAscendingOrder()
		{
			CellsDrawing shape = RoundedRectangle(NewShapes(), 1000);
			shape.GetRecord().GetProperties().SetProperty(329, PropertyAccessMode.Simple, 500);
			ShapeInfo info;
			Drawer(shape, out info);
			Assert.Equal(2, info.adjustValues.Values.Count);
			AdjustValue first = (AdjustValue)info.adjustValues.Values[0];
			AdjustValue second = (AdjustValue)info.adjustValues.Values[1];
			Assert.Equal(327, first.GetPropertyId());
			Assert.Equal(1000, first.Value);
			Assert.Equal(329, second.GetPropertyId());
			Assert.Equal(500, second.Value);
		}

		[Fact]
		public void QuarterTurnedArrowKeepsItsCentreAndSwapsItsSides()
		{
			CellsDrawing arrow = (CellsDrawing)Place(NewShapes(), AutoShapeType.RightArrow, 20, 40, 100, 40);
			arrow.RotationAngle = 90.0;
			Assert.Equal(new RectangleF(50f, 10f, 40f, 100f), ShapeImaging2.Calculate(arrow));
		}

		[Fact]
		public void ArcIsAQuarterCurveFromTheTopEdgeToTheRightEdge()
		{
			Shape arc = NewShapes().AddAutoShape(AutoShapeType.Arc, 0, 10, 0, 20, 60, 60);
			Assert.Equal(new RectangleF(20f, 10f, 60f, 60f), arc.Calculate());
			Bitmap image = arc.ToImage(new ImageOrPrintOptions());
			// The ellipse is centred on the lower left corner: the curve leaves the upper left
			// corner, passes (42, 18) and ends at the lower right corner, and is not filled.
			Assert.True(image.GetPixel(1, 0).A > 0);
			Assert.True(image.GetPixel(42, 18).A > 0);
			Assert.True(image.GetPixel(59, 58).A > 0);
			Assert.Equal(0, image.GetPixel(10, 50).A);
			Assert.Equal(0, image.GetPixel(50, 5).A);
		}

		[Fact]
		public void HiddenShapeGivesNoImage()
		{
			Oval oval = (Oval)Place(NewShapes(), AutoShapeType.Oval, 0, 0, 40, 40);
			oval.IsHidden = true;
			Assert.Null(ShapeImaging2.ToImage(new ImageOrPrintOptions(), oval));
		}
	}
}
