using System.Collections.Generic;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Formulas
{
	/// <summary>
	/// The workbooks a workbook's formulas link to, as the formula evaluator reads them: entry 0
	/// is the workbook itself, linked workbooks follow.
	/// </summary>
	internal class ExternalLinkTable
	{
		private List<SheetData> links;

		internal ExternalLinkTable(List<SheetData> links)
		{
			this.links = links;
		}

		/// <summary>
		/// The value of the link at index (the index of a 0x18 0x1D token). The index names a link
		/// but no cell of it, so there is no cached value to give: #REF!, as for an index beyond
		/// the table. (References to a linked workbook's cells are read by ExternalRangeResolver.)
		/// </summary>
		internal object GetLinkValue(int index)
		{
			return ErrorType.Ref;
		}
	}
}
