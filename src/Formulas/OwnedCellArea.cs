/*
 * Extends the cell area record with the cell iterator passed in alongside the area.
 */
using Aspose.Cells;
using App.Calculation;

namespace Formulas
{
	internal class OwnedCellArea : CellAreaInfo
	{
		internal ICellIterator iterator;

		internal OwnedCellArea(CellArea cellArea, ICellIterator cellIterator)
			: base(cellArea)
		{
			iterator = cellIterator;
		}
	}
}
