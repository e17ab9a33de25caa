using System.IO;
using System.Runtime.InteropServices;
using App.DrawingSurfaces;
using ArabicShaping;

namespace Aspose.Cells.Rendering
{
	/// <summary>
	/// A worksheet's printed pages: the used range page by page, with header and footer, drawn to
	/// images or sent to a printer.
	/// </summary>
	[ComVisible(true)]
	public class SheetRender
	{
		private PageRenderer renderer;

		private ImageOrPrintOptions options;

		public SheetRender(Worksheet worksheet, ImageOrPrintOptions options)
		{
			this.options = options;
			this.renderer = new PageRenderer(worksheet, options);
		}

		/// <summary>
		/// The number of pages; 0 for a sheet without data.
		/// </summary>
		public int PageCount
		{
			get
			{
				return this.renderer.PageCount;
			}
		}

		/// <summary>
		/// Writes page pageIndex (from 0) as an image in the options' format.
		/// </summary>
		public void ToImage(int pageIndex, Stream stream)
		{
			this.renderer.SaveImage(pageIndex, stream);
		}

		public void ToImage(int pageIndex, string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				this.renderer.SaveImage(pageIndex, stream);
			}
		}

		/// <summary>
		/// Prints all pages on the named printer; a name no installed printer has throws CellsException.
		/// </summary>
		public void ToPrinter(string printerName)
		{
			new PagePrinter(printerName, this.renderer, this.options).Print();
		}

		/// <summary>
		/// Prints printPageCount pages from page printPageIndex (from 0) on the named printer.
		/// </summary>
		public void ToPrinter(string printerName, int printPageIndex, int printPageCount)
		{
			new PagePrinter(printerName, printPageIndex, printPageCount, this.renderer, this.options).Print();
		}
	}
}
