/*
 * For cells of type Item5, either swaps their entry in the formula list for a new formula built
 * from formulaData, or, when formulaData is null, removes that entry and writes the formula's
 * cached value into the cell.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Layout {
	internal class BinaryValueWriter :IFormulaEvaluator {
		private CellFormulaList formulas;
		private SharedStringTable sharedStrings;
		private byte[] formulaData;
		private CellValue value = new CellValue();

		public BinaryValueWriter(Aspose.Cells.Cells cells, byte[] formulaData)
		{
			formulas = cells.formulas;
			sharedStrings = cells.GetWorksheets().sharedStrings;
			this.formulaData = formulaData;
		}

		public bool Matches(RowData row, int column) {
			if (row.GetCellType(column) == CellValueType2.Item5) {
				int index = row.GetCellStyleId(column);
				CellFormula formula = formulas.Formulas[index];
				if (formulaData != null) {
					// Each replacement gets its own copy of the bytes, so formulas replaced by
					// later matches never share one array.
					byte[] buffer = new byte[formulaData.Length];
					Array.Copy(formulaData, 0, buffer, 0, formulaData.Length);
					CellFormula replacement = new CellFormula(formula.Row, (int) formula.Column, buffer);
					replacement.SetInArray(false);
					formulas.SetFormula(index, replacement);
				}
				else {
					formulas.RemoveAt(index);
					value.Type = formula.ValueType;
					if (formula.ValueType == CellValueType2.Item4) {
						// String results are added to the shared string table, and the cell stores
						// whatever GetOrAdd returns rather than the text itself.
						value.Value = sharedStrings.GetOrAdd((string) formula.Value);
					}
					else {
						value.Value = formula.Value;
					}
					row.SetCell(column, value);
				}
				return true;
			}
			return false;
		}
	}
}
