/*
 * Puts two formula engines behind one set of calls. The constructor builds both from the sheet
 * collection. Each operation checks workbook.UsesLargeGrid() at call time and goes to modernEngine
 * when it is true and legacyEngine otherwise. SetLevel is the exception and writes to both
 * engines. FormatExpression uses neither engine; it only changes the flag passed to a new
 * FormulaStringifier.
 */
using Aspose.Cells;
using App.Formulas;
using ModernFormulaEngine = App.Formulas.LegacyFormulaEngine;
using System.Text;

namespace App.Formatting.Tokens
{
	internal class EngineAdapter
	{
		private LegacyFormulaEngine legacyEngine;

		private ModernFormulaEngine modernEngine;

		/// <summary>
		/// This is read on every dispatch, so a change in its UsesLargeGrid result moves later
		/// calls to the other engine without rebuilding anything.
		/// </summary>
		private Workbook workbook;

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetLevel(int level)
		{
			// Each engine is updated separately and skipped if null, so the level stays the same
			// on both paths whichever engine later calls reach.
			if (this.legacyEngine != null)
			{
				this.legacyEngine.level = level;
			}
			if (this.modernEngine != null)
			{
				this.modernEngine.level = level;
			}
		}

		internal void Calculate()
		{
			if (this.workbook.UsesLargeGrid())
			{
				this.modernEngine.CalculateAll();
				return;
			}
			this.legacyEngine.CalculateAll();
		}

		internal void Refresh()
		{
			if (this.workbook.UsesLargeGrid())
			{
				this.modernEngine.Recalculate();
				return;
			}
			this.legacyEngine.Recalculate();
		}

		internal EngineAdapter(WorksheetCollection sheets)
		{
			this.workbook = sheets.Workbook;
			// Both engines are built up front; each call picks one by checking UsesLargeGrid on the
			// stored workbook.
			this.legacyEngine = new LegacyFormulaEngine(sheets);
			this.modernEngine = new ModernFormulaEngine(sheets);
		}

		internal string GetCellText(Cell cell)
		{
			if (this.workbook.UsesLargeGrid())
			{
				return this.modernEngine.GetFormulaText(cell);
			}
			return this.legacyEngine.GetFormulaText(cell);
		}

		internal string ReadText(int sheetIndex, byte[] data, int offset, int length, bool flag)
		{
			// Passes -1 as the range index; otherwise it is the same as ReadTextFromRange.
			return this.ReadTextFromRange(sheetIndex, -1, data, offset, length, flag);
		}

		internal string ReadTextFromRange(int sheetIndex, int rangeIndex, byte[] data, int offset, int length, bool flag)
		{
			// The flag and length go through unchanged, so only the engine choice differs between
			// the two paths.
			if (this.workbook.UsesLargeGrid())
			{
				return this.modernEngine.GetTokenText(sheetIndex, rangeIndex, data, offset, length, flag);
			}
			return this.legacyEngine.GetTokenText(sheetIndex, rangeIndex, data, offset, length, flag);
		}

		internal void WriteFormula(StringBuilder builder, FormulaNode node, int row, int column, bool flag)
		{
			if (this.workbook.UsesLargeGrid())
			{
				this.modernEngine.WriteFormula(builder, node, row, column, flag);
				return;
			}
			// The legacy engine uses AppendNodeText rather than WriteFormula for this operation, unlike the
			// modern one.
			this.legacyEngine.AppendNodeText(builder, node, row, column, flag);
		}

		internal string FormatExpression(FormulaExpression expression)
		{
			if (this.workbook.UsesLargeGrid())
			{
				// The two branches differ only in the boolean given to ToString: false for the
				// large-grid path, true otherwise.
				FormulaStringifier modernStringifier = new FormulaStringifier();
				return modernStringifier.ToString(expression, false);
			}
			FormulaStringifier legacyStringifier = new FormulaStringifier();
			return legacyStringifier.ToString(expression, true);
		}
	}
}
