/*
 * Answers column width queries from two ColumnWidthCalculator2 instances built over the same
 * cells. One stores pixels through WorksheetUnitConverter. The other stores hundredths of a
 * character through HundredthsUnitConverter. Pixel queries and SetColumnWidths use the first;
 * character and inch queries use the second.
 */
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout
{
	internal class ColumnWidthProvider : IColumnWidthProvider
	{
		private readonly WorksheetCollection worksheets;

		private readonly double pixelsPerInch;

		private readonly ColumnWidthCalculator2 pixelWidths;

		private readonly ColumnWidthCalculator2 hundredthWidths;

		internal ColumnWidthProvider(Cells cells, int maxColumn)
		{
			worksheets = cells.GetWorksheets();
			pixelsPerInch = worksheets.GetDpi();
			pixelWidths = new ColumnWidthCalculator2(cells, maxColumn, new WorksheetUnitConverter(worksheets));
			hundredthWidths = new ColumnWidthCalculator2(cells, maxColumn, new HundredthsUnitConverter(100.0));
		}

		public int GetColumnWidthPixel(int column)
		{
			return pixelWidths.GetWidth(column);
		}

		public double GetColumnWidthInch(int column)
		{
			// Recovers the character width from hundredths, converts it to pixels and divides by
			// the workbook DPI.
			return App.Formatting.Tokens.UnitConverter.WidthToPixels((double)hundredthWidths.GetWidth(column) / 100.0, worksheets) / pixelsPerInch;
		}

		public double GetColumnWidth(int firstColumn, int lastColumn)
		{
			return (double)hundredthWidths.GetRangeWidth(firstColumn, lastColumn) / 100.0;
		}

		public int GetColumnWidthPixel(int firstColumn, int lastColumn)
		{
			return pixelWidths.GetRangeWidth(firstColumn, lastColumn);
		}

		public void SetColumnWidths(int[] position)
		{
			pixelWidths.SeekPosition(position);
		}
	}
}
