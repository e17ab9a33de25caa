/*
 * Reads a cell into a reusable buffer and turns it into its display string with
 * Cell.GetStringValue. It then reports whether the checker counts that string as reserved.
 */
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout {
	internal class CellStringFilter :IFormulaEvaluator {
		private Aspose.Cells.Cells cells;
		private CellValue buffer;
		private CellValue current;
		private IReservedNameCheck checker;

		internal CellStringFilter(Aspose.Cells.Cells cells, IReservedNameCheck checker) {
			this.cells = cells;
			this.checker = checker;
			buffer = new CellValue();
			current = buffer;
		}

		public bool Matches(RowData row, int column) {
			current = row.ReadCell(column, buffer, 7);
			return checker.IsReserved(Cell.GetStringValue(cells, row, current));
		}
	}
}
