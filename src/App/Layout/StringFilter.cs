/*
 * Matches only Item4 cells, whose value is read as a TextValue, when the checker reports their
 * text as reserved.
 */
using App.Formatting.Tokens;

namespace App.Layout {
	internal class StringFilter :IFormulaEvaluator {
		private IReservedNameCheck checker;

		internal StringFilter(IReservedNameCheck checker) {
			this.checker = checker;
		}

		public bool Matches(RowData row, int column) {
			if (row.GetCellType(column) == CellValueType2.Item4) {
				return this.checker.IsReserved(((TextValue) row.GetCellValue(column)).Text);
			}
			return false;
		}
	}
}
