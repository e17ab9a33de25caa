/*
 * Converts column widths between character units and pixels using the workbook's maximum digit
 * width and cell padding, removing or applying the page layout view zoom around the conversion.
 * PixelsToWidth and WidthToPixels round-trip closely for widths above one character.
 */
#pragma warning disable
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	internal class UnitConverter
	{
		internal static double ScaleForView(Worksheet worksheet, double pixels, WorksheetCollection worksheets)
		{
			ViewType viewType = worksheet.ViewType;
			if (viewType == ViewType.PageLayoutView)
			{
				// On-screen pixels are zoomed, so dividing by the first zoom factor and rounding
				// gives unzoomed pixels.
				double zoom = worksheet.GetZoomFactors()[0];
				pixels = (int)(pixels / zoom + 0.5);
			}
			return PixelsToWidth(pixels, worksheets);
		}

		internal static double PixelsToWidth(double pixels, WorksheetCollection worksheets)
		{
			int digitWidth = worksheets.GetMaxDigitWidth();
			int extra = worksheets.GetCellPaddingIn256ths();
			int padding = worksheets.GetCellPadding();
			// Below one character plus padding, the result is a plain fraction: 7 pixels with
			// digit width 7 and padding 7 gives 0.5.
			if (pixels < digitWidth + padding)
			{
				return 1.0 * pixels / (digitWidth + padding);
			}
			// Subtracts the rounded padding offset, divides by the digit width and rounds to
			// hundredths: digit width 7, 256ths value 256 and 64 pixels give (64 - 7) * 100 / 7 =
			// 814.3, so 8.14.
			double width = (int)(((int)(pixels - (int)(digitWidth * extra / 256.0 + 0.5))) * 100.0 / digitWidth + 0.5) / 100.0;
			if (width > 255.0)
			{
				width = 255.0;
			}
			return width;
		}

		internal static int WidthToViewPixels(double width, Worksheet worksheet)
		{
			double zoom = (worksheet.ViewType == ViewType.PageLayoutView) ? worksheet.GetZoomFactors()[0] : 1.0;
			int pixels = WidthToPixels(width, worksheet.GetWorksheets());
			return (int)(pixels * zoom + 0.5);
		}

		internal static int WidthToPixels(double width, WorksheetCollection worksheets)
		{
			int pixels;
			// Above one character the padding offset is added after scaling, so 8.14 with those
			// values gives 57 + 7 = 64 pixels.
			if (width > 1.0)
			{
				pixels = (int)(width * worksheets.GetMaxDigitWidth() + 0.5);
				int extraPixels = (int)(worksheets.GetMaxDigitWidth() * worksheets.GetCellPaddingIn256ths() / 256.0 + 0.5);
				return pixels + extraPixels;
			}
			pixels = (int)(width * (worksheets.GetMaxDigitWidth() + (int)(worksheets.GetMaxDigitWidth() * worksheets.GetCellPaddingIn256ths() / 256.0 + 0.5)) + 0.5);
			return pixels;
		}
	}
}
