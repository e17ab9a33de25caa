using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.Drawing.Placement;
using App.Formatting.Tokens;
using App.DrawingSurfaces;
using App.Shapes;
using Snapshots;
using GradientSerialization;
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
		public void CopiedTextBoxKeepsItsText()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			TextBox box = shapes.AddTextBox(0, 0, 0, 0, 20, 80);
			box.Text = "Total due";
			TextBox copy = (TextBox)shapes.AddCopy(box, 10, 0, 4, 0);
			Assert.Equal("Total due", copy.Text);
			copy.Text = "Paid";
			Assert.Equal("Total due", box.Text);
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
		public void SpinnerPutsItsValueInTheLinkedCell()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			Spinner spinner = sheet.Shapes.AddSpinner(0, 0, 0, 0, 40, 16);
			spinner.LinkedCell = "B2";
			spinner.CurrentValue = 5;
			Assert.Equal(5, sheet.Cells["B2"].IntValue);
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

		[Fact]
		public void FivePointStarOutlineHasTenVertices()
		{
			ShapeElement element = new ShapeElement(ShapeKind.CellsDrawing);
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

		[Fact]
		public void GradientStopsSerialiseToTheirByteLayoutAndReadBack()
		{
			GradientFill fill = new GradientFill(new Workbook());
			fill.GradientStops.Add(0, Color.Red, 100);
			fill.GradientStops.Add(100, Color.Blue, 100);
			byte[] bytes = GradientStopSerializer.SerializeStops(fill.GradientStops);
			Assert.Equal(new byte[] { 2, 0, 2, 0, 8, 0, 0xFF, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0xFF, 0, 0, 0, 1, 0 }, bytes);
			GradientStopCollection read = GradientStopSerializer.DeserializeStops(new GradientStopCollection(fill), bytes, false);
			Assert.Equal(2, read.Count);
			Assert.Equal(0, read[0].Position);
			Assert.Equal(100, read[1].Position);
			Assert.Equal(Color.Red.ToArgb() & 0xFFFFFF, read[0].CellsColor.Color.ToArgb() & 0xFFFFFF);
			Assert.Equal(Color.Blue.ToArgb() & 0xFFFFFF, read[1].CellsColor.Color.ToArgb() & 0xFFFFFF);
			Assert.Equal(bytes, GradientStopSerializer.SerializeStops(read));
		}

		[Fact]
		public void ReversedStopsFlipAndMirroredStopsReflectAboutTheMiddle()
		{
			GradientFill fill = new GradientFill(new Workbook());
			fill.GradientStops.Add(0, Color.Red, 100);
			fill.GradientStops.Add(25, Color.Lime, 100);
			byte[] bytes = GradientStopSerializer.SerializeStops(fill.GradientStops);
			GradientStopCollection reversed = GradientStopSerializer.DeserializeStops(new GradientStopCollection(fill), bytes, true);
			Assert.Equal(75, reversed[0].Position);
			Assert.Equal(100, reversed[1].Position);
			Assert.Equal(Color.Lime.ToArgb() & 0xFFFFFF, reversed[0].CellsColor.Color.ToArgb() & 0xFFFFFF);
			GradientStopCollection mirrored = GradientStopSerializer.CreateStopsFromBytes(fill, bytes, false, true);
			Assert.Equal(4, mirrored.Count);
			Assert.Equal(new double[] { 0, 12.5, 87.5, 100 }, new double[] { mirrored[0].Position, mirrored[1].Position, mirrored[2].Position, mirrored[3].Position });
			Assert.Equal(Color.Red.ToArgb() & 0xFFFFFF, mirrored[3].CellsColor.Color.ToArgb() & 0xFFFFFF);
		}

		[Fact]
		public void PresetGradientRunsFromNoughtToAHundred()
		{
			GradientStopCollection stops = GradientStopSerializer.CreatePresetStops(new GradientFill(new Workbook()), GradientPresetType.Moss, false, false);
			Assert.Equal(3, stops.Count);
			Assert.Equal(0, stops[0].Position);
			Assert.Equal(50, stops[1].Position);
			Assert.Equal(100, stops[2].Position);
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, GradientStopSerializer.GetTextureBytes(TextureType.Oak).Take(4).ToArray());
		}

		[Fact]
		public void CopiedTextKeepsItsFontAndRunsApart()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Label box = shapes.AddLabel(0, 0, 0, 0, 20, 80);
			box.Text = "Total";
			box.GetRichText().Font.Name = "Arial";
			box.GetRichText().GetCharacters().Add(new FontSetting(0, 3, shapes.Worksheet.Workbook.Worksheets, false));
			Label copy = (Label)shapes.AddCopy(box, 1, 0, 0, 0);
			Assert.True(copy.GetRichText().IsRichText);
			Assert.Equal("Arial", copy.GetRichText().Font.Name);
			((FontSetting)copy.GetRichText().GetCharacters()[0]).SetLength(5);
			Assert.Equal(3, ((FontSetting)box.GetRichText().GetCharacters()[0]).Length);
			copy.GetRichText().Font.Name = "Courier New";
			Assert.Equal("Arial", box.GetRichText().Font.Name);
		}

		[Fact]
		public void CopiedShapeKeepsItsOwnOutline()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Button button = shapes.AddButton(0, 0, 0, 0, 20, 80);
			button.LineFormat.Weight = 2;
			button.LineFormat.EndArrowheadStyle = MsoArrowheadStyle.ArrowOpen;
			Button copy = (Button)shapes.AddCopy(button, 1, 0, 0, 0);
			Assert.Equal(2, copy.LineFormat.Weight);
			Assert.Equal(MsoArrowheadStyle.ArrowOpen, copy.LineFormat.EndArrowheadStyle);
			copy.LineFormat.Weight = 3;
			Assert.Equal(2, button.LineFormat.Weight);
		}

		private static Bitmap RedShapeImage(Shape shape)
		{
			shape.Fill.Type = FillType.Solid;
			shape.Fill.SolidFill.Color = Color.Red;
			shape.LineFormat.Weight = 1;
			return shape.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
		}

		[Fact]
		public void RectangleToImageIsFilledRedAndOutlinedBlack()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Bitmap bitmap = RedShapeImage((RectangleShape)shapes.AddAutoShape(AutoShapeType.Rectangle, 0, 0, 0, 0, 50, 100));
			Assert.Equal(new Size(100, 50), bitmap.Size);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 25).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(0, 25).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 0).ToArgb());
		}

		[Fact]
		public void AutomaticFillTakesTheThemeStyleFillColour()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Shape rectangle = shapes.AddAutoShape(AutoShapeType.Rectangle, 0, 0, 0, 0, 50, 100);
			Assert.Equal(FillType.Automatic, rectangle.Fill.Type);
			// Theme colour 4 (accent 1) of the new workbook's theme.
			Assert.Equal(Color.FromArgb(0x4F, 0x81, 0xBD).ToArgb(), rectangle.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions()).GetPixel(50, 25).ToArgb());
			Shape line = shapes.AddAutoShape(AutoShapeType.Line, 0, 0, 0, 0, 50, 100);
			Assert.Equal(0, line.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions()).GetPixel(80, 10).A);
		}

		[Fact]
		public void CalculateGivesTheBoxFromTheCellOffsets()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			RectangleShape rectangle = (RectangleShape)shapes.AddAutoShape(AutoShapeType.Rectangle, 0, 0, 0, 0, 50, 100);
			rectangle.Left = 4;
			rectangle.Top = 3;
			Assert.Equal(new RectangleF(4f, 3f, 100f, 50f), rectangle.Calculate());
			// A quarter turn swaps the sides, and the box moves by half their difference, so it
			// stays centred where it was.
			rectangle.RotationAngle = 90;
			Assert.Equal(new RectangleF(29f, -22f, 50f, 100f), rectangle.Calculate());
			Shape rounded = shapes.AddAutoShape(AutoShapeType.RoundedRectangle, 0, 0, 0, 0, 50, 100);
			rounded.RotationAngle = 90;
			Assert.Equal(new RectangleF(25f, -25f, 50f, 100f), rounded.Calculate());
		}

		[Fact]
		public void TurnedRectangleIsDrawnTurnedAboutItsCentreInTheTurnedImage()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Shape rectangle = shapes.AddAutoShape(AutoShapeType.Rectangle, 0, 0, 0, 0, 60, 120);
			foreach (double angle in new double[] { 90, -90 })
			{
				rectangle.RotationAngle = angle;
				Bitmap bitmap = RedShapeImage(rectangle);
				Assert.Equal(new Size(60, 120), bitmap.Size);
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 3).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 116).ToArgb());
			}
		}

		[Fact]
		public void ShapeWithALinkNameIsDrawnAsTheShapeOfThatName()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Shape star = shapes.AddAutoShape(AutoShapeType.Star5, 0, 0, 0, 0, 100, 100);
			star.Name = "Star";
			RectangleShape rectangle = (RectangleShape)shapes.AddAutoShape(AutoShapeType.Rectangle, 0, 0, 0, 0, 100, 100);
			rectangle.drawnAsShapeName = "Star";
			star.Fill.Type = FillType.Solid;
			star.Fill.SolidFill.Color = Color.Red;
			Bitmap bitmap = RedShapeImage(rectangle);
			Assert.Equal(0, bitmap.GetPixel(2, 2).A);
			rectangle.drawnAsShapeName = "None";
			Assert.Equal(Color.Red.ToArgb(), RedShapeImage(rectangle).GetPixel(2, 2).ToArgb());
		}

		[Fact]
		public void ListItemsComeFromTheInputRangeAreDrawnAndTheLinkedCellPicksOne()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			sheet.Cells["A1"].PutValue("Red");
			sheet.Cells["A2"].PutValue("Green");
			sheet.Cells["A3"].PutValue("Blue");
			ListBox list = sheet.Shapes.AddListBox(0, 0, 0, 0, 60, 80);
			list.InputRange = "$A$1:$A$3";
			Assert.Equal(3, list.ItemCount);
			Assert.Equal("A1:A3", list.InputRange.Replace("$", ""));
			Bitmap bitmap = list.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			// Each item is a band of dark rows left of the list's own scroll bar.
			int bands = 0;
			bool dark = false;
			for (int y = 2; y < 58; y++)
			{
				bool rowDark = Enumerable.Range(2, 40).Any(x => bitmap.GetPixel(x, y).GetBrightness() < 0.7f);
				if (rowDark && !dark)
				{
					bands++;
				}
				dark = rowDark;
			}
			Assert.Equal(3, bands);
			ComboBox combo = sheet.Shapes.AddComboBox(0, 0, 0, 0, 20, 80);
			combo.InputRange = "A1:A3";
			combo.LinkedCell = "B1";
			Assert.Null(combo.SelectedValue);
			sheet.Cells["B1"].PutValue(2);
			Assert.Equal("Green", combo.SelectedValue);
			sheet.Cells["B1"].PutValue(4);
			Assert.Null(combo.SelectedValue);
		}

		[Fact]
		public void ButtonToImageDrawsItsCaption()
		{
			Button button = new Workbook().Worksheets[0].Shapes.AddButton(0, 0, 0, 0, 24, 80);
			Bitmap blank = button.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			button.Text = "Go";
			Bitmap bitmap = button.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.Equal(new Size(80, 24), bitmap.Size);
			// The face is the control colour; the caption darkens pixels near its upper left.
			Color face = Color.FromKnownColor(KnownColor.Control);
			Assert.Equal(face.ToArgb(), bitmap.GetPixel(60, 12).ToArgb());
			Assert.Equal(0, DarkPixels(blank, new Rectangle(1, 1, 30, 20)));
			Assert.True(DarkPixels(bitmap, new Rectangle(1, 1, 30, 20)) > 10);
		}

		private static int DarkPixels(Bitmap bitmap, Rectangle area)
		{
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
			{
				for (int y = area.Top; y < area.Bottom; y++)
				{
					Color pixel = bitmap.GetPixel(x, y);
					if (pixel.A > 128 && pixel.R + pixel.G + pixel.B < 300)
					{
						count++;
					}
				}
			}
			return count;
		}

		[Fact]
		public void OvalToImageLeavesItsCornersTransparent()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			Bitmap bitmap = RedShapeImage((Oval)shapes.AddAutoShape(AutoShapeType.Oval, 0, 0, 0, 0, 50, 100));
			Assert.Equal(new Size(100, 50), bitmap.Size);
			Assert.Equal(0, bitmap.GetPixel(2, 2).A);
			Assert.Equal(0, bitmap.GetPixel(97, 47).A);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 25).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, 25).ToArgb());
		}

		[Fact]
		public void StarToImageIsTheFivePointedPreset()
		{
			Shape star = new Workbook().Worksheets[0].Shapes.AddAutoShape(AutoShapeType.Star5, 0, 0, 0, 0, 60, 60);
			Bitmap bitmap = RedShapeImage(star);
			Assert.Equal(0, bitmap.GetPixel(2, 2).A);
			Assert.Equal(0, bitmap.GetPixel(30, 54).A);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 33).ToArgb());
			// A circle between the inner and the outer vertices crosses each of the five points
			// in and out: ten edges, so ten vertices.
			int edges = 0;
			bool inside = false;
			for (int step = 0; step <= 360; step++)
			{
				double angle = step * Math.PI / 180.0;
				bool filled = bitmap.GetPixel(30 + (int)Math.Round(20.0 * Math.Sin(angle)), 33 - (int)Math.Round(20.0 * Math.Cos(angle))).A > 0;
				if (step > 0 && filled != inside)
				{
					edges++;
				}
				inside = filled;
			}
			Assert.Equal(10, edges);
		}

		[Fact]
		public void TickedCheckBoxDrawsItsTick()
		{
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			CheckBox box = shapes.AddCheckBox(0, 0, 0, 0, 20, 80);
			// The 10-pixel glyph box stands 5 pixels in, centred down the control; the tick runs
			// inside it from (8, 11) through (10, 13) to (12, 9).
			Rectangle inside = new Rectangle(7, 7, 7, 7);
			Assert.Equal(0, DarkPixels(box.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions()), inside));
			box.CheckedValue = CheckValueType.Checked;
			Bitmap bitmap = box.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.True(DarkPixels(bitmap, inside) >= 5);
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 13).ToArgb());
		}

		[Fact]
		public void ScrollBarDrawsItsTwoArrows()
		{
			ScrollBar bar = new Workbook().Worksheets[0].Shapes.AddScrollBar(0, 0, 0, 0, 80, 16);
			Bitmap bitmap = bar.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.True(DarkPixels(bitmap, new Rectangle(0, 0, 16, 16)) > 5);
			Assert.True(DarkPixels(bitmap, new Rectangle(0, 64, 16, 16)) > 5);
			Assert.Equal(0, DarkPixels(bitmap, new Rectangle(0, 16, 16, 48)));
		}

		[Fact]
		public void PictureDrawsTheImageItWasGiven()
		{
			Bitmap red = new Bitmap(4, 4);
			using (Graphics graphics = Graphics.FromImage(red))
			{
				graphics.Clear(Color.Red);
			}
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			red.Save(stream, ImageFormat.Png);
			stream.Position = 0;
			Picture picture = new Workbook().Worksheets[0].Shapes.AddPicture(0, 0, 0, 0, 30, 40, stream);
			Bitmap bitmap = picture.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.Equal(new Size(40, 30), bitmap.Size);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 15).ToArgb());
		}

		[Fact]
		public void AutoSizedTextBoxIsDrawnAsLargeAsItsText()
		{
			TextBox box = new Workbook().Worksheets[0].Shapes.AddTextBox(0, 0, 0, 0, 20, 40);
			box.Text = "A text far longer than the box";
			Assert.Equal(new SizeF(40f, 20f), box.Calculate().Size);
			box.TextFrame.AutoSize = true;
			Bitmap bitmap = box.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			SizeF text;
			using (Bitmap scratch = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(scratch))
			using (System.Drawing.Font font = new System.Drawing.Font("Calibri", 11f))
			{
				text = graphics.MeasureString(box.Text, font, int.MaxValue, StringFormat.GenericTypographic);
			}
			// The margins, 7.2 pt at the sides and 3.6 pt above and below, are 10 and 5 pixels at
			// 96 dpi; 3 pixels more come with them each way.
			Assert.Equal(new Size((int)Math.Ceiling(20 + text.Width) + 3, (int)Math.Ceiling(10 + text.Height) + 3), bitmap.Size);
			Assert.True(DarkPixels(bitmap, new Rectangle(10, 5, bitmap.Width - 20, bitmap.Height - 10)) > 50);
		}

		/// <summary>
		/// A preset made through the public adder at A1, 120x80 with the default fill and line.
		/// </summary>
		private static Shape Preset(AutoShapeType type)
		{
			return new Workbook().Worksheets[0].Shapes.AddAutoShape(type, 0, 0, 0, 0, 80, 120);
		}

		private static Bitmap PresetImage(AutoShapeType type)
		{
			return Preset(type).ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
		}

		[Fact]
		public void CurvedConnector5RunsFromUpperLeftToLowerRightUnfilled()
		{
			Shape connector = Preset(AutoShapeType.CurvedConnector5);
			Assert.Equal(new RectangleF(0f, 0f, 120f, 80f), connector.Calculate());
			Bitmap bitmap = connector.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			// One S from corner to corner, upright at the centre; the two bays between the S and
			// the diagonal, and the box, stay clear.
			Assert.True(DarkPixels(bitmap, new Rectangle(0, 0, 10, 3)) > 0);
			Assert.True(DarkPixels(bitmap, new Rectangle(100, 76, 20, 4)) > 0);
			Assert.True(DarkPixels(bitmap, new Rectangle(58, 36, 5, 8)) > 0);
			Assert.Equal(0, DarkPixels(bitmap, new Rectangle(100, 0, 20, 20)));
			Assert.Equal(0, DarkPixels(bitmap, new Rectangle(0, 60, 20, 20)));
			Assert.Equal(0, bitmap.GetPixel(30, 12).A);
			Assert.Equal(0, bitmap.GetPixel(90, 68).A);
			Assert.Equal(0, bitmap.GetPixel(30, 50).A);
		}

		[Fact]
		public void SmileyFaceHasTwoEyesAndAMouth()
		{
			Bitmap bitmap = PresetImage(AutoShapeType.SmileyFace);
			Color face = bitmap.GetPixel(60, 25);
			Assert.NotEqual(face, bitmap.GetPixel(40, 25));
			Assert.NotEqual(face, bitmap.GetPixel(80, 25));
			Assert.Contains(Enumerable.Range(45, 25), y => bitmap.GetPixel(60, y) != face);
		}

		[Fact]
		public void EightPointStarOutlineHasSixteenVertices()
		{
			Shape star = Preset(AutoShapeType.Star8);
			ShapeElement element = new ShapeElement(ShapeKind.CellsDrawing);
			ShapeExport.ShapeRenderer.LoadShapeProperties(star, element);
			IGraphicsContext context = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, 120, 80, ImageFormat.Bmp, new Aspose.Cells.Rendering.ImageOrPrintOptions(), null, element);
			GraphicsPath path = new EightPointStar(context, 0f, 0f, element).CreatePath(new RectangleF(0f, 0f, 120f, 80f));
			Assert.Equal(16, new System.Collections.Generic.HashSet<PointF>(path.PathPoints).Count);
			Assert.Equal(Color.Red.ToArgb(), RedShapeImage(star).GetPixel(60, 40).ToArgb());
		}

		[Fact]
		public void ChevronPointsOutOnTheRightAndInOnTheLeftWithinItsBox()
		{
			Shape chevron = Preset(AutoShapeType.Chevron);
			Assert.Equal(new RectangleF(0f, 0f, 120f, 80f), chevron.Calculate());
			Bitmap bitmap = RedShapeImage(chevron);
			Assert.Equal(0, bitmap.GetPixel(20, 40).A);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(100, 40).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 3).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(110, 3).A);
		}

		[Fact]
		public void MultiplySignIsAsWideRightOfItsCentreAsLeft()
		{
			// Each row's leftmost and rightmost drawn pixels lie as far from the centre as at the
			// crossing row 40, on the upper and the lower arms alike.
			Bitmap bitmap = PresetImage(AutoShapeType.MathMultiply);
			Func<int, int> span = y =>
			{
				int[] drawn = Enumerable.Range(0, 120).Where(x => bitmap.GetPixel(x, y).A > 0).ToArray();
				return drawn.First() + drawn.Last();
			};
			foreach (int y in new int[] { 16, 28, 52, 64 })
			{
				Assert.Equal(span(40), span(y));
			}
		}

		[Fact]
		public void WedgeCalloutBoundsAndImageHoldItsTip()
		{
			// The tip stands 20.473% of the width left of the centre and 61.957% of the height
			// below it: at (35.4, 89.6).
			Shape callout = Preset(AutoShapeType.RectangularCallout);
			Assert.True(callout.Calculate().Bottom >= 89.5f);
			Bitmap bitmap = callout.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.NotEqual(0, bitmap.GetPixel(35, 88).A);
		}

		[Fact]
		public void FlowChartOrCrossesAtItsCentre()
		{
			Bitmap bitmap = PresetImage(AutoShapeType.FlowChartOr);
			Color inside = bitmap.GetPixel(30, 20);
			Assert.NotEqual(inside, bitmap.GetPixel(60, 40));
			Assert.NotEqual(inside, bitmap.GetPixel(60, 10));
		}

		[Fact]
		public void LeftBracePointsLeftAtMidHeight()
		{
			Bitmap bitmap = PresetImage(AutoShapeType.LeftBrace);
			Assert.NotEqual(0, bitmap.GetPixel(1, 40).A);
			Assert.Equal(0, bitmap.GetPixel(1, 10).A);
		}

		[Fact]
		public void RightArrowPointsRightInsideItsBox()
		{
			Shape arrow = Preset(AutoShapeType.RightArrow);
			Assert.Equal(new RectangleF(0f, 0f, 120f, 80f), arrow.Calculate());
			Bitmap bitmap = arrow.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			// By the painter's defaults the body spans y 18.7 to 61.3 and the head runs from x 89.6
			// to the tip at (120, 40); both take theme colour 4.
			int accent = Color.FromArgb(0x4F, 0x81, 0xBD).ToArgb();
			Assert.Equal(accent, bitmap.GetPixel(10, 40).ToArgb());
			Assert.Equal(accent, bitmap.GetPixel(95, 15).ToArgb());
			Assert.Equal(accent, bitmap.GetPixel(110, 40).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(10, 15).A);
			Assert.Equal(0, bitmap.GetPixel(85, 10).A);
			Assert.Equal(0, bitmap.GetPixel(115, 10).A);
		}

		[Fact]
		public void LeftBracketIsALeftStrokeWithArmsReachingRight()
		{
			// The corners take 1800 of 21600 of the height (6.7 px); the arms run along the top and
			// bottom edges to the right side, and nothing is filled.
			Shape bracket = Preset(AutoShapeType.LeftBracket);
			Assert.Equal(new RectangleF(0f, 0f, 120f, 80f), bracket.Calculate());
			Bitmap bitmap = bracket.ToImage(new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Assert.NotEqual(0, bitmap.GetPixel(0, 40).A);
			Assert.Equal(0, bitmap.GetPixel(0, 2).A);
			Assert.NotEqual(0, bitmap.GetPixel(100, 0).A);
			Assert.NotEqual(0, bitmap.GetPixel(100, 79).A);
			Assert.Equal(0, bitmap.GetPixel(60, 40).A);
			Assert.Equal(0, bitmap.GetPixel(115, 40).A);
		}
	}
}
