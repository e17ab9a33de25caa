namespace Formulas
{
	/// <summary>
	/// The shape of a view and the position walking it: rows, columns and the current cell.
	/// </summary>
	internal interface IDimension
	{
		int RowCount
		{
			get;
		}

		int ColumnCount
		{
			get;
		}

		bool IsHorizontal();

		bool IsVertical();

		bool MoveTo(int row, int column);

		void Reset();

		bool MoveNext();

		int CurrentRow();

		int CurrentColumn();

		int CurrentIndex();

		int Compare(ICellIterator iterator);
	}
}
