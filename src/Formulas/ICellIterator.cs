using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// Walks the values of a range, an array or a single value row by row, and gives its rows,
	/// columns and bounds as further iterators.
	/// </summary>
	internal interface ICellIterator
	{
		IExpression Current
		{
			get;
		}

		int RowCount
		{
			get;
		}

		int ColumnCount
		{
			get;
		}

		CalcResultType Kind();

		int CellCount();

		IExpression GetCell(int row, int column);

		void Reset();

		bool MoveNext();

		bool MoveTo(int row, int column);

		bool MoveTo(int index);

		int CurrentRow();

		int CurrentColumn();

		int CurrentIndex();

		bool IsDegenerate();

		bool IsHorizontal();

		bool IsVertical();

		void SetTransposed(bool value);

		ICellIterator GetRow(int row);

		ICellIterator GetColumn(int column);

		ICellIterator EnableCache();

		int MinRow();

		int MaxRow();

		int MinColumn();

		int MaxColumn();
	}
}
