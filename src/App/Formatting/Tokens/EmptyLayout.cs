using App.Layout;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Visits the formula cells of an area and sets each one's formula state to the state given
	/// (2: calculated), so none of them is evaluated.
	/// </summary>
	internal class EmptyLayout : IFormulaEvaluator
	{
		private readonly byte state;

		private readonly CellValue cellValue = new CellValue();

		internal EmptyLayout(byte state)
		{
			this.state = state;
		}

		public bool Matches(RowData row, int index)
		{
			CellValue current = row.ReadCell(index, this.cellValue, 5);
			if (current.Type != CellValueType2.Formula)
			{
				return false;
			}
			((CellFormula)current.Value).SetFormulaType(this.state);
			return true;
		}
	}
}
