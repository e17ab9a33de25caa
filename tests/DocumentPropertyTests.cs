using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Aspose.Cells;
using Aspose.Cells.Properties;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class DocumentPropertyTests
	{
		[Fact]
		public void PropertiesAreFoundByNameInAnyCaseAndRemoved()
		{
			Workbook workbook = new Workbook();
			BuiltInDocumentPropertyCollection builtIn = workbook.BuiltInDocumentProperties;
			CustomDocumentPropertyCollection custom = workbook.CustomDocumentProperties;
			builtIn.Title = "T";
			custom.Add("Price", 3.5);
			custom.Add("Note", "n");
			custom.Add("Due", new DateTime(2020, 1, 31));
			custom.Add("Paid", true);
			Assert.Equal("T", builtIn["TITLE"].Value);
			Assert.Equal(3.5, custom["pRICE"].Value);
			Assert.Equal(PropertyType.Double, custom["price"].Type);
			Assert.Equal(new[] { PropertyType.Double, PropertyType.String, PropertyType.DateTime, PropertyType.Boolean }, new[] { custom[0].Type, custom[1].Type, custom[2].Type, custom[3].Type });
			Assert.True(custom.Contains("PRICE"));
			Assert.Equal(2, custom.IndexOf("due"));
			custom.Remove("price");
			Assert.False(custom.Contains("Price"));
			Assert.Equal(3, custom.Count);
		}

		[Fact]
		public void RemoveAtDropsTheFirstPropertyLinkedToTheRemovedOne()
		{
			CustomDocumentPropertyCollection custom = new CustomDocumentPropertyCollection();
			DocumentProperty source = custom.Add("Total", 10.0);
			custom.Add("Other", "o");
			custom.Add(PropertyType.String, source.Id | 0x1000000, "TotalLink", "Sheet1!A1", true);
			custom.Add(PropertyType.String, source.Id | 0x1000000, "TotalLink2", "Sheet1!A2", true);
			custom.RemoveAt(0);
			Assert.Equal(new[] { "Other", "TotalLink2" }, new[] { custom[0].Name, custom[1].Name });
		}

		[Fact]
		public void LookupAndRemoveRules()
		{
			CustomDocumentPropertyCollection custom = new CustomDocumentPropertyCollection();
			custom.Add("Note", "n");
			Assert.Null(custom["missing"]);
			Assert.Throws<CellsException>(() => custom[""]);
			Assert.Throws<CellsException>(() => custom[(string)null]);
			Assert.Throws<ArgumentNullException>(() => custom.Remove(null));
			custom.Remove("missing");
			Assert.Equal(1, custom.Count);
			custom.Clear();
			Assert.Equal(0, custom.Count);
		}

		[Fact]
		public void BuiltInSetterReplacesTheValue()
		{
			BuiltInDocumentPropertyCollection builtIn = new BuiltInDocumentPropertyCollection();
			Assert.Null(builtIn.Author);
			Assert.False(builtIn.Contains("CreateTime"));
			builtIn.Author = "A";
			builtIn.Author = "B";
			builtIn.CreatedTime = new DateTime(2020, 1, 31, 9, 5, 0);
			Assert.Equal(2, builtIn.Count);
			Assert.Equal("B", builtIn.Author);
			Assert.Equal(new DateTime(2020, 1, 31, 9, 5, 0), builtIn["createtime"].Value);
		}

		private const string Names = "xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" xmlns:style=\"urn:oasis:names:tc:opendocument:xmlns:style:1.0\" xmlns:fo=\"urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0\"";

		private const string ContentStart = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content " + Names + "><office:body><office:spreadsheet>";

		private const string ContentEnd = "</office:spreadsheet></office:body></office:document-content>";

		private const string Meta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-meta xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:meta=\"urn:oasis:names:tc:opendocument:xmlns:meta:1.0\"><office:meta><dc:title>T</dc:title><meta:user-defined meta:name=\"Price\" meta:value-type=\"float\">3.5</meta:user-defined></office:meta></office:document-meta>";

		/// <summary>
		/// A zip with a mimetype, the spreadsheet body given and, when given, meta.xml, content.xml's
		/// automatic styles and styles.xml's master and automatic styles.
		/// </summary>
		private static MemoryStream MakeOds(string mimeType, string spreadsheet, string meta, string automatic = null, string styles = null)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				WriteEntry(zip, "mimetype", mimeType);
				WriteEntry(zip, "content.xml", ContentStart.Replace("<office:body>", automatic + "<office:body>") + spreadsheet + ContentEnd);
				if (meta != null)
				{
					WriteEntry(zip, "meta.xml", meta);
				}
				if (styles != null)
				{
					WriteEntry(zip, "styles.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-styles " + Names + ">" + styles + "</office:document-styles>");
				}
			}
			stream.Position = 0;
			return stream;
		}

		private static void WriteEntry(ZipArchive zip, string name, string text)
		{
			using (Stream entry = zip.CreateEntry(name).Open())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				entry.Write(bytes, 0, bytes.Length);
			}
		}

		[Fact]
		public void OpeningAnOdsBringsInSheetsValuesAndProperties()
		{
			string sheet = "<table:table table:name=\"S\"><table:table-row><table:table-cell office:value-type=\"float\" office:value=\"5\"><text:p>5</text:p></table:table-cell><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell></table:table-row></table:table>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, Meta), LoadFormat.ODS);
			Assert.Single(workbook.Worksheets);
			Worksheet s = workbook.Worksheets["S"];
			Assert.Equal(5.0, s.Cells["A1"].Value);
			Assert.Equal("x", s.Cells["B1"].Value);
			Assert.Equal("T", workbook.BuiltInDocumentProperties.Title);
			Assert.Equal(3.5, workbook.CustomDocumentProperties["Price"].Value);
			Assert.Equal(PropertyType.Double, workbook.CustomDocumentProperties["Price"].Type);
			Assert.Null(s.PageSetup.GetHeader(1));
		}

		[Fact]
		public void MasterPagesGiveSheetsTheirPageLayoutHeadersAndFooters()
		{
			string styles = "<office:automatic-styles><style:page-layout style:name=\"pm1\"><style:page-layout-properties style:print-orientation=\"landscape\" fo:page-width=\"29.7cm\" fo:page-height=\"210mm\"/></style:page-layout></office:automatic-styles>"
				+ "<office:master-styles><style:master-page style:name=\"Default\" style:page-layout-name=\"pm1\"><style:header><style:region-center><text:p>Budget</text:p></style:region-center></style:header>"
				+ "<style:footer><style:region-left><text:p>Page <text:page-number>1</text:page-number></text:p></style:region-left></style:footer></style:master-page>"
				+ "<style:master-page style:name=\"Report\"><style:header><style:region-right><text:p>Odd</text:p></style:region-right></style:header><style:header-left><text:p>Even</text:p></style:header-left>"
				+ "<style:footer><style:region-left><text:p>R&amp;D <text:sheet-name>?</text:sheet-name></text:p><text:p><text:date/></text:p></style:region-left></style:footer><style:footer-left><style:region-left><text:p><text:page-count/></text:p></style:region-left></style:footer-left></style:master-page></office:master-styles>";
			string automatic = "<office:automatic-styles><style:style style:name=\"ta1\" style:family=\"table\" style:master-page-name=\"Default\"/><style:style style:name=\"ta2\" style:family=\"table\" style:master-page-name=\"Report\"/></office:automatic-styles>";
			string sheets = "<table:table table:name=\"S\" table:style-name=\"ta1\"><table:table-row><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell></table:table-row></table:table>"
				+ "<table:table table:name=\"E\" table:style-name=\"ta2\"/><table:table table:name=\"N\"/>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheets, null, automatic, styles), LoadFormat.ODS);
			PageSetup page = workbook.Worksheets["S"].PageSetup;
			Assert.Equal("Budget", page.GetHeader(1));
			Assert.Equal("Page &P", page.GetFooter(0));
			Assert.Equal(PageOrientationType.Landscape, page.Orientation);
			Assert.Equal(PaperSizeType.PaperA4, page.PaperSize);
			Assert.False(page.IsHFDiffOddEven);
			ArrayList texts = new ArrayList();
			new ArabicShaping.PageRenderer(workbook.Worksheets["S"], new ImageOrPrintOptions()).LayoutPage(0, texts, new ArrayList());
			Assert.Contains(texts.ToArray(), item => ((ArabicShaping.PageTextItem)item).Text == "Budget" && ((ArabicShaping.PageTextItem)item).Y < 50f);
			Assert.Contains(texts.ToArray(), item => ((ArabicShaping.PageTextItem)item).Text == "Page 1" && ((ArabicShaping.PageTextItem)item).Y > 700f);
			MemoryStream image = new MemoryStream();
			new SheetRender(workbook.Worksheets["S"], new ImageOrPrintOptions()).ToImage(0, image);
			using (Bitmap bitmap = new Bitmap(image))
			{
				// A4 across; "Budget" in the middle of the header band, nothing at its left.
				Assert.Equal(new Size(1123, 794), bitmap.Size);
				Assert.True(PageTests.DarkPixels(bitmap, new Rectangle(520, 28, 80, 20)) > 20);
				Assert.Equal(0, PageTests.DarkPixels(bitmap, new Rectangle(67, 28, 150, 20)));
			}
			// Even pages differ only when both the header and the footer have left-page versions;
			// paragraphs outside the regions are the centre's.
			PageSetup report = workbook.Worksheets["E"].PageSetup;
			Assert.True(report.IsHFDiffOddEven);
			Assert.Equal("Odd", report.GetHeader(2));
			Assert.Equal("&CEven", report.GetHeaderFooterText(true, App.Formatting.Tokens.HeaderFooterSection.Even));
			Assert.Equal("&L&N", report.GetHeaderFooterText(false, App.Formatting.Tokens.HeaderFooterSection.Even));
			Assert.Equal("R&&D &A\n&D", report.GetFooter(0));
			Assert.Equal(PageOrientationType.Portrait, report.Orientation);
			Assert.Null(workbook.Worksheets["N"].PageSetup.GetHeader(1));
		}

		[Fact]
		public void CellsTakeTheirOwnStyleElseTheirRowsElseTheirColumns()
		{
			string automatic = "<office:automatic-styles><style:style style:name=\"ce1\" style:family=\"table-cell\"><style:text-properties fo:font-weight=\"bold\"/></style:style>"
				+ "<style:style style:name=\"ce2\" style:family=\"table-cell\"><style:text-properties fo:font-weight=\"normal\"/></style:style></office:automatic-styles>";
			string sheet = "<table:table table:name=\"C\"><table:table-column table:default-cell-style-name=\"ce1\"/><table:table-column table:number-columns-repeated=\"2\" table:default-cell-style-name=\"ce2\"/>"
				+ "<table:table-row><table:table-cell office:value-type=\"float\" office:value=\"1\"/><table:table-cell office:value-type=\"float\" office:value=\"2\"/></table:table-row>"
				+ "<table:table-row><table:table-cell table:style-name=\"ce2\" office:value-type=\"float\" office:value=\"3\"/></table:table-row>"
				+ "<table:table-row table:default-cell-style-name=\"ce1\"><table:table-cell/><table:table-cell office:value-type=\"float\" office:value=\"4\"/></table:table-row>"
				+ "<table:table-row><table:table-cell office:value-type=\"date\" office:date-value=\"2020-01-31\"/></table:table-row></table:table>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null, automatic), LoadFormat.ODS);
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			Assert.True(cells["A1"].GetStyle().Font.IsBold);
			Assert.False(cells["B1"].GetStyle().Font.IsBold);
			Assert.False(cells["A2"].GetStyle().Font.IsBold);
			Assert.True(cells["B3"].GetStyle().Font.IsBold);
			Assert.True(cells["A4"].GetStyle().Font.IsBold);
			Assert.Equal(new DateTime(2020, 1, 31), cells["A4"].Value);
		}


		[Fact]
		public void CellStylesTakeBoldAndItalicFromTheirParentStyles()
		{
			string styles = "<office:styles><style:style style:name=\"Heading\" style:family=\"table-cell\"><style:text-properties fo:font-weight=\"bold\"/></style:style>"
				+ "<style:style style:name=\"Heading_20_1\" style:family=\"table-cell\" style:parent-style-name=\"Heading\"><style:text-properties fo:font-size=\"18pt\"/></style:style></office:styles>";
			string automatic = "<office:automatic-styles><style:style style:name=\"ce1\" style:family=\"table-cell\" style:parent-style-name=\"Heading_20_1\"><style:text-properties fo:font-style=\"italic\"/></style:style></office:automatic-styles>";
			string sheet = "<table:table table:name=\"H\"><table:table-row><table:table-cell table:style-name=\"Heading_20_1\" office:value-type=\"float\" office:value=\"1\"/><table:table-cell table:style-name=\"ce1\" office:value-type=\"float\" office:value=\"2\"/></table:table-row></table:table>";
			Aspose.Cells.Cells cells = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null, automatic, styles), LoadFormat.ODS).Worksheets[0].Cells;
			Assert.True(cells["A1"].GetStyle().Font.IsBold);
			Assert.False(cells["A1"].GetStyle().Font.IsItalic);
			Assert.True(cells["B1"].GetStyle().Font.IsBold);
			Assert.True(cells["B1"].GetStyle().Font.IsItalic);
		}

		[Fact]
		public void OdsOpenedByPathIsReadAsOds()
		{
			string sheet = "<table:table table:name=\"S\"><table:table-row><table:table-cell office:value-type=\"float\" office:value=\"5\"/><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell></table:table-row></table:table>";
			string path = Path.Combine(Path.GetTempPath(), "open-" + Guid.NewGuid().ToString("N") + ".ods");
			File.WriteAllBytes(path, MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, Meta).ToArray());
			try
			{
				Workbook workbook = new Workbook(path);
				Assert.Equal("S", workbook.Worksheets[0].Name);
				Assert.Equal(5.0, workbook.Worksheets[0].Cells["A1"].Value);
				Assert.Equal("x", workbook.Worksheets[0].Cells["B1"].Value);
				Assert.Equal("T", workbook.BuiltInDocumentProperties.Title);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void OdsFurtherInTheStreamIsReadFromThePosition()
		{
			MemoryStream stream = new MemoryStream();
			stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
			MakeOds("application/vnd.oasis.opendocument.spreadsheet", "<table:table table:name=\"S\"/>", Meta).CopyTo(stream);
			stream.Position = 3;
			Assert.Equal("S", new Workbook(stream).Worksheets[0].Name);
		}

		[Fact]
		public void RepeatedRowsAndCellsFillEachCellAndTextJoinsParagraphs()
		{
			string sheet = "<table:table table:name=\"R\"><table:table-column table:number-columns-repeated=\"3\"/><table:table-header-rows><table:table-row table:number-rows-repeated=\"2\">"
				+ "<table:table-cell table:number-columns-repeated=\"2\" office:value-type=\"float\" office:value=\"1.5\"/><table:covered-table-cell/>"
				+ "<table:table-cell office:value-type=\"boolean\" office:boolean-value=\"true\"/></table:table-row></table:table-header-rows>"
				+ "<table:table-row><table:table-cell/><table:table-cell table:number-columns-spanned=\"2\" table:number-rows-spanned=\"2\" office:value-type=\"string\"><text:p>a<text:span>b</text:span><text:s text:c=\"2\"/>c<text:line-break/>d</text:p><text:p>e</text:p></table:table-cell></table:table-row></table:table>"
				+ "<table:table table:name=\"Second\"/>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null), LoadFormat.ODS);
			Assert.Equal(new[] { "R", "Second" }, new[] { workbook.Worksheets[0].Name, workbook.Worksheets[1].Name });
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			foreach (string name in new[] { "A1", "B1", "A2", "B2" })
			{
				Assert.Equal(1.5, cells[name].Value);
			}
			Assert.Null(cells["C1"].Value);
			Assert.Equal(true, cells["D2"].Value);
			Assert.Null(cells["A3"].Value);
			Assert.Equal("ab  c\nd\ne", cells["B3"].Value);
			Assert.Equal(CellArea.CreateCellArea("B3", "C4"), cells.GetMergedAreas()[0]);
		}

		[Fact]
		public void DatesAreReadUnderTheNullDateOfTheCalculationSettings()
		{
			string sheet = "<table:calculation-settings><table:null-date table:date-value=\"1904-01-01\"/></table:calculation-settings><table:table table:name=\"D\"><table:table-row>"
				+ "<table:table-cell office:value-type=\"date\" office:date-value=\"2020-01-31T09:05:00\"/><table:table-cell office:value-type=\"time\" office:time-value=\"PT12H00M00S\"/></table:table-row></table:table>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null), LoadFormat.ODS);
			Assert.True(workbook.Settings.Date1904);
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			Assert.Equal(new DateTime(2020, 1, 31, 9, 5, 0), cells["A1"].Value);
			Assert.Equal(CellValueType.IsDateTime, cells["B1"].Type);
			Assert.Equal(12, ((DateTime)cells["B1"].Value).Hour);
		}

		[Fact]
		public void AnAmpersandThatStartsNoEntityEndsItsValueAtTheQuote()
		{
			string sheet = "<table:table table:name=\"Q&A\" table:print=\"false\"><table:table-row><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell></table:table-row></table:table>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null), LoadFormat.ODS);
			Assert.Equal("Q&A", workbook.Worksheets[0].Name);
			Assert.Equal("x", workbook.Worksheets[0].Cells["A1"].Value);
		}

		[Fact]
		public void AnUnquotedValueKeepsItsSlashAndTheElementStaysOpen()
		{
			string sheet = "<table:table table:name=\"S\"><table:table-row><table:shapes><table:shape a=x/y><text:p>s</text:p></table:shape></table:shapes><table:table-cell office:value-type=string office:string-value=a/b><text:p>z</text:p></table:table-cell><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell></table:table-row></table:table>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", sheet, null), LoadFormat.ODS);
			Assert.Equal("a/b", workbook.Worksheets[0].Cells["A1"].Value);
			Assert.Equal("x", workbook.Worksheets[0].Cells["B1"].Value);
		}

		[Fact]
		public void MetaThatEndsAfterACommentInsideAnElementKeepsItsText()
		{
			string meta = Meta.Substring(0, Meta.IndexOf("</dc:title>")) + "<!-- c -->";
			Workbook workbook = null;
			Assert.True(Task.Run(() => workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", "<table:table table:name=\"S\"/>", meta), LoadFormat.ODS)).Wait(20000));
			Assert.Equal("T", workbook.BuiltInDocumentProperties.Title);
		}

		[Fact]
		public void APackageOfAnotherDocumentKindIsRefused()
		{
			Assert.Throws<CellsException>(() => new Workbook(MakeOds("application/vnd.oasis.opendocument.text", "", null), LoadFormat.ODS));
		}

		[Fact]
		public void MetaElementsMapToBuiltInAndTypedCustomProperties()
		{
			string meta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-meta xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:meta=\"urn:oasis:names:tc:opendocument:xmlns:meta:1.0\"><office:meta>"
				+ "<meta:initial-creator>Ann</meta:initial-creator><dc:creator>Bob</dc:creator><dc:date>not a date</dc:date><meta:creation-date>2020-01-31T09:05:00</meta:creation-date>"
				+ "<meta:user-defined meta:name=\"Due\" meta:value-type=\"date\">2020-02-01</meta:user-defined><meta:user-defined meta:name=\"Ok\" meta:value-type=\"boolean\">True</meta:user-defined>"
				+ "<meta:user-defined meta:name=\"Note\">n</meta:user-defined><meta:editing-cycles>3</meta:editing-cycles></office:meta></office:document-meta>";
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", "<table:table table:name=\"S\"/>", meta), LoadFormat.ODS);
			BuiltInDocumentPropertyCollection builtIn = workbook.BuiltInDocumentProperties;
			Assert.Equal("Ann", builtIn.Author);
			Assert.Equal("Bob", builtIn.LastSavedBy);
			Assert.False(builtIn.Contains("LastSavedTime"));
			Assert.Equal(new DateTime(2020, 1, 31, 9, 5, 0), builtIn.CreatedTime);
			CustomDocumentPropertyCollection custom = workbook.CustomDocumentProperties;
			Assert.Equal(new DateTime(2020, 2, 1), custom["Due"].Value);
			Assert.Equal(false, custom["Ok"].Value);
			Assert.Equal("n", custom["Note"].Value);
			Assert.Equal("3", custom["meta:editing-cycles"].Value);
		}

		[Fact]
		public void DatesWithNineDigitsOfSecondsAndAllKeywordsAreRead()
		{
			string meta = Meta.Replace("<dc:title>T</dc:title>", "<meta:creation-date>2021-03-04T05:06:07.123456789</meta:creation-date><meta:keyword>a, b</meta:keyword><meta:keyword>c</meta:keyword>");
			Workbook workbook = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", "<table:table table:name=\"S\"/>", meta), LoadFormat.ODS);
			Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7).AddTicks(1234567), workbook.BuiltInDocumentProperties.CreatedTime);
			Assert.Equal("a, b, c", workbook.BuiltInDocumentProperties.Keywords);
		}

		[Fact]
		public void MetaXmlWriterWritesThePropertiesTheReaderTakesBack()
		{
			Workbook workbook = new Workbook();
			workbook.BuiltInDocumentProperties.Title = "T";
			workbook.CustomDocumentProperties.Add("Price", 3.5);
			StringBuilder meta = new StringBuilder();
			new MetaXml.MetaXmlWriter(new OpenDocument.ExportContext(workbook)).Write(new Markup.XmlWriter(meta));
			XmlDocument document = new XmlDocument();
			document.LoadXml(meta.ToString());
			XmlNamespaceManager names = new XmlNamespaceManager(document.NameTable);
			names.AddNamespace("office", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
			names.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
			names.AddNamespace("meta", "urn:oasis:names:tc:opendocument:xmlns:meta:1.0");
			Assert.Equal("T", document.SelectSingleNode("/office:document-meta/office:meta/dc:title", names).InnerText);
			XmlElement price = (XmlElement)document.SelectSingleNode("/office:document-meta/office:meta/meta:user-defined[@meta:name='Price']", names);
			Assert.Equal("float", price.GetAttribute("value-type", "urn:oasis:names:tc:opendocument:xmlns:meta:1.0"));
			Assert.Equal("3.5", price.InnerText);
			Workbook reopened = new Workbook(MakeOds("application/vnd.oasis.opendocument.spreadsheet", "<table:table table:name=\"S\"/>", meta.ToString()), LoadFormat.ODS);
			Assert.Equal("T", reopened.BuiltInDocumentProperties.Title);
			Assert.Equal(3.5, reopened.CustomDocumentProperties["Price"].Value);
		}
	}
}
