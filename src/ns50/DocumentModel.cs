using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using ArabicShaping;
using App.Nodes;

namespace ns50
{
	/// <summary>
	/// A workbook as a PDF document: every worksheet's pages in order, their text in the standard
	/// Helvetica fonts and their grid as lines. A workbook without data gives one blank page.
	/// </summary>
	internal class DocumentModel
	{
		private static readonly string[] FontNames = new string[] { "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique" };

		private Workbook workbook;

		internal DocumentModel(Workbook workbook)
		{
			this.workbook = workbook;
		}

		internal void Write(Stream stream)
		{
			ArrayList renderers = new ArrayList();
			ArrayList pageIndexes = new ArrayList();
			ImageOrPrintOptions options = new ImageOrPrintOptions();
			for (int i = 0; i < this.workbook.Worksheets.Count; i++)
			{
				PageRenderer renderer = new PageRenderer(this.workbook.Worksheets[i], options);
				for (int page = 0; page < renderer.PageCount; page++)
				{
					renderers.Add(renderer);
					pageIndexes.Add(page);
				}
			}
			PdfWriter writer = new PdfWriter(stream);
			writer.Write("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
			int catalog = writer.method_0();
			int pages = writer.method_0();
			int[] fonts = new int[FontNames.Length];
			for (int i = 0; i < fonts.Length; i++)
			{
				fonts[i] = writer.method_0();
			}
			int count = System.Math.Max(1, renderers.Count);
			int[] pageObjects = new int[count];
			int[] contents = new int[count];
			for (int i = 0; i < count; i++)
			{
				pageObjects[i] = writer.method_0();
				contents[i] = writer.method_0();
			}
			writer.method_1(catalog);
			writer.Write("<< /Type /Catalog /Pages " + pages + " 0 R >>");
			writer.method_2();
			StringBuilder kids = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				kids.Append(pageObjects[i]).Append(" 0 R ");
			}
			writer.method_1(pages);
			writer.Write("<< /Type /Pages /Kids [" + kids.ToString() + "] /Count " + count + " >>");
			writer.method_2();
			StringBuilder resources = new StringBuilder("<< /Font << ");
			for (int i = 0; i < fonts.Length; i++)
			{
				writer.method_1(fonts[i]);
				writer.Write("<< /Type /Font /Subtype /Type1 /BaseFont /" + FontNames[i] + " /Encoding /WinAnsiEncoding >>");
				writer.method_2();
				resources.Append("/F").Append(i).Append(' ').Append(fonts[i]).Append(" 0 R ");
			}
			resources.Append(">> >>");
			for (int i = 0; i < count; i++)
			{
				SizeF size = new SizeF(816f, 1056f);
				string content = "";
				if (renderers.Count != 0)
				{
					PageRenderer renderer = (PageRenderer)renderers[i];
					int pageIndex = (int)pageIndexes[i];
					size = PageRenderer.smethod_0(((WorksheetHolder)renderer.arrayList_1[pageIndex]).worksheet_0);
					content = DocumentModel.smethod_0(renderer, pageIndex, size.Height * 0.75f);
				}
				writer.method_1(pageObjects[i]);
				writer.Write("<< /Type /Page /Parent " + pages + " 0 R /MediaBox [0 0 " + PdfWriter.smethod_1(size.Width * 0.75f) + " " + PdfWriter.smethod_1(size.Height * 0.75f) + "] /Resources " + resources.ToString() + " /Contents " + contents[i] + " 0 R >>");
				writer.method_2();
				writer.method_3(contents[i], content);
			}
			writer.method_4(catalog);
		}

		/// <summary>
		/// The content stream of a page: pixels become points (0.75), y counted up from the bottom
		/// edge at height points.
		/// </summary>
		private static string smethod_0(PageRenderer renderer, int pageIndex, float height)
		{
			ArrayList texts = new ArrayList();
			ArrayList lines = new ArrayList();
			renderer.method_6(pageIndex, texts, lines);
			StringBuilder builder = new StringBuilder();
			builder.Append("0.75 0.75 0.75 RG 0.75 w\n");
			for (int i = 0; i < lines.Count; i += 2)
			{
				PointF start = (PointF)lines[i];
				PointF end = (PointF)lines[i + 1];
				PdfWriter.smethod_2(new PointF(start.X * 0.75f, height - start.Y * 0.75f), builder);
				builder.Append(" m ");
				PdfWriter.smethod_2(new PointF(end.X * 0.75f, height - end.Y * 0.75f), builder);
				builder.Append(" l S\n");
			}
			foreach (PageTextItem item in texts)
			{
				Aspose.Cells.Font font = item.Font;
				Color color = font.Color;
				if (color.IsEmpty)
				{
					color = Color.Black;
				}
				float size = (float)System.Math.Max(1.0, font.DoubleSize);
				// The item's Y is the top of its text; the baseline sits an ascent (about 0.8 of
				// the size) below it.
				PointF baseline = new PointF(item.X * 0.75f, height - item.Y * 0.75f - size * 0.8f);
				builder.Append("BT /F").Append((font.IsBold ? 1 : 0) + (font.IsItalic ? 2 : 0)).Append(' ').Append(PdfWriter.smethod_1(size)).Append(" Tf ");
				builder.Append(PdfWriter.smethod_1(color.R / 255f)).Append(' ').Append(PdfWriter.smethod_1(color.G / 255f)).Append(' ').Append(PdfWriter.smethod_1(color.B / 255f)).Append(" rg ");
				PdfWriter.smethod_2(baseline, builder);
				builder.Append(" Td (");
				foreach (char c in item.Text)
				{
					if (c == '(' || c == ')' || c == '\\')
					{
						builder.Append('\\');
					}
					builder.Append(c);
				}
				builder.Append(") Tj ET\n");
			}
			return builder.ToString();
		}
	}
}
