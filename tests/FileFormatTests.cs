using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using App.Records;
using Aspose.Cells;
using Markup;
using CompoundFiles;
using OpenMcdf;
using Xunit;

namespace Cells.Tests
{
	public class FileFormatTests
	{
		private static readonly byte[] Bof = new byte[] { 0x09, 0x08, 0x10, 0x00, 0x00, 0x06, 0x05, 0x00, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

		private static MemoryStream Zip(params string[] namesAndTexts)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				for (int i = 0; i < namesAndTexts.Length; i += 2)
				{
					using (StreamWriter writer = new StreamWriter(archive.CreateEntry(namesAndTexts[i]).Open()))
					{
						writer.Write(namesAndTexts[i + 1]);
					}
				}
			}
			stream.Position = 0;
			return stream;
		}

		private static string ContentTypes(string contentType)
		{
			return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n"
				+ "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
				+ "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
				+ "<Override PartName=\"/xl/workbook.xml\" ContentType=\"" + contentType + "\"/></Types>";
		}

		/// <summary>
		/// A compound file made with OpenMcdf itself, holding one stream.
		/// </summary>
		private static MemoryStream Compound(string name, byte[] data)
		{
			MemoryStream stream = new MemoryStream();
			using (RootStorage root = RootStorage.Create(stream, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
			{
				using (CfbStream entry = root.CreateStream(name))
				{
					entry.Write(data, 0, data.Length);
				}
			}
			stream.Position = 0;
			return stream;
		}

		private static byte[] Concat(params byte[][] parts)
		{
			MemoryStream stream = new MemoryStream();
			foreach (byte[] part in parts)
			{
				stream.Write(part, 0, part.Length);
			}
			return stream.ToArray();
		}

		[Fact]
		public void DetectsXlsxFromItsContentTypes()
		{
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(Zip("[Content_Types].xml", ContentTypes("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"), "xl/workbook.xml", "<workbook/>"));
			Assert.Equal(FileFormatType.Xlsx, info.FileFormatType);
			Assert.Equal(LoadFormat.Xlsx, info.LoadFormat);
			Assert.False(info.IsEncrypted);
		}

		[Theory]
		[InlineData("application/vnd.ms-excel.template.macroEnabled.main+xml", FileFormatType.Xltm)]
		[InlineData("application/vnd.ms-excel.sheet.binary.macroEnabled.main", FileFormatType.Xlsb)]
		[InlineData("application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml", FileFormatType.Docx)]
		[InlineData("application/vnd.example.unknown+xml", FileFormatType.Unknown)]
		public void ContentTypeOfThePackagePicksTheFormat(string contentType, FileFormatType expected)
		{
			// content.xml is there too: a package with [Content_Types].xml is never taken as ODS.
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(Zip("[Content_Types].xml", ContentTypes(contentType), "content.xml", "<x/>"));
			Assert.Equal(expected, info.FileFormatType);
		}

		[Fact]
		public void ContentTypesThatEndAfterACommentLeaveTheFormatUnknown()
		{
			string types = ContentTypes("application/vnd.example.unknown+xml").Replace("</Types>", "<!-- c -->");
			FileFormatInfo info = null;
			Assert.True(Task.Run(() => info = FileFormatUtil.DetectFileFormat(Zip("[Content_Types].xml", types, "content.xml", "<x/>"))).Wait(20000));
			Assert.Equal(FileFormatType.Unknown, info.FileFormatType);
		}

		[Fact]
		public void DetectsOdsFromMimetypeAndContent()
		{
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(Zip("mimetype", "application/vnd.oasis.opendocument.spreadsheet", "content.xml", "<office:document-content/>"));
			Assert.Equal(FileFormatType.ODS, info.FileFormatType);
			Assert.Equal(LoadFormat.ODS, info.LoadFormat);
		}

		[Fact]
		public void DetectsBiff8WorkbookAndItsFilePass()
		{
			FileFormatInfo plain = FileFormatUtil.DetectFileFormat(Compound("Workbook", Concat(Bof, new byte[] { 0x5C, 0x00, 0x00, 0x00 })));
			Assert.Equal(FileFormatType.Default, plain.FileFormatType);
			Assert.Equal(LoadFormat.Excel97To2003, plain.LoadFormat);
			Assert.False(plain.IsEncrypted);

			FileFormatInfo encrypted = FileFormatUtil.DetectFileFormat(Compound("Workbook", Concat(Bof, new byte[] { 0x2F, 0x00, 0x02, 0x00, 0x00, 0x00 })));
			Assert.Equal(FileFormatType.Default, encrypted.FileFormatType);
			Assert.True(encrypted.IsEncrypted);
		}

		[Fact]
		public void OldBookStreamIsExcel95UnlessItStartsWithBiff8Bof()
		{
			Assert.Equal(FileFormatType.Excel95, FileFormatUtil.DetectFileFormat(Compound("Book", new byte[] { 0x09, 0x08, 0x08, 0x00, 0x00, 0x05, 0, 0, 0, 0 })).FileFormatType);
			Assert.Equal(FileFormatType.Default, FileFormatUtil.DetectFileFormat(Compound("Book", Bof)).FileFormatType);
		}

		[Fact]
		public void EncryptedPackageIsEncryptedOoxml()
		{
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(Compound("EncryptedPackage", new byte[64]));
			Assert.Equal(FileFormatType.Ooxml, info.FileFormatType);
			Assert.True(info.IsEncrypted);
		}

		[Fact]
		public void CompoundDetectionStartsAtThePositionAndRestoresIt()
		{
			byte[] file = Compound("WordDocument", new byte[16]).ToArray();
			MemoryStream stream = new MemoryStream(Concat(new byte[] { 1, 2, 3 }, file));
			stream.Position = 3;
			Assert.Equal(FileFormatType.Doc, FileFormatUtil.DetectFileFormat(stream).FileFormatType);
			Assert.Equal(3, stream.Position);
		}

		[Fact]
		public void UnreadableCompoundFileIsCorrupted()
		{
			byte[] data = Concat(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 }, new byte[600]);
			CellsException exception = Assert.Throws<CellsException>(() => FileFormatUtil.DetectFileFormat(new MemoryStream(data)));
			Assert.Equal("This file is corrupted.", exception.Message);
			Assert.Equal(ExceptionType.IO, exception.Code);
		}

		[Theory]
		[InlineData("%PDF-1.4 test", FileFormatType.Pdf)]
		[InlineData("12345678", FileFormatType.Unknown)]
		[InlineData("<html><body><table><tr><td>1</td></tr></table></body></html>", FileFormatType.Html)]
		[InlineData("<?xml version=\"1.0\"?>\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\"></Workbook>", FileFormatType.Excel2003XML)]
		[InlineData("a,b,c\n1,2,3\n", FileFormatType.Unknown)]
		public void TellsFormatFromTheFirstBytes(string text, FileFormatType expected)
		{
			Assert.Equal(expected, FileFormatUtil.DetectFileFormat(new MemoryStream(Encoding.ASCII.GetBytes(text))).FileFormatType);
		}

		[Fact]
		public void PlainTextFallsBackToThePathExtension()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				string csv = Path.Combine(folder, "data.csv");
				string txt = Path.Combine(folder, "data.TXT");
				string other = Path.Combine(folder, "data.dat");
				foreach (string path in new string[] { csv, txt, other })
				{
					File.WriteAllText(path, "a,b,c\n1,2,3\n");
				}
				Assert.Equal(FileFormatType.CSV, FileFormatUtil.DetectFileFormat(csv).FileFormatType);
				Assert.Equal(LoadFormat.CSV, FileFormatUtil.DetectFileFormat(csv).LoadFormat);
				Assert.Equal(FileFormatType.TabDelimited, FileFormatUtil.DetectFileFormat(txt).FileFormatType);
				Assert.Equal(LoadFormat.TabDelimited, FileFormatUtil.DetectFileFormat(txt).LoadFormat);
				Assert.Equal(FileFormatType.Unknown, FileFormatUtil.DetectFileFormat(other).FileFormatType);
			});
		}

		[Fact]
		public void OpeningAFormatWithNoReaderIsRefused()
		{
			MemoryStream xls = new MemoryStream();
			new Workbook().Save(xls, SaveFormat.Excel97To2003);
			xls.Position = 0;
			CellsException error = Assert.Throws<CellsException>(() => new Workbook(xls));
			Assert.Equal("Loading Excel97To2003 is not supported.", error.Message);
			Assert.Throws<CellsException>(() => new Workbook(new MemoryStream(new byte[] { 1, 2, 3 })));
		}

		[Fact]
		public void MapsExtensionsAndFormats()
		{
			Assert.Equal(SaveFormat.Xlsx, FileFormatUtil.ExtensionToSaveFormat("xlsx"));
			Assert.Equal(SaveFormat.Excel97To2003, FileFormatUtil.ExtensionToSaveFormat(".XLT"));
			Assert.Equal(SaveFormat.Unknown, FileFormatUtil.ExtensionToSaveFormat(""));
			Assert.True(FileFormatUtil.IsTemplateFormat("XLTM"));
			Assert.True(FileFormatUtil.IsTemplateFormat(".ots"));
			Assert.False(FileFormatUtil.IsTemplateFormat("xlsx"));
			Assert.Equal(LoadFormat.Xlsx, FileFormatUtil.SaveFormatToLoadFormat(SaveFormat.Xlam));
			Assert.Equal(LoadFormat.Unknown, FileFormatUtil.SaveFormatToLoadFormat(SaveFormat.Pdf));
			Assert.Equal(".xlsb", FileFormatUtil.SaveFormatToExtension(SaveFormat.Xlsb));
			Assert.Null(FileFormatUtil.LoadFormatToExtension(LoadFormat.Html));
			Assert.Equal(SaveFormat.TabDelimited, FileFormatUtil.LoadFormatToSaveFormat(LoadFormat.TabDelimited));
		}

		[Fact]
		public void SaveOptionsFollowFormatThenExtension()
		{
			OoxmlSaveOptions given = new OoxmlSaveOptions();
			given.CachedFileFolder = "cache";
			SaveOptions csv = FileFormatUtil.CreateSaveOptions("out.csv", SaveFormat.Auto, given);
			Assert.IsType<TxtSaveOptions>(csv);
			Assert.Equal(SaveFormat.CSV, csv.SaveFormat);
			Assert.Equal("cache", csv.CachedFileFolder);
			Assert.IsType<XlsSaveOptions>(FileFormatUtil.CreateSaveOptions("out.csv", SaveFormat.Excel97To2003, null));
			Assert.Equal(SaveFormat.Xlsx, FileFormatUtil.CreateSaveOptions("out.unknown", SaveFormat.Auto, null).SaveFormat);
			Assert.Equal(SaveFormat.MHtml, FileFormatUtil.CreateSaveOptionsForFormat(FileFormatType.MHtml, null).SaveFormat);
		}

		[Fact]
		public void CompoundFileRoundTripKeepsStoragesStreamsAndClassIds()
		{
			Guid rootId = new Guid("00020820-0000-0000-C000-000000000046");
			Guid childId = new Guid("11111111-2222-3333-4444-555555555555");
			CompoundFileReader file = new CompoundFileReader(rootId);
			CompoundStorage child = new CompoundStorage(childId);
			child.Add("Inner", new MemoryStream(new byte[] { 7, 8, 9 }));
			file.GetRootStorage().Add("Sub", child);
			file.GetRootStorage().Add("Workbook", new MemoryStream(Bof));
			MemoryStream saved = new MemoryStream();
			file.Save(saved);

			Assert.True(App.Formatting.Tokens.NumberParser.IsCompoundFile(saved.ToArray()));
			saved.Position = 0;
			CompoundStorage root = new CompoundFileReader(saved).GetRootStorage();
			Assert.Equal(rootId, root.GetClassId());
			Assert.Equal(Bof, root.GetStream("WORKBOOK").ToArray());
			Assert.Null(root.GetStorage("Workbook"));
			Assert.Equal(childId, root.GetStorage("Sub").GetClassId());
			Assert.Equal(new byte[] { 7, 8, 9 }, root.GetStorage("Sub").GetStream("Inner").ToArray());
		}

		[Fact]
		public void ZipPackageFindsAndOpensEntries()
		{
			ZipPackage package = ZipPackage.Read(Zip("Dir/Part.xml", "<p/>"));
			Assert.Equal(-1, package.FindEntry("dir/part.xml", false));
			Assert.Equal(0, package.FindEntry("dir/part.xml", true));
			Assert.Null(package.GetEntry("missing"));
			IconArchiveEntry entry = package.GetEntry("Dir/Part.xml");
			Assert.Equal(4, entry.Size);
			Assert.Equal("<p/>", new StreamReader(package.OpenEntry(entry)).ReadToEnd());
			Assert.Null(OpcPackageHelper.OpenReader(package, "missing.xml", true));
			package.Close();
		}

		[Fact]
		public void MarkupReaderReadsElementsAttributesAndEntities()
		{
			MarkupReader reader = new MarkupReader("<a x='1'><b>t&amp;u</b></a>", false);
			Assert.Equal(XmlNodeKind.Element, reader.MoveToContent());
			Assert.Equal("a", reader.LocalName());
			Assert.Equal("1", reader.GetAttributeByName("x"));
			Assert.Null(reader.GetAttributeByName("y"));
			reader.Read();
			Assert.Equal("b", reader.LocalName());
			Assert.Equal("t&u", reader.ReadElementText());
			Assert.Equal(XmlNodeKind.EndElement, reader.NodeType());
		}

		[Fact]
		public void MarkupReaderBuildsATree()
		{
			DefaultTreeNode document = DocumentHelpers.Parse("<?xml version=\"1.0\"?><a x=\"1\"><b>t&lt;u</b><c/></a>");
			ContainerNode a = (ContainerNode)document.GetFirstChild();
			Assert.Equal("a", a.Name);
			Assert.Equal("1", DocumentHelpers.FindEntryByName(a, "x").Value);
			Assert.Equal("t<u", a["b"].GetInnerText());
			Assert.True(DocumentHelpers.IsEmpty((ContainerNode)a["c"]));
			Assert.Null(a["d"]);
		}

		[Fact]
		public void XmlWriterEscapesTextAndClosesElements()
		{
			StringBuilder output = new StringBuilder();
			Markup.XmlWriter writer = new Markup.XmlWriter(output);
			writer.StartElement("sst");
			writer.WriteAttributeString("count", "2");
			writer.StartElement("t");
			writer.WriteString("a<b");
			writer.EndElementAuto();
			writer.EndElementAuto();
			writer.Flush();
			Assert.Equal("<sst count=\"2\"><t>a&lt;b</t></sst>", output.ToString());
		}

		[Fact]
		public void XmlWriterEscapesAttributesAndEmptyElements()
		{
			StringBuilder output = new StringBuilder();
			Markup.XmlWriter writer = new Markup.XmlWriter(output);
			writer.StartElement("r");
			writer.WriteAttributeString("v", "\"x\"\n&'");
			writer.EndElementAuto();
			writer.Flush();
			Assert.Equal("<r v=\"&quot;x&quot;&#x000a;&amp;'\" />", output.ToString());
		}
	}
}
