namespace Formulas
{
	/// <summary>
	/// Keeps the values a view has already calculated, by row and column.
	/// </summary>
	internal interface ICellCache
	{
		bool IsFull();

		ValueHolder GetCell(int row, int column);

		void SetCell(int row, int column, ValueHolder value);
	}
}
