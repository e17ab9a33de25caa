using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;
using App.DrawingSurfaces;
using App.Shapes;
using App.Sparklines;
using Xunit;

namespace Cells.Tests
{
	public class OleSparklineTests
	{
		/// <summary>
		/// The bytes of a one-paragraph word-processing document.
		/// </summary>
		internal static byte[] SmallDocx()
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				AddEntry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
				AddEntry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
				AddEntry(zip, "word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p></w:body></w:document>");
			}
			return stream.ToArray();
		}

		private static void AddEntry(ZipArchive zip, string name, string text)
		{
			using (Stream entry = zip.CreateEntry(name).Open())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				entry.Write(bytes, 0, bytes.Length);
			}
		}

		[Fact]
		public void EmbeddedDocxResolvesAsDocxAndStoresAsCompoundFile()
		{
			byte[] docx = SmallDocx();
			Workbook workbook = new Workbook();
			ShapeCollection shapes = workbook.Worksheets[0].Shapes;
			int index = shapes.OleObjects.Add(1, 1, 60, 80, null);
			OleObject ole = shapes.OleObjects[index];
			ole.ObjectData = docx;
			Assert.Equal(FileFormatType.Docx, ole.FileFormatType);
			ole.SetNativeSourceFullName("C:\\docs\\small.docx");
			byte[] storage = ole.BuildStorageBytes();
			Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, new byte[] { storage[0], storage[1], storage[2], storage[3] });

			OleObject read = shapes.OleObjects[shapes.OleObjects.Add(5, 1, 60, 80, null)];
			read.ParseStorageBytes(storage);
			Assert.Equal(docx, read.ObjectData);
			Assert.Equal("C:\\docs\\small.docx", read.ObjectSourceFullName);
		}

		[Fact]
		public void BytesOfNoKnownFormatGoToAContentsStreamAndComeBack()
		{
			byte[] data = new byte[] { 0, 1, 2, 3, 250, 251, 252, 253 };
			ShapeCollection shapes = new Workbook().Worksheets[0].Shapes;
			OleObject ole = shapes.OleObjects[shapes.OleObjects.Add(1, 1, 60, 80, null)];
			ole.ObjectData = data;
			Assert.Equal(FileFormatType.Unknown, ole.FileFormatType);
			byte[] storage = ole.BuildStorageBytes();
			Assert.Equal(0xD0, storage[0]);

			OleObject read = shapes.OleObjects[shapes.OleObjects.Add(5, 1, 60, 80, null)];
			read.ParseStorageBytes(storage);
			Assert.Equal(data, read.ObjectData);
			Assert.False(read.IsNativeStorage());
		}

		[Fact]
		public void LinkedWorkbookBecomesAnOleLinkWithItsOwnStorage()
		{
			Workbook workbook = new Workbook();
			OleObjectCollection oleObjects = workbook.Worksheets[0].Shapes.OleObjects;
			OleObject ole = oleObjects[oleObjects.Add(1, 1, 60, 80, null, "C:\\books\\linked.xls")];
			Assert.True(ole.IsLink);
			Assert.Equal("Excel.Sheet.8", ole.ProgID);
			Assert.Equal("[1]!''''", ole.GetLinkReference());
			Assert.Equal("C:\\books\\linked.xls", workbook.Worksheets.GetExternalLinks()[1].GetFileName());
			Assert.NotNull(workbook.Worksheets.GetLinkStorage().GetRootStorage().GetStream("LNK" + ole.GetOleIndex().ToString("X8")));
		}

		/// <summary>
		/// Has a painter draw on the surface it is given.
		/// </summary>
		private class PaintSink : ISparklineItem
		{
			internal Action<IGraphicsContext> Paint;

			public IGraphicsContext Host { get; set; }

			public void Draw()
			{
				this.Paint(this.Host);
			}

			public bool Visible { get; set; }

			public int Priority
			{
				get { return 0; }
			}
		}

		/// <summary>
		/// A 100x100 auto shape element filled red with a 1 pt black line, drawn by paint.
		/// </summary>
		private static Bitmap Paint(Action<IGraphicsContext, ShapeElement> paint, params int[] adjustValues)
		{
			ShapeElement element = new ShapeElement(ShapeKind.CellsDrawing);
			element.Width = 100f;
			element.Height = 100f;
			element.Fill.SetColor(Color.Red);
			element.Line.Weight = 1f;
			element.Text = "";
			element.Font = new System.Drawing.Font("Arial", 10f);
			if (adjustValues.Length > 0)
			{
				element.adjustValues = new GeometryValues();
				foreach (int value in adjustValues)
				{
					element.adjustValues.Values.Add(value);
				}
			}
			PaintSink sink = new PaintSink();
			sink.Paint = host => paint(host, element);
			return ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, 100, 100, ImageFormat.Bmp, new Aspose.Cells.Rendering.ImageOrPrintOptions(), null, sink).DrawToBitmap();
		}

		[Fact]
		public void DispatchedMathPlusPainterDrawsACross()
		{
			Bitmap bitmap = Paint(ShapeRenderer2.PaintShapeKind139);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 50).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 20).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 50).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(20, 20).A);
			Assert.Equal(0, bitmap.GetPixel(50, 5).A);
		}

		[Fact]
		public void OctagonCutsItsCornersByItsAdjustValue()
		{
			Bitmap cut = Paint(ShapeRenderer2.PaintShapeKind36);
			Assert.Equal(0, cut.GetPixel(4, 4).A);
			Assert.Equal(Color.Red.ToArgb(), cut.GetPixel(50, 50).ToArgb());
			Bitmap square = Paint(ShapeRenderer2.PaintShapeKind36, 0);
			Assert.Equal(Color.Red.ToArgb(), square.GetPixel(4, 4).ToArgb());
		}

		private static readonly Color SeriesBlue = Color.FromArgb(0x37, 0x60, 0x92);

		private static Bitmap PageImage(Worksheet sheet)
		{
			MemoryStream stream = new MemoryStream();
			new SheetRender(sheet, new ImageOrPrintOptions()).ToImage(0, stream);
			stream.Position = 0;
			return new Bitmap(stream);
		}

		private static int CountNear(Bitmap bitmap, Color color)
		{
			int count = 0;
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < 200; y++)
				{
					Color pixel = bitmap.GetPixel(x, y);
					if (Math.Abs(pixel.R - color.R) < 24 && Math.Abs(pixel.G - color.G) < 24 && Math.Abs(pixel.B - color.B) < 24)
					{
						count++;
					}
				}
			}
			return count;
		}

		[Fact]
		public void PageImageDrawsALineSparklineInItsCell()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			double[] values = { 1, 5, 2, 8 };
			for (int i = 0; i < values.Length; i++)
			{
				sheet.Cells[0, i].PutValue(values[i]);
			}
			Bitmap without = PageImage(sheet);
			sheet.SparklineGroupCollection.Add(SparklineType.Line, "A1:D1", false, CellArea.CreateCellArea("E1", "E1"));
			Bitmap with = PageImage(sheet);
			Assert.Equal(0, CountNear(without, SeriesBlue));
			Assert.True(CountNear(with, SeriesBlue) > 20);
		}

		[Fact]
		public void OneSparklineForEachRowOrColumnOfTheData()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			int rows = sheet.SparklineGroupCollection.Add(SparklineType.Column, "Sheet1!$A$1:$D$3", false, CellArea.CreateCellArea("E1", "E3"));
			int columns = sheet.SparklineGroupCollection.Add(SparklineType.Column, "A1:D3", true, CellArea.CreateCellArea("A4", "D4"));
			Assert.Equal(3, sheet.SparklineGroupCollection[rows].Count);
			Assert.Equal(2, sheet.SparklineGroupCollection[rows][2].Row);
			Assert.Equal(4, sheet.SparklineGroupCollection[columns].Count);
			Assert.Equal(3, sheet.SparklineGroupCollection[columns][3].Column);
			Assert.Throws<CellsException>(() => sheet.SparklineGroupCollection.Add(SparklineType.Line, "A1:D3", false, CellArea.CreateCellArea("E1", "E2")));
		}

		[Fact]
		public void WinLossDrawsPositivesUpAndNegativesRedBelowTheMiddle()
		{
			Worksheet sheet = new Workbook().Worksheets[0];
			sheet.Cells[0, 0].PutValue(3);
			sheet.Cells[0, 1].PutValue(-2);
			SparklineGroup group = sheet.SparklineGroupCollection[sheet.SparklineGroupCollection.Add(SparklineType.Stacked, "A1:B1", false, CellArea.CreateCellArea("C1", "C1"))];
			SparklineRenderer renderer = new SparklineRenderer(group, group[0], 40, 20);
			Bitmap bitmap = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, 40, 20, ImageFormat.Png, new ImageOrPrintOptions(), null, renderer).DrawToBitmap();
			Assert.Equal(SeriesBlue.ToArgb(), bitmap.GetPixel(11, 5).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(11, 14).A);
			Assert.Equal(Color.FromArgb(0xD0, 0, 0).ToArgb(), bitmap.GetPixel(29, 14).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(29, 5).A);
		}

		[Fact]
		public void ColumnsStandOnZero()
		{
			// -4 and 2 in a 40x20 box: zero lies a third down the plot; -4 hangs below it, 2 stands above.
			Worksheet sheet = new Workbook().Worksheets[0];
			sheet.Cells[0, 0].PutValue(-4);
			sheet.Cells[0, 1].PutValue(2);
			SparklineGroup group = sheet.SparklineGroupCollection[sheet.SparklineGroupCollection.Add(SparklineType.Column, "A1:B1", false, CellArea.CreateCellArea("C1", "C1"))];
			SparklineRenderer renderer = new SparklineRenderer(group, group[0], 40, 20);
			Bitmap bitmap = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, 40, 20, ImageFormat.Png, new ImageOrPrintOptions(), null, renderer).DrawToBitmap();
			Assert.Equal(SeriesBlue.ToArgb(), bitmap.GetPixel(11, 14).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(11, 4).A);
			Assert.Equal(SeriesBlue.ToArgb(), bitmap.GetPixel(29, 4).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(29, 14).A);
		}
	}
}
