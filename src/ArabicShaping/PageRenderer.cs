using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Aspose.Cells.Charts;
using App.DrawingSurfaces;
using App.Sparklines;

namespace ArabicShaping
{
	/// <summary>
	/// Lays a worksheet's used range out into pages (down, then across) and draws a page: the cells'
	/// text, the grid, and the header and footer expanded for that page. Sizes are pixels at 96 dpi;
	/// the margins are the default ones (0.7 inch at the sides, 0.75 inch at top and bottom, header
	/// and footer 0.3 inch from the edge).
	/// </summary>
	internal class PageRenderer
	{
		private const float MarginLeft = 67.2f;

		private const float MarginTop = 72f;

		private const float HeaderMargin = 28.8f;

		private ImageOrPrintOptions options;

		/// <summary>
		/// One WorksheetHolder per page.
		/// </summary>
		internal ArrayList pages = new ArrayList();

		internal PageRenderer(Worksheet worksheet, ImageOrPrintOptions options)
		{
			this.options = options;
			Cells cells = worksheet.Cells;
			int maxRow = cells.MaxDataRow;
			int maxColumn = cells.MaxDataColumn;
			// The cells sparklines are drawn in belong to the printed range.
			SparklineGroupCollection sparklineGroups = worksheet.SparklineGroupCollection;
			for (int g = 0; g < sparklineGroups.Count; g++)
			{
				for (int i = 0; i < sparklineGroups[g].Count; i++)
				{
					maxRow = Math.Max(maxRow, sparklineGroups[g][i].Row);
					maxColumn = Math.Max(maxColumn, sparklineGroups[g][i].Column);
				}
			}
			if (maxRow < 0 || maxColumn < 0)
			{
				return;
			}
			SizeF page = PageRenderer.GetPaperSize(worksheet);
			ArrayList columnStarts = PageRenderer.GetPageStarts(page.Width - 2f * MarginLeft, maxColumn, cells, false);
			ArrayList rowStarts = PageRenderer.GetPageStarts(page.Height - 2f * MarginTop, maxRow, cells, true);
			for (int c = 0; c < columnStarts.Count; c++)
			{
				int lastColumn = (c + 1 < columnStarts.Count) ? ((int)columnStarts[c + 1] - 1) : maxColumn;
				for (int r = 0; r < rowStarts.Count; r++)
				{
					int lastRow = (r + 1 < rowStarts.Count) ? ((int)rowStarts[r + 1] - 1) : maxRow;
					this.pages.Add(new WorksheetHolder(worksheet, (int)rowStarts[r], lastRow, (int)columnStarts[c], lastColumn));
				}
			}
		}

		internal int PageCount
		{
			get
			{
				return this.pages.Count;
			}
		}

		/// <summary>
		/// The paper of the sheet in pixels, turned for landscape.
		/// </summary>
		internal static SizeF GetPaperSize(Worksheet worksheet)
		{
			SizeF size = (worksheet.PageSetup.PaperSize == PaperSizeType.PaperA4) ? new SizeF(793.7f, 1122.5f) : new SizeF(816f, 1056f);
			if (worksheet.PageSetup.Orientation == PageOrientationType.Landscape)
			{
				size = new SizeF(size.Height, size.Width);
			}
			return size;
		}

		/// <summary>
		/// The first row (or column) of each page: a page takes rows while they fit in room; a row
		/// taller than room gets a page of its own.
		/// </summary>
		private static ArrayList GetPageStarts(float room, int last, Cells cells, bool rows)
		{
			ArrayList starts = new ArrayList();
			starts.Add(0);
			float used = 0f;
			App.Layout.IColumnWidthProvider columns = rows ? null : new App.Layout.ColumnWidthProvider(cells, last + 1);
			App.Layout.IRowHeightProvider heights = rows ? new App.Layout.RowHeightProvider(cells, cells.Rows) : null;
			for (int i = 0; i <= last; i++)
			{
				float size = rows ? heights.GetRowHeightPixel(i) : columns.GetColumnWidthPixel(i);
				if (used > 0f && used + size > room)
				{
					starts.Add(i);
					used = 0f;
				}
				used += size;
			}
			return starts;
		}

		/// <summary>
		/// Prints page pageIndex on e.Graphics; true while another page follows it, so the print job
		/// ends on the last page.
		/// </summary>
		internal bool PrintPage(int pageIndex, ImageOrPrintOptions options, PrintPageEventArgs e)
		{
			if (pageIndex < 0 || pageIndex >= this.pages.Count)
			{
				return false;
			}
			// The page goes to the printer as an image at twice the pixels; a printer's graphics
			// count in hundredths of an inch.
			SizeF size = PageRenderer.GetPaperSize(((WorksheetHolder)this.pages[pageIndex]).worksheet);
			using (Bitmap bitmap = this.RenderBitmap(pageIndex, 2f))
			{
				e.Graphics.DrawImage(bitmap, 0f, 0f, size.Width * 100f / 96f, size.Height * 100f / 96f);
			}
			return pageIndex + 1 < this.pages.Count;
		}

		/// <summary>
		/// Page pageIndex drawn on a white bitmap of scale times its pixels.
		/// </summary>
		private Bitmap RenderBitmap(int pageIndex, float scale)
		{
			SizeF size = PageRenderer.GetPaperSize(((WorksheetHolder)this.pages[pageIndex]).worksheet);
			Bitmap bitmap = new Bitmap((int)Math.Ceiling(size.Width * scale), (int)Math.Ceiling(size.Height * scale));
			bitmap.SetResolution(96f * scale, 96f * scale);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				this.DrawPage(pageIndex, graphics, scale);
			}
			return bitmap;
		}

		/// <summary>
		/// Writes page pageIndex to stream as an image in the options' format.
		/// </summary>
		internal void SaveImage(int pageIndex, Stream stream)
		{
			using (Bitmap bitmap = this.RenderBitmap(pageIndex, 1f))
			{
				bitmap.Save(stream, this.options.ImageFormat);
			}
		}

		/// <summary>
		/// Draws page pageIndex with its top-left corner at the origin of graphics, whose units are
		/// scale times a pixel at 96 dpi.
		/// </summary>
		internal void DrawPage(int pageIndex, Graphics graphics, float scale)
		{
			ArrayList texts = new ArrayList();
			ArrayList lines = new ArrayList();
			this.LayoutPage(pageIndex, texts, lines);
			graphics.ScaleTransform(scale, scale);
			using (Pen pen = new Pen(Color.LightGray, 1f))
			{
				for (int i = 0; i < lines.Count; i += 2)
				{
					graphics.DrawLine(pen, (PointF)lines[i], (PointF)lines[i + 1]);
				}
			}
			this.DrawSparklines(pageIndex, graphics);
			foreach (PageTextItem item in texts)
			{
				Color color = item.Font.Color;
				using (System.Drawing.Font font = TextMeasure.CreateFont(item.Font, 1.0))
				using (Brush brush = new SolidBrush(color.IsEmpty ? Color.Black : color))
				{
					graphics.DrawString(item.Text, font, brush, item.X, item.Y, TextMeasure.Format);
				}
			}
		}

		/// <summary>
		/// Draws each sparkline whose cell is on page pageIndex in its cell.
		/// </summary>
		private void DrawSparklines(int pageIndex, Graphics graphics)
		{
			ArrayList images = new ArrayList();
			this.GetSparklineImages(pageIndex, images);
			for (int i = 0; i < images.Count; i += 2)
			{
				using (Bitmap image = (Bitmap)images[i])
				{
					graphics.DrawImage(image, (RectangleF)images[i + 1]);
				}
			}
		}

		/// <summary>
		/// The sparklines whose cells are on page pageIndex: images gets for each the image a
		/// SparklineRenderer draws it on, the size of its cell, and the cell's rectangle in pixels.
		/// </summary>
		internal void GetSparklineImages(int pageIndex, ArrayList images)
		{
			WorksheetHolder holder = (WorksheetHolder)this.pages[pageIndex];
			Cells cells = holder.worksheet.Cells;
			App.Layout.IColumnWidthProvider columns = new App.Layout.ColumnWidthProvider(cells, holder.lastColumn + 1);
			App.Layout.IRowHeightProvider rows = new App.Layout.RowHeightProvider(cells, cells.Rows);
			SparklineGroupCollection sparklineGroups = holder.worksheet.SparklineGroupCollection;
			for (int g = 0; g < sparklineGroups.Count; g++)
			{
				SparklineGroup group = sparklineGroups[g];
				for (int i = 0; i < group.Count; i++)
				{
					Sparkline sparkline = group[i];
					if (sparkline.Row < holder.firstRow || sparkline.Row > holder.lastRow || sparkline.Column < holder.firstColumn || sparkline.Column > holder.lastColumn)
					{
						continue;
					}
					float left = MarginLeft + ((sparkline.Column > holder.firstColumn) ? columns.GetColumnWidthPixel(holder.firstColumn, sparkline.Column - 1) : 0);
					float top = MarginTop + ((sparkline.Row > holder.firstRow) ? rows.GetRowHeightPixel(holder.firstRow, sparkline.Row - 1) : 0);
					int width = columns.GetColumnWidthPixel(sparkline.Column);
					int height = rows.GetRowHeightPixel(sparkline.Row);
					if (width <= 0 || height <= 0)
					{
						continue;
					}
					SparklineRenderer renderer = new SparklineRenderer(group, sparkline, width, height);
					images.Add(ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, width, height, ImageFormat.Png, this.options, null, renderer).DrawToBitmap());
					images.Add(new RectangleF(left, top, width, height));
				}
			}
		}

		/// <summary>
		/// What page pageIndex shows: texts gets PageTextItem runs placed on the page, lines the grid
		/// as pairs of end points.
		/// </summary>
		internal void LayoutPage(int pageIndex, ArrayList texts, ArrayList lines)
		{
			WorksheetHolder holder = (WorksheetHolder)this.pages[pageIndex];
			Worksheet worksheet = holder.worksheet;
			Cells cells = worksheet.Cells;
			SizeF page = PageRenderer.GetPaperSize(worksheet);
			int columnCount = holder.lastColumn - holder.firstColumn + 1;
			App.Layout.IColumnWidthProvider columns = new App.Layout.ColumnWidthProvider(cells, holder.lastColumn + 1);
			float[] lefts = new float[columnCount + 1];
			lefts[0] = MarginLeft;
			for (int c = 0; c < columnCount; c++)
			{
				lefts[c + 1] = lefts[c] + columns.GetColumnWidthPixel(holder.firstColumn + c);
			}
			App.Layout.IRowHeightProvider rows = new App.Layout.RowHeightProvider(cells, cells.Rows);
			float top = MarginTop;
			for (int row = holder.firstRow; row <= holder.lastRow; row++)
			{
				float bottom = top + rows.GetRowHeightPixel(row);
				lines.Add(new PointF(lefts[0], top));
				lines.Add(new PointF(lefts[columnCount], top));
				for (int c = 0; c < columnCount; c++)
				{
					Cell cell = cells.CheckCell(row, holder.firstColumn + c);
					string text = (cell == null) ? "" : cell.StringValue;
					if (text.Length == 0 || bottom <= top)
					{
						continue;
					}
					Aspose.Cells.Font font = cell.GetStyle().Font;
					SizeF size = TextMeasure.MeasureText(text, font, 1.0);
					// Numbers (dates too) stand at the right of their cell, other values at the left.
					float x = (cell.Type == CellValueType.IsNumeric || cell.Type == CellValueType.IsDateTime) ? (lefts[c + 1] - 2f - size.Width) : (lefts[c] + 2f);
					texts.Add(new PageTextItem(text, font, x, bottom - 1f - size.Height, size.Width, size.Height));
				}
				top = bottom;
			}
			lines.Add(new PointF(lefts[0], top));
			lines.Add(new PointF(lefts[columnCount], top));
			for (int c = 0; c <= columnCount; c++)
			{
				lines.Add(new PointF(lefts[c], MarginTop));
				lines.Add(new PointF(lefts[c], top));
			}
			int number = pageIndex + 1;
			this.PlaceHeaderFooter(worksheet.PageSetup.GetText(true), worksheet, number, page, true, texts);
			this.PlaceHeaderFooter(worksheet.PageSetup.GetText(false), worksheet, number, page, false, texts);
		}

		/// <summary>
		/// Expands a header (or footer) text for page number and places its sections' lines: left,
		/// centred or right between the side margins, the header's first line HeaderMargin from the
		/// top edge, the footer's last line HeaderMargin from the bottom edge.
		/// </summary>
		private void PlaceHeaderFooter(string text, Worksheet worksheet, int number, SizeF page, bool isHeader, ArrayList texts)
		{
			if (text.Length == 0)
			{
				return;
			}
			HeaderFooterState state = this.ExpandHeaderFooter(text, worksheet, number, page);
			for (int section = 0; section < 3; section++)
			{
				ArrayList sectionLines = state.sections[section];
				float height = 0f;
				foreach (ArrayList line in sectionLines)
				{
					height += PageRenderer.MeasureLine(line, false);
				}
				float y = isHeader ? HeaderMargin : (page.Height - HeaderMargin - height);
				foreach (ArrayList line in sectionLines)
				{
					float lineHeight = PageRenderer.MeasureLine(line, false);
					float width = PageRenderer.MeasureLine(line, true);
					float x = (section == 0) ? MarginLeft : ((section == 1) ? ((page.Width - width) / 2f) : (page.Width - MarginLeft - width));
					foreach (PageTextItem run in line)
					{
						if (run.Text.Length != 0)
						{
							texts.Add(new PageTextItem(run.Text, run.Font, x, y + lineHeight - run.Height, run.Width, run.Height));
						}
						x += run.Width;
					}
					y += lineHeight;
				}
			}
		}

		/// <summary>
		/// The header or footer text expanded for page number of this sheet's pages.
		/// </summary>
		internal HeaderFooterState ExpandHeaderFooter(string text, Worksheet worksheet, int number, SizeF page)
		{
			HeaderFooterState state = new HeaderFooterState(worksheet, number, this.pages.Count, page.Width - 2f * MarginLeft);
			state.Parse(text);
			return state;
		}

		/// <summary>
		/// A line's width (the sum of its runs') or height (its tallest run's).
		/// </summary>
		private static float MeasureLine(ArrayList line, bool width)
		{
			float result = 0f;
			foreach (PageTextItem run in line)
			{
				result = width ? (result + run.Width) : Math.Max(result, run.Height);
			}
			return result;
		}
	}
}
