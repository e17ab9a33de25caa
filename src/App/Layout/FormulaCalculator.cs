/*
 * Reads the cell at a row-data index into a reused buffer and, for a const_5 cell, calculates its
 * CellFormula when ResolveValue allows. A circular reference clears completed cells from the
 * context. Formula cells return true regardless; other cells return false.
 */
using Aspose.Cells;
using App.Formatting.Tokens;
using Formulas;

namespace App.Layout
{
	internal class FormulaCalculator : IFormulaEvaluator
	{
		private CalcContext2 context;

		private CellValue cellBuffer;

		private CellValue currentCell;

		internal FormulaCalculator(CalcContext2 context)
		{
			this.context = context;
			this.cellBuffer = new CellValue();
		}

		public bool Matches(RowData rowData, int index)
		{
			currentCell = rowData.GetCellInto(index, cellBuffer);
			if (currentCell.Type != CellValueType2.const_5)
			{
				return false;
			}
			CellFormula formula = (CellFormula)currentCell.Value;
			try
			{
				if (formula.ResolveValue(context))
				{
					formula.Calculate(context);
				}
			}
			catch (CircularReferenceException)
			{
				context.RemoveCompletedCells();
			}
			return true;
		}
	}
}
