using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The formula the header of an array or shared formula keeps for its whole area: the tokens,
	/// the area they fill, and which of the two kinds it is.
	/// </summary>
	internal class FormulaInfo
	{
		internal byte[] Formula;

		internal CellArea CellArea;

		private bool isArray;

		private int recalcState;

		internal FormulaInfo()
		{
		}

		internal FormulaInfo(byte[] formula, CellArea cellArea, bool isArray)
		{
			this.Formula = formula;
			this.CellArea = cellArea;
			this.isArray = isArray;
		}

		internal bool IsArray()
		{
			return this.isArray;
		}

		/// <summary>
		/// True for a shared formula: its cells are calculated one by one, not as one array.
		/// </summary>
		internal bool IsShared()
		{
			return !this.isArray;
		}

		/// <summary>
		/// The recalculation state of the area: 1 while the evaluator calculates its cells in
		/// order up to the one asked for (set through SetRecalcState), 0 otherwise.
		/// </summary>
		internal int GetRecalcState()
		{
			return this.recalcState;
		}

		internal void SetRecalcState(int state)
		{
			this.recalcState = state;
		}

		/// <summary>
		/// Takes the source's area and kind, and its tokens as the destination workbook reads
		/// them: sheet references and names point into the destination's own tables.
		/// </summary>
		internal void Copy(FormulaInfo source, WorksheetCollection sourceSheets, WorksheetCollection destinationSheets)
		{
			this.CellArea = source.CellArea;
			this.isArray = source.isArray;
			this.Formula = destinationSheets.Formula.CopyTokens(sourceSheets.Formula, source.Formula);
		}
	}
}
