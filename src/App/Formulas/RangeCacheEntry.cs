using System;

namespace App.Formulas
{
	/// <summary>
	/// A range whose values the evaluator keeps: sheet (sheetIndex), first row (firstRow), first column
	/// (firstColumn), last row (lastRow), last column (lastColumn) and the values row by row (values).
	/// inCircularReference tells that a cell of it was calculated inside a circular reference.
	/// </summary>
	internal class RangeCacheEntry
	{
		internal int sheetIndex;

		internal int firstRow;

		internal int firstColumn;

		internal int lastRow;

		internal int lastColumn;

		internal object[][] values;

		internal bool inCircularReference;
	}
}
