/*
 * Sends each formula request to one of two FormulaEvaluator instances over the same workbook,
 * choosing by the workbook's IsNewEngineEnabled result on every call. The constructor creates only
 * the evaluator that matches the flag at that moment and never assigns the other field. So the
 * flag must read the same on later calls, or the method will reach the unset evaluator.
 */
using App.Calculation;

using Aspose.Cells;

namespace App.Formatting.Tokens {
	internal class WorkbookEngineSelector {
		// Fields
		private Workbook workbook;
		private App.Formulas.FormulaEvaluator legacyEvaluator;
		private App.Formulas.FormulaEvaluator newEvaluator;

		// Methods
		internal WorkbookEngineSelector(Workbook sourceWorkbook) {
			this.workbook = sourceWorkbook;
			// The new engine is initialized on the workbook before its evaluator is built over it.
			if (this.workbook.IsNewEngineEnabled()) {
				sourceWorkbook.InitializeNewEngine();
				this.newEvaluator = new App.Formulas.FormulaEvaluator(this.workbook);
			} else {
				this.legacyEvaluator = new App.Formulas.FormulaEvaluator(this.workbook);
			}
		}

		internal void SetCell(Cell cell) {
			if (this.workbook.IsNewEngineEnabled()) {
				this.newEvaluator.CurrentCell = cell;
			} else {
				this.legacyEvaluator.CurrentCell = cell;
			}
		}

		internal void SetCalculationMode(CalculationMode mode) {
			if (this.workbook.IsNewEngineEnabled()) {
				this.newEvaluator.calculationMode = mode;
			} else {
				this.legacyEvaluator.calculationMode = mode;
			}
		}

		/// <summary>
		/// These flags reach only the new engine; when the legacy engine is active, the call does
		/// nothing.
		/// </summary>
		internal void ConfigureFlags(bool compatibilityMode, bool allowDirectRange) {
			if (this.workbook.IsNewEngineEnabled()) {
				this.newEvaluator.CompatibilityMode = compatibilityMode;
				this.newEvaluator.allowDirectRange = allowDirectRange;
			}
		}

		internal object EvaluateCell(FormulaNode node, Cell cell) {
			if (this.workbook.IsNewEngineEnabled()) {
				return this.newEvaluator.EvaluateCellValue(node, cell);
			}
			return this.legacyEvaluator.EvaluateCellValue(node, cell);
		}

		/// <summary>
		/// Calls EvaluateNode here, where EvaluateCell calls EvaluateCellValue.
		/// </summary>
		internal object EvaluateCellInContext(FormulaNode node, Cell cell) {
			if (this.workbook.IsNewEngineEnabled()) {
				return this.newEvaluator.EvaluateNode(node, cell);
			}
			return this.legacyEvaluator.EvaluateNode(node, cell);
		}

		internal object GetCellValue(Cell cell) {
			if (this.workbook.IsNewEngineEnabled()) {
				return this.newEvaluator.CalculateCell(cell);
			}
			return this.legacyEvaluator.CalculateCell(cell);
		}

		/// <summary>
		/// Runs the active evaluator's pending evaluation stack.
		/// </summary>
		internal void Recalculate() {
			if (this.workbook.IsNewEngineEnabled()) {
				this.newEvaluator.ProcessEvaluationStack();
			} else {
				this.legacyEvaluator.ProcessEvaluationStack();
			}
		}

		/// <summary>
		/// The enabled flag and function go unchanged to whichever evaluator is active.
		/// </summary>
		internal void RegisterCustomFunction(bool enabled, ICustomFunction customFunction) {
			if (this.workbook.IsNewEngineEnabled()) {
				this.newEvaluator.SetCustomFunction(enabled, customFunction);
			} else {
				this.legacyEvaluator.SetCustomFunction(enabled, customFunction);
			}
		}
	}
}
