/*
 * Adapts UnitConverter.WidthToPixels to IUnitConverter, so ColumnWidthCalculator2 can hold this
 * workbook's widths in pixels.
 */
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout
{
	internal class WorksheetUnitConverter : IUnitConverter
	{
		private WorksheetCollection worksheets;

		internal WorksheetUnitConverter(WorksheetCollection worksheets)
		{
			this.worksheets = worksheets;
		}

		public int ToRowIndex(double width)
		{
			return App.Formatting.Tokens.UnitConverter.WidthToPixels(width, worksheets);
		}
	}
}
