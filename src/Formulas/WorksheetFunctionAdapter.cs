/*
 * Feeds worksheet cells one at a time into an aggregator and reports the first error. Matches
 * resolves each non-subtotal cell to an expression and adds it. GetResult returns that error if
 * the last addition produced one, otherwise the aggregator's own result. The same CellValue
 * instance is passed to every ReadCell call.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Layout;

namespace Formulas
{
	internal class WorksheetFunctionAdapter : IFormulaEvaluator
	{
		private CalcContext2 context;

		private Worksheet worksheet;

		private IAggregator aggregator;

		private IExpression lastResult = null;

		private bool found = false;

		private CellValue cellValue = new CellValue();

		internal WorksheetFunctionAdapter(CalcContext2 context, Worksheet worksheet, IAggregator aggregator)
		{
			this.context = context;
			this.worksheet = worksheet;
			this.aggregator = aggregator;
		}

		/// <summary>
		/// Formulas without a dependency flag are token-scanned with the context before the
		/// subtotal test. Subtotal cells return false without reaching the aggregator and leave
		/// lastResult unchanged.
		/// </summary>
		public bool Matches(RowData row, int column)
		{
			CellValue value = row.ReadCell(column, this.cellValue, 4);
			if (value.Type == CellValueType2.Formula)
			{
				CellFormula formula = (CellFormula)value.Value;
				if (!formula.HasDependencyFlag())
				{
					formula.ScanTokens(this.context);
				}
				if (formula.IsSubtotal())
				{
					return false;
				}
			}
			this.lastResult = this.aggregator.AddValue(FormulaOperations.ResolveCellNode(this.worksheet, value, false, this.context), this.context, true);
			if (this.lastResult != null && this.lastResult.GetValueCategory() == CalcResultType.Error)
			{
				this.found = true;
				return true;
			}
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool HasResult()
		{
			return this.lastResult != null;
		}

		public IExpression GetResult()
		{
			if (this.lastResult != null && this.lastResult.GetValueCategory() == CalcResultType.Error)
			{
				return this.lastResult;
			}
			return this.aggregator.GetResult();
		}
	}
}
