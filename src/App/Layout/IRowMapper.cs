namespace App.Layout
{
	/// <summary>
	/// Row heights in twips, for RowHeightCalculator: one row, a row range, and the walk that
	/// AdjustRowBounds does over {row, offset, distance}.
	/// </summary>
	internal interface IRowMapper
	{
		int GetRowHeight(int row);

		int GetRowHeight(int first, int last);

		void AdjustRowBounds(int[] bounds);
	}
}
