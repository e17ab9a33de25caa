/*
 * Pairs a cell area with its inclusive cell count and a remaining counter that starts at that
 * count.
 */
using Aspose.Cells;
using App.Calculation;

namespace Formulas
{
	internal class CellAreaInfo
	{
		internal CellArea area;

		internal int remaining;

		internal readonly int cellCount;

		internal CellAreaInfo(CellArea cellArea)
		{
			area = cellArea;
			// Bounds are inclusive, so rows 2–4 by columns 0–1 give 3 × 2 = 6 cells.
			cellCount = (cellArea.EndRow - cellArea.StartRow + 1) * (cellArea.EndColumn - cellArea.StartColumn + 1);
			remaining = cellCount;
		}
	}
}
