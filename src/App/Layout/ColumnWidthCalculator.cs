/*
 * Implements IColumnWidthProvider for one sheet's cells by handing every width query to a
 * ColumnWidthCalculator2 built with a HundredthsUnitConverter(100.0). That calculator works in
 * values scaled by 100, so each method divides by 100.0 and then, for pixel results, passes the
 * value through UnitConverter.smethod_3 with the worksheet collection.
 */
namespace App.Layout
{
    class ColumnWidthCalculator : IColumnWidthProvider
    {
        private readonly Aspose.Cells.WorksheetCollection worksheets;

        private readonly double dpi;

        private readonly ColumnWidthCalculator2 widthCalculator;

        /// <summary>
        /// Reads the worksheet collection and the dpi value once here, and every method below
        /// reuses them.
        /// </summary>
        internal ColumnWidthCalculator(Aspose.Cells.Cells cells, int columnCount)
        {
            worksheets = cells.GetWorksheets();
            dpi = worksheets.method_67();
            widthCalculator = new ColumnWidthCalculator2(cells, columnCount, new HundredthsUnitConverter(100.0));
        }

        public int GetColumnWidthPixel(int column)
        {
            return App.Formatting.Tokens.UnitConverter.smethod_3(widthCalculator.method_0(column) / 100.0, worksheets);
        }

        /// <summary>
        /// Follows the same path as the single-column pixel width, then divides by dpi. The int
        /// from smethod_3 is widened to double, so the division does not truncate: 96 pixels at a
        /// dpi of 96.0 gives 1.0.
        /// </summary>
        public double GetColumnWidthInch(int column)
        {
            return App.Formatting.Tokens.UnitConverter.smethod_3(widthCalculator.method_0(column) / 100.0, worksheets) / dpi;
        }

        /// <summary>
        /// Returns the combined width of the column span only scaled back by 100, without the
        /// smethod_3 step that the pixel overload applies.
        /// </summary>
        public double GetColumnWidth(int startColumn, int endColumn)
        {
            return widthCalculator.method_1(startColumn, endColumn) / 100.0;
        }

        public int GetColumnWidthPixel(int startColumn, int endColumn)
        {
            return App.Formatting.Tokens.UnitConverter.smethod_3(widthCalculator.method_1(startColumn, endColumn) / 100.0, worksheets);
        }

        /// <summary>
        /// Changes the array in place, so it needs at least three elements. Elements 1 and 2 go
        /// through smethod_1 and are scaled by 100 into the calculator's units, with the int cast
        /// truncating any fraction. method_2 then adjusts the array, and the same two elements are
        /// scaled back through smethod_3. Element 0 is left untouched here.
        /// </summary>
        public void ConvertWidthRange(int[] range)
        {
            range[1] = (int)(App.Formatting.Tokens.UnitConverter.smethod_1(range[1], worksheets) * 100.0);
            range[2] = (int)(App.Formatting.Tokens.UnitConverter.smethod_1(range[2], worksheets) * 100.0);
            widthCalculator.method_2(range);
            range[1] = App.Formatting.Tokens.UnitConverter.smethod_3(range[1] / 100.0, worksheets);
            range[2] = App.Formatting.Tokens.UnitConverter.smethod_3(range[2] / 100.0, worksheets);
        }
    }
}
