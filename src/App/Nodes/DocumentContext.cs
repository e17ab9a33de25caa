using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

namespace App.Nodes
{
	/// <summary>
	/// Writes a page's nodes as the page's content: nodes are placed in points from the page's
	/// top-left corner, PDF counts up from its bottom-left; pictures become image objects written
	/// through the writer, named in the page's resources.
	/// </summary>
	internal class DocumentContext : NodeVisitor
	{
		private PageContext context;

		private PdfWriter writer;

		private StringBuilder content;

		private StringBuilder images;

		private float height;

		internal DocumentContext(PageContext context, PdfWriter writer)
		{
			this.context = context;
			this.writer = writer;
		}

		/// <summary>
		/// The content of page; its images are written and listed by GetImageResources.
		/// </summary>
		internal string RenderPage(PdfPage page)
		{
			this.content = new StringBuilder();
			this.images = new StringBuilder();
			this.height = page.Size.Height;
			page.Accept(this);
			return this.content.ToString();
		}

		/// <summary>
		/// The XObject entries of the images of the page last written.
		/// </summary>
		internal string GetImageResources()
		{
			return this.images.ToString();
		}

		internal override void VisitPolyline(PolylineShape polyline)
		{
			for (int i = 0; i < polyline.Points.Count; i++)
			{
				this.AppendPoint((PointF)polyline.Points[i]);
				this.content.Append((i == 0) ? " m " : " l ");
			}
			this.content.Append("S\n");
		}

		internal override void VisitShapeCollection(ShapeCollection2 shapes)
		{
			foreach (ShapeItem item in shapes.GetItems())
			{
				this.AppendColor(item.Color).Append(" RG ").Append(PdfWriter.FormatNumber(item.Width)).Append(" w\n");
				item.Shape.Accept(this);
			}
		}

		internal override void VisitText(TextElement text)
		{
			float size = text.Font.Size;
			this.content.Append("BT /F").Append(text.Font.GetFontNumber()).Append(' ').Append(PdfWriter.FormatNumber(size)).Append(" Tf ");
			this.AppendColor(text.Color).Append(" rg ");
			// The location is the top of the text; the baseline sits an ascent (about 0.8 of the
			// size) below it.
			this.AppendPoint(new PointF(text.Location.X, text.Location.Y + size * 0.8f));
			this.content.Append(" Td ");
			PdfWriter.AppendLiteralString(text.Text, this.content);
			this.content.Append(" Tj ET\n");
			// An underline runs the text's width a tenth of the size below the baseline, a
			// strikeout 0.3 of the size above it.
			if (text.underline != Aspose.Cells.FontUnderlineType.None)
			{
				this.StrokeTextLine(text, size * 0.9f);
			}
			if ((text.Font.Style & FontStyle.Strikeout) != 0)
			{
				this.StrokeTextLine(text, size * 0.5f);
			}
		}

		/// <summary>
		/// Strokes a line of the text's width and colour at y below its top.
		/// </summary>
		private void StrokeTextLine(TextElement text, float y)
		{
			this.AppendColor(text.Color).Append(" RG ").Append(PdfWriter.FormatNumber(text.Font.Size / 20f)).Append(" w ");
			this.AppendPoint(new PointF(text.Location.X, text.Location.Y + y));
			this.content.Append(" m ");
			this.AppendPoint(new PointF(text.Location.X + text.MeasureText().Width, text.Location.Y + y));
			this.content.Append(" l S\n");
		}

		/// <summary>
		/// Writes the picture as an RGB image object (Flate-compressed when the options compress
		/// images with Flate) and draws it in its rectangle; transparent parts become white.
		/// </summary>
		internal override void VisitPicture(PictureDrawing picture)
		{
			byte[] pixels;
			int stride;
			int width;
			int height;
			using (Bitmap source = new Bitmap(picture.Stream))
			using (Bitmap bitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					graphics.DrawImage(source, 0, 0, source.Width, source.Height);
				}
				BitmapDataExtractor.ExtractPixels(bitmap, out pixels, out stride);
				width = bitmap.Width;
				height = bitmap.Height;
			}
			byte[] rgb = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					for (int c = 0; c < 3; c++)
					{
						rgb[(y * width + x) * 3 + c] = pixels[y * stride + x * 3 + 2 - c];
					}
				}
			}
			PdfSaveOptions options = this.context.GetLayout();
			bool flate = options.GetCompressImages() && options.GetFilterForMode() == CompressionFilterKind.Flate;
			int number = this.writer.NewObjectNumber();
			this.writer.WriteStreamObject(number, "/Type /XObject /Subtype /Image /Width " + width + " /Height " + height + " /ColorSpace /DeviceRGB /BitsPerComponent 8", rgb, flate);
			string name = "/Im" + this.context.NextSequence();
			this.images.Append(name).Append(' ').Append(number).Append(" 0 R ");
			this.content.Append("q ").Append(PdfWriter.FormatNumber(picture.Size.Width)).Append(" 0 0 ").Append(PdfWriter.FormatNumber(picture.Size.Height)).Append(' ');
			this.AppendPoint(new PointF(picture.Location.X, picture.Location.Y + picture.Size.Height));
			this.content.Append(" cm ").Append(name).Append(" Do Q\n");
		}

		/// <summary>
		/// Appends a point of the page, counted up from the bottom edge.
		/// </summary>
		private void AppendPoint(PointF point)
		{
			PdfWriter.AppendPoint(new PointF(point.X, this.height - point.Y), this.content);
		}

		private StringBuilder AppendColor(Color color)
		{
			return this.content.Append(PdfWriter.FormatNumber(color.R / 255f)).Append(' ').Append(PdfWriter.FormatNumber(color.G / 255f)).Append(' ').Append(PdfWriter.FormatNumber(color.B / 255f));
		}
	}
}
