using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// The intersection operator over two areas of one sheet.
	/// </summary>
	internal class AreaIntersector
	{
		/// <summary>
		/// The common part of the areas as a CellArea, or null when they do not meet.
		/// </summary>
		internal static object Intersect(CellArea first, CellArea second)
		{
			CellArea result = new CellArea();
			result.StartRow = Math.Max(Math.Min(first.StartRow, first.EndRow), Math.Min(second.StartRow, second.EndRow));
			result.EndRow = Math.Min(Math.Max(first.StartRow, first.EndRow), Math.Max(second.StartRow, second.EndRow));
			result.StartColumn = Math.Max(Math.Min(first.StartColumn, first.EndColumn), Math.Min(second.StartColumn, second.EndColumn));
			result.EndColumn = Math.Min(Math.Max(first.StartColumn, first.EndColumn), Math.Max(second.StartColumn, second.EndColumn));
			if (result.StartRow > result.EndRow || result.StartColumn > result.EndColumn)
			{
				return null;
			}
			return result;
		}
	}
}
