using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.Drawing.Placement;
using App.Rendering2;
using App.Shapes;
using Snapshots;
using Xunit;

namespace Cells.Tests
{
	public class ShapeTests
	{
		[Fact]
		public void CopiedSpinnerKeepsItsRangeValueAndSize()
		{
			Workbook workbook = new Workbook();
			ShapeCollection shapes = workbook.Worksheets[0].Shapes;
			Spinner spinner = shapes.AddSpinner(0, 10, 0, 20, 40, 16);
			spinner.Min = 0;
			spinner.Max = 10;
			spinner.CurrentValue = 5;
			Spinner copy = (Spinner)shapes.AddCopy(spinner, 0, 10, 0, 60);
			Assert.Equal(2, shapes.Count);
			Assert.Equal(0, copy.Min);
			Assert.Equal(10, copy.Max);
			Assert.Equal(5, copy.CurrentValue);
			Assert.Equal(16, copy.Width);
			Assert.Equal(40, copy.Height);
			Assert.Equal(60, copy.Left);
			Assert.Equal(10, copy.Top);
		}

		[Fact]
		public void CopiedLabelKeepsItsText()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Label label = shapes.AddLabel(0, 0, 0, 0, 20, 80);
			label.Text = "Total";
			Label copy = (Label)shapes.AddCopy(label, 1, 0, 0, 0);
			Assert.Equal("Total", copy.Text);
			copy.Text = "Sum";
			Assert.Equal("Total", label.Text);
		}

		[Fact]
		public void SpinnerClampsItsValueAndRejectsAnInvertedRange()
		{
			Spinner spinner = new Workbook().Worksheets[0].Shapes.AddSpinner(0, 0, 0, 0, 40, 16);
			spinner.Max = 10;
			spinner.CurrentValue = 25;
			Assert.Equal(10, spinner.CurrentValue);
			spinner.CurrentValue = 3;
			spinner.Min = 8;
			Assert.Equal(8, spinner.CurrentValue);
			Assert.Throws<ArgumentException>(() => spinner.Max = 7);
			Assert.Equal(10, spinner.Max);
		}

		[Fact]
		public void ShapeIsAnchoredByTheCellsItsCornersStandIn()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			int rowHeight = sheet.Cells.GetRowHeightPixel(0);
			Spinner spinner = sheet.Shapes.AddSpinner(2, 3, 0, 4, 2 * rowHeight, 16);
			Assert.Equal(2, spinner.UpperLeftRow);
			Assert.Equal(3, spinner.Top);
			Assert.Equal(4, spinner.Left);
			Assert.Equal(2 * rowHeight + 3, spinner.TopToCorner);
			Assert.Equal(4, spinner.LeftToCorner);
			// Two rows further down the lower edge stands 3 pixels into row 4.
			Assert.Equal(4, spinner.LowerRightRow);
			Assert.Equal(3, spinner.Bottom);
			Assert.Equal(0, spinner.LowerRightColumn);
			Assert.Equal(20, spinner.Right);
			Assert.Equal(2 * rowHeight, spinner.Height);
			spinner.UpperLeftColumn = 1;
			Assert.Equal(1, spinner.LowerRightColumn);
			Assert.Equal(16, spinner.Width);
		}

		[Fact]
		public void AnchorRoundsExactPlacesToPixels()
		{
			Spinner spinner = new Workbook().Worksheets[0].Shapes.AddSpinner(0, 0, 0, 0, 40, 16);
			ShapeAnchor anchor = new ShapeAnchor(new ShapeContainer(spinner));
			anchor.LeftExact = 2.5;
			Assert.Equal(3, anchor.Left);
			anchor.SetBottomExact(-2.7);
			Assert.Equal(-2, anchor.Bottom);
			anchor.SetRightExact(7.49);
			Assert.Equal(7, anchor.Right);
		}

		/// <summary>
		/// Draws an auto shape element of the given size, filled red with the default 1 pt black
		/// line, into a bitmap of its size.
		/// </summary>
		private static Bitmap DrawElement(AutoShapeType type, int width, int height)
		{
			ShapeElement element = new ShapeElement(ShapeKind.const_22);
			element.AutoShapeType = type;
			element.Width = width;
			element.Height = height;
			element.Fill.method_3(Color.Red);
			element.Line.Weight = 1f;
			element.Text = "";
			element.Font = new System.Drawing.Font("Arial", 10f);
			element.shape_0 = new Workbook().Worksheets[0].Shapes.AddSpinner(0, 0, 0, 0, height, width);
			IGraphicsContext context = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, width, height, ImageFormat.Bmp, new Aspose.Cells.Rendering.ImageOrPrintOptions(), null, element);
			return context.imethod_3();
		}

		[Fact]
		public void RectangleElementIsFilledAndOutlined()
		{
			Bitmap bitmap = DrawElement(AutoShapeType.Rectangle, 100, 50);
			Assert.Equal(new Size(100, 50), bitmap.Size);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 25).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 25).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 0).ToArgb());
		}

		[Fact]
		public void StarElementLeavesItsCornersTransparent()
		{
			Bitmap bitmap = DrawElement(AutoShapeType.Star5, 100, 100);
			Assert.Equal(0, bitmap.GetPixel(2, 2).A);
			Assert.Equal(0, bitmap.GetPixel(97, 97).A);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 55).ToArgb());
		}

		[Fact]
		public void FivePointStarOutlineHasTenVertices()
		{
			ShapeElement element = new ShapeElement(ShapeKind.const_22);
			element.AutoShapeType = AutoShapeType.Star5;
			element.Width = 100f;
			element.Height = 100f;
			IGraphicsContext context = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, 100, 100, ImageFormat.Bmp, new Aspose.Cells.Rendering.ImageOrPrintOptions(), null, element);
			GraphicsPath path = new StarPathShape(context, 0f, 0f, element).CreatePath(new RectangleF(0f, 0f, 100f, 100f));
			System.Collections.Generic.HashSet<PointF> vertices = new System.Collections.Generic.HashSet<PointF>(path.PathPoints);
			Assert.Equal(10, vertices.Count);
		}

		/// <summary>
		/// Guide slots: 0 c, 1 w, 2 h, 5 hc, 6 vc, 7 l, 8 t, 9 r, 10 b; formula i is slot 11 + i.
		/// </summary>
		private static long Slot(int index)
		{
			return -27273042329601L - index;
		}

		[Fact]
		public void PresetPathReadsGuidesAndAdjustValues()
		{
			// A triangle whose apex sits at adj percent of the width: x = w * adj / 100000.
			AdjustValue[] adjust = new AdjustValue[] { new AdjustValue("adj", 25000L) };
			GuideFormula[] guides = new GuideFormula[]
			{
				new GuideFormula("x", FormulaType.MultiplyDivide, Slot(1), 27273042316901L, 100000L, false)
			};
			PathDefinition path = new PathDefinition(new GeometryPathCommand[]
			{
				GeometryPathCommand.MoveTo,
				GeometryPathCommand.LineTo,
				GeometryPathCommand.LineTo,
				GeometryPathCommand.Close
			}, new long[] { Slot(11), Slot(8), Slot(9), Slot(10), Slot(7), Slot(10) }, 0L, 0L, PathFillMode.Normal, true, true);
			GeometryPresetShape shape = new GeometryPresetShape(adjust, guides, null, null, new PathDefinition[] { path }, null, null);
			GraphicsPath[] paths = shape.CreatePaths(10f, 20f, 200f, 80f);
			PointF[] points = paths[0].PathPoints;
			Assert.Equal(new PointF(60f, 20f), points[0]);
			Assert.Equal(new PointF(210f, 100f), points[1]);
			Assert.Equal(new PointF(10f, 100f), points[points.Length - 1]);
		}

		[Fact]
		public void ArcStartsAtTheCurrentPointAndTurnsClockwise()
		{
			// From the right end of the middle line, a quarter turn of the ellipse inscribed in the
			// box ends at the middle of the bottom edge.
			PathDefinition path = new PathDefinition(new GeometryPathCommand[]
			{
				GeometryPathCommand.MoveTo,
				GeometryPathCommand.ArcTo
			}, new long[] { Slot(9), Slot(6), Slot(5), Slot(6), 0L, 5400000L }, 0L, 0L, PathFillMode.Normal, true, true);
			GeometryPresetShape shape = new GeometryPresetShape(new AdjustValue[0], new GuideFormula[0], null, null, new PathDefinition[] { path }, null, null);
			PointF[] points = shape.CreatePaths(0f, 0f, 200f, 100f)[0].PathPoints;
			Assert.Equal(200f, points[0].X, 2);
			Assert.Equal(50f, points[0].Y, 2);
			Assert.Equal(100f, points[points.Length - 1].X, 2);
			Assert.Equal(100f, points[points.Length - 1].Y, 2);
		}

		[Fact]
		public void PathWithItsOwnSizeIsScaledIntoTheBox()
		{
			PathDefinition path = new PathDefinition(new GeometryPathCommand[]
			{
				GeometryPathCommand.MoveTo,
				GeometryPathCommand.QuadBezierTo
			}, new long[] { 0L, 0L, 10L, 10L, 20L, 0L }, 20L, 10L, PathFillMode.Normal, true, true);
			GeometryPresetShape shape = new GeometryPresetShape(new AdjustValue[0], new GuideFormula[0], null, null, new PathDefinition[] { path }, null, null);
			PointF[] points = shape.CreatePaths(0f, 0f, 100f, 40f)[0].PathPoints;
			Assert.Equal(4, points.Length);
			// The quadratic's control (50, 40) becomes cubic controls two thirds of the way to it.
			Assert.Equal(33.33f, points[1].X, 1);
			Assert.Equal(26.67f, points[1].Y, 1);
			Assert.Equal(new PointF(100f, 0f), points[3]);
		}
	}
}
