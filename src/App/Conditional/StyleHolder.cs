/*
 * Wraps a Style built from the given worksheets and exposes its Font; nothing here sets IsDirty.
 */
using Aspose.Cells;

namespace App.Conditional
{
	internal class StyleHolder
	{
		internal bool IsDirty;

		internal Aspose.Cells.Style Style;

		internal StyleHolder(WorksheetCollection worksheets)
		{
			Style = new Aspose.Cells.Style(worksheets);
		}

		internal Aspose.Cells.Font Font
		{
			get { return Style.Font; }
		}
	}
}
