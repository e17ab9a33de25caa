using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// A hyperlink as a sheet part writes it: its area, the id of its target's relationship (null
	/// for a place in the workbook), the place, the tooltip and the text shown.
	/// </summary>
	internal class SheetHyperlink
	{
		internal CellArea cellArea_0;

		internal string string_0;

		internal string string_1;

		internal string string_2;

		internal string string_3;
	}
}
