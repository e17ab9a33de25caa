using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using ArabicShaping;
using App.Nodes;

namespace PdfExport
{
	/// <summary>
	/// A workbook as a PDF document: every worksheet's pages in order, each a node tree (the grid
	/// as lines, the sparklines as images, the texts in the standard Helvetica fonts) written by a
	/// DocumentContext. A workbook without data gives one blank page. The save options come from
	/// their defaults and the workbook's title, author, subject and keywords.
	/// </summary>
	internal class DocumentModel
	{
		private Workbook workbook;

		private App.Nodes.PdfSaveOptions options = new App.Nodes.PdfSaveOptions();

		private OptionSet optionSet = new OptionSet();

		private PageCollection pages = new PageCollection();

		private LinkRegistry links = new LinkRegistry();

		private MetricSet metrics = new MetricSet();

		private LayoutInfo layoutInfo = new LayoutInfo();

		private PdfEncryptionHandler encryption;

		internal DocumentModel(Workbook workbook)
		{
			this.workbook = workbook;
			Aspose.Cells.Properties.BuiltInDocumentPropertyCollection properties = workbook.BuiltInDocumentProperties;
			this.options.SetTitle(properties.Title);
			this.options.SetAuthor(properties.Author);
			this.options.SetSubject(properties.Subject);
			this.options.SetKeywords(properties.Keywords);
		}

		internal App.Nodes.PdfSaveOptions GetOptions()
		{
			return this.options;
		}

		internal OptionSet GetOptionSet()
		{
			return this.optionSet;
		}

		internal PageCollection Pages
		{
			get
			{
				return this.pages;
			}
		}

		internal LinkRegistry GetLinks()
		{
			return this.links;
		}

		internal MetricSet GetMetrics()
		{
			return this.metrics;
		}

		internal LayoutInfo GetLayoutInfo()
		{
			return this.layoutInfo;
		}

		internal PdfEncryptionHandler GetEncryption()
		{
			return this.encryption;
		}

		internal void Write(Stream stream)
		{
			PdfWriter writer = new PdfWriter(stream);
			DocumentContext visitor = new DocumentContext(new PageContext(this), writer);
			this.BuildPages(visitor);
			writer.Write("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
			int catalog = writer.NewObjectNumber();
			int pagesObject = writer.NewObjectNumber();
			int info = writer.NewObjectNumber();
			int[] fonts = new int[DrawingFont.StandardNames.Length];
			for (int i = 0; i < fonts.Length; i++)
			{
				fonts[i] = writer.NewObjectNumber();
			}
			ArrayList pageList = this.pages.GetChildren();
			int[] pageObjects = new int[pageList.Count];
			StringBuilder kids = new StringBuilder();
			for (int i = 0; i < pageObjects.Length; i++)
			{
				pageObjects[i] = writer.NewObjectNumber();
				kids.Append(pageObjects[i]).Append(" 0 R ");
			}
			writer.BeginObject(catalog);
			writer.Write("<< /Type /Catalog /Pages " + pagesObject + " 0 R >>");
			writer.EndObject();
			writer.BeginObject(pagesObject);
			writer.Write("<< /Type /Pages /Kids [" + kids.ToString() + "] /Count " + pageObjects.Length + " >>");
			writer.EndObject();
			writer.BeginObject(info);
			writer.Write(this.GetInfoDictionary());
			writer.EndObject();
			StringBuilder fontResources = new StringBuilder("/Font << ");
			for (int i = 0; i < fonts.Length; i++)
			{
				writer.BeginObject(fonts[i]);
				writer.Write("<< /Type /Font /Subtype /Type1 /BaseFont /" + DrawingFont.StandardNames[i] + " /Encoding /WinAnsiEncoding >>");
				writer.EndObject();
				fontResources.Append("/F").Append(i).Append(' ').Append(fonts[i]).Append(" 0 R ");
			}
			fontResources.Append(">>");
			bool flate = this.options.GetFilterForCore() == CompressionFilterKind.Flate;
			for (int i = 0; i < pageObjects.Length; i++)
			{
				PdfPage page = (PdfPage)pageList[i];
				byte[] content = PdfWriter.ToSingleByteText(visitor.RenderPage(page));
				int contents = writer.NewObjectNumber();
				writer.WriteStreamObject(contents, "", content, flate);
				writer.BeginObject(pageObjects[i]);
				writer.Write("<< /Type /Page /Parent " + pagesObject + " 0 R /MediaBox [0 0 " + PdfWriter.FormatNumber(page.Size.Width) + " " + PdfWriter.FormatNumber(page.Size.Height) + "] /Resources << " + fontResources.ToString() + " /XObject << " + visitor.GetImageResources() + ">> >> /Contents " + contents + " 0 R >>");
				writer.EndObject();
			}
			writer.WriteXrefAndTrailer(catalog, info);
		}

		/// <summary>
		/// Builds the pages: a sheet page's pixels become points (0.75); its grid lines go in a
		/// shape collection between an element list of its sparklines and one of its texts.
		/// </summary>
		private void BuildPages(DocumentContext visitor)
		{
			ImageOrPrintOptions imageOptions = new ImageOrPrintOptions();
			for (int sheet = 0; sheet < this.workbook.Worksheets.Count; sheet++)
			{
				PageRenderer renderer = new PageRenderer(this.workbook.Worksheets[sheet], imageOptions);
				for (int index = 0; index < renderer.PageCount; index++)
				{
					SizeF size = PageRenderer.GetPaperSize(((WorksheetHolder)renderer.pages[index]).worksheet);
					PdfPage page = new PdfPage(new SizeF(size.Width * 0.75f, size.Height * 0.75f));
					ArrayList texts = new ArrayList();
					ArrayList lines = new ArrayList();
					renderer.LayoutPage(index, texts, lines);
					// The sparklines' images go under the grid, as on page images.
					ElementList pictures = new ElementList();
					ArrayList images = new ArrayList();
					renderer.GetSparklineImages(index, images);
					for (int i = 0; i < images.Count; i += 2)
					{
						MemoryStream imageStream = new MemoryStream();
						using (Bitmap image = (Bitmap)images[i])
						{
							image.Save(imageStream, ImageFormat.Png);
						}
						RectangleF cell = (RectangleF)images[i + 1];
						new ImageElement(imageStream, new SizeF(cell.Width * 0.75f, cell.Height * 0.75f)).Draw(ref pictures, new PointF(cell.Left * 0.75f, cell.Bottom * 0.75f));
					}
					page.Add(pictures);
					ShapeCollection2 grid = new ShapeCollection2();
					for (int i = 0; i < lines.Count; i += 2)
					{
						PointF start = (PointF)lines[i];
						PointF end = (PointF)lines[i + 1];
						grid.AddItem(new ShapeItem(new PolylineShape(new float[] { start.X * 0.75f, start.Y * 0.75f, end.X * 0.75f, end.Y * 0.75f }), Color.FromArgb(191, 191, 191), 0.75f));
					}
					page.Add(grid);
					ElementList elements = new ElementList();
					foreach (PageTextItem item in texts)
					{
						App.Records.TextRun run = new App.Records.TextRun();
						run.Text = item.Text;
						run.Font = item.Font;
						new TextRunElement(run, visitor).Render(ref elements, new PointF(item.X * 0.75f, item.Y * 0.75f));
					}
					page.Add(elements);
					this.pages.Add(page);
				}
			}
			if (this.pages.GetChildren().Count == 0)
			{
				this.pages.Add(new PdfPage(new SizeF(612f, 792f)));
			}
		}

		/// <summary>
		/// The document information dictionary: the options' title, author, subject and keywords
		/// that are set.
		/// </summary>
		private string GetInfoDictionary()
		{
			string[] keys = new string[] { "Title", "Author", "Subject", "Keywords" };
			string[] values = new string[] { this.options.GetTitle(), this.options.GetAuthor(), this.options.GetSubject(), this.options.GetKeywords() };
			StringBuilder builder = new StringBuilder("<< ");
			for (int i = 0; i < keys.Length; i++)
			{
				if (!string.IsNullOrEmpty(values[i]))
				{
					builder.Append('/').Append(keys[i]).Append(' ');
					PdfWriter.AppendLiteralString(values[i], builder);
					builder.Append(' ');
				}
			}
			return builder.Append(">>").ToString();
		}
	}
}
