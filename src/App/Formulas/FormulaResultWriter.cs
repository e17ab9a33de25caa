using System;
using Aspose.Cells;

namespace App.Formulas
{
	/// <summary>
	/// Spreads the result of an array formula over the cells of its area.
	/// </summary>
	internal class FormulaResultWriter
	{
		/// <summary>
		/// Each cell of the master's array area takes the result's element at its row and column
		/// from the area's first cell, as calculated (state 2). A single value fills every cell;
		/// a single row or column is repeated down or across; a cell beyond the result gets #N/A.
		/// </summary>
		internal static void SpreadArrayResult(object result, Cell master)
		{
			CellArea area = master.GetAreaFormula().CellArea;
			object[][] rows = result as object[][];
			for (int r = area.StartRow; r <= area.EndRow; r++)
			{
				for (int c = area.StartColumn; c <= area.EndColumn; c++)
				{
					object value = result;
					if (rows != null)
					{
						int i = rows.Length == 1 ? 0 : r - area.StartRow;
						object[] row = i < rows.Length ? rows[i] : null;
						int j = row != null && row.Length == 1 ? 0 : c - area.StartColumn;
						value = row != null && j < row.Length ? row[j] : ErrorType.NA;
					}
					master.cells[r, c].SetFormulaResult(value, 2);
				}
			}
		}
	}
}
