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
		/// The value of the link at index. No linked workbook is read, so an external link
		/// gives #REF!, as an index beyond the table does.
		/// </summary>
		internal object method_50(int index)
		{
			return ErrorType.Ref;
		}
	}
}
