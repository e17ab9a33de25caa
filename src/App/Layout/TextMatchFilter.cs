/*
 * Matches Item5 formula cells by comparing a string from the cell against searchText, either
 * exactly or as a substring. That string is the formula text, or the cell's string value when
 * there is no formula text.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout {
	internal class TextMatchFilter :IFormulaEvaluator {
		private Aspose.Cells.Cells cells;
		private RowCollection rows;
		private string searchText;
		private bool partialMatch;
		private CellValue buffer;
		private CellValue current;

		internal TextMatchFilter(Aspose.Cells.Cells cells, string searchText, bool partialMatch) {
			this.cells = cells;
			rows = cells.Rows;
			this.searchText = searchText;
			this.partialMatch = partialMatch;
			buffer = new CellValue();
			current = buffer;
		}

		public bool Matches(RowData row, int column) {
			if (row.GetCellType(column) != CellValueType2.Item5) {
				return false;
			}
			current = row.ReadCell(column, buffer, 7);
			CellFormula formula = (CellFormula) row.GetCellValue(column);
			string str = formula.GetFormulaText();
			if (str == null) {
				current = row.ReadCell(column, buffer, 3);
				// If ReadCell handed back the buffer itself, it is filled with the formula so the
				// Cell wrapper sees a formula value.
				if (current == buffer) {
					current.Type = CellValueType2.Item5;
					current.Value = formula;
				}
				str = new Cell(new Row(cells, rows, row, false), column, current, current == buffer).StringValue;
			}
			if (partialMatch) {
				// Only the cell text is upper-cased, while searchText is used exactly as stored.
				if (str == null || str.ToUpper().IndexOf(searchText) < 0) {
					return false;
				}
			}
			else if (str != searchText) {
				return false;
			}
			return true;
		}
	}
}
