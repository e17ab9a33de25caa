/*
 * Matches Item5 cells whose formula type, used as a number, indexes a true entry in typeFlags;
 * every other cell fails.
 */
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout {
	internal class FlagFilter :IFormulaEvaluator {
		private bool[] typeFlags;
		private CellValue buffer;
		private CellValue current;

		public bool Matches(RowData row, int column) {
			current = row.GetCellInto(column, buffer);
			if (current.Type == CellValueType2.Item5) {
				return this.typeFlags[(int) ((CellFormula) current.Value).GetFormulaType()];
			}
			return false;
		}
	}
}
