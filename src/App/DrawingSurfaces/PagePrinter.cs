/*
 * Prints the pages a PageRenderer holds to a named or given printer through a System.Drawing
 * PrintDocument. Print sets orientation and paper from the first page's worksheet, then hooks
 * either a caller-supplied PrintPage handler or OnPrintPage. OnPrintPage asks the renderer to draw
 * the current page and keeps the job going while pages remain and the count limit allows. The page
 * index is shared state that moves forward with each printed page.
 */
using System.Drawing.Printing;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using ArabicShaping;

namespace App.DrawingSurfaces
{
	internal class PagePrinter
	{
		internal PagePrinter(string printerName, PageRenderer renderer, ImageOrPrintOptions options)
		{
			this.printerSettings = this.CreatePrinterSettings(printerName);
			this.renderer = renderer;
			this.options = options;
		}

		internal PagePrinter(string printerName, string documentName, PageRenderer renderer, ImageOrPrintOptions options)
		{
			this.printerSettings = this.CreatePrinterSettings(printerName);
			this.renderer = renderer;
			this.options = options;
			this.documentName = documentName;
		}

		internal PagePrinter(PrinterSettings printerSettings, PageRenderer renderer, ImageOrPrintOptions options)
		{
			this.printerSettings = printerSettings;
			this.renderer = renderer;
			this.options = options;
		}

		/// <summary>
		/// The only constructor that sets a start page and a limit. The others start at page 0 with
		/// no limit.
		/// </summary>
		internal PagePrinter(string printerName, int startPage, int pageCount, PageRenderer renderer, ImageOrPrintOptions options)
		{
			this.printerSettings = this.CreatePrinterSettings(printerName);
			this.renderer = renderer;
			this.options = options;
			this.pageIndex = startPage;
			this.startPageIndex = startPage;
			this.pageCount = pageCount;
		}

		/// <summary>
		/// Page settings are applied before any handler is attached, so they come only from the
		/// starting page. Later pages keep them unless a custom QueryPageSettings handler changes
		/// them.
		/// </summary>
		internal void Print()
		{
			PrintDocument printDocument = new PrintDocument();
			printDocument.PrinterSettings = this.printerSettings;
			this.ApplyPageSettings(printDocument);
			if (this.options.CustomPrintPageEventHandler != null)
			{
				printDocument.PrintPage += this.options.CustomPrintPageEventHandler;
			}
			else
			{
				printDocument.PrintPage += this.OnPrintPage;
			}
			if (this.options.CustomQueryPageSettingsEventHandler != null)
			{
				printDocument.QueryPageSettings += this.options.CustomQueryPageSettingsEventHandler;
			}
			if (this.documentName != null)
			{
				printDocument.DocumentName = this.documentName;
			}
			if (!this.options.PrintWithStatusDialog)
			{
				// StandardPrintController sends pages to the printer without showing a progress
				// dialog.
				printDocument.PrintController = new StandardPrintController();
			}
			printDocument.Print();
		}

		private void ApplyPageSettings(PrintDocument printDocument)
		{
			printDocument.OriginAtMargins = true;
			printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
			// The page at the current index supplies orientation and paper size. Here that index
			// is the start page.
			Worksheet worksheet = ((WorksheetHolder)this.renderer.pages[this.pageIndex]).worksheet;
			if (worksheet.PageSetup.Orientation == PageOrientationType.Landscape)
			{
				printDocument.DefaultPageSettings.Landscape = true;
			}
			else
			{
				printDocument.DefaultPageSettings.Landscape = false;
			}
			// Paper is matched by its numeric kind value. If the printer lists no such kind, its
			// default paper stays.
			int paperSize = (int)worksheet.PageSetup.PaperSize;
			foreach (PaperSize paperSize2 in printDocument.DefaultPageSettings.PrinterSettings.PaperSizes)
			{
				if ((int)paperSize2.Kind == paperSize)
				{
					printDocument.DefaultPageSettings.PaperSize = paperSize2;
					break;
				}
			}
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			// When PrintPage returns false, HasMorePages stays false and the job ends.
			if (this.renderer.PrintPage(this.pageIndex, this.options, e))
			{
				this.pageIndex++;
				// Example: startPage 2 and pageCount 3 print pages 2, 3 and 4. At that point the
				// index is 5, and 5-2=3 is not below 3, so printing stops.
				if (this.pageIndex - this.startPageIndex < this.pageCount)
				{
					e.HasMorePages = true;
				}
			}
		}

		private PrinterSettings CreatePrinterSettings(string printerName)
		{
			PrinterSettings printerSettings = new PrinterSettings();
			// Mono's PrinterName setter fails on a name no installed printer has, so such a name is
			// not set and fails here rather than at Print.
			bool installed = false;
			foreach (string name in PrinterSettings.InstalledPrinters)
			{
				installed |= name == printerName;
			}
			if (installed)
			{
				printerSettings.PrinterName = printerName;
			}
			// An installed name still fails if the resulting settings are not valid.
			if (!installed || !printerSettings.IsValid)
			{
				throw new CellsException(ExceptionType.InvalidData, "\"" + printerName + "\" Printer not found!");
			}
			return printerSettings;
		}

		private PageRenderer renderer;

		private ImageOrPrintOptions options;

		private PrinterSettings printerSettings;

		private string documentName;

		/// <summary>
		/// Next page to draw. It is read by ApplyPageSettings and advanced by OnPrintPage.
		/// </summary>
		private int pageIndex;

		private int startPageIndex;

		/// <summary>
		/// int.MaxValue acts as no limit, so printing runs until the renderer returns false.
		/// </summary>
		private int pageCount = int.MaxValue;
	}
}
