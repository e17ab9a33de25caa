using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Drawing;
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
	}
}
