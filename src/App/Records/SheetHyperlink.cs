using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// A hyperlink as a sheet part writes it: its area, the id of its target's relationship (null
	/// for a place in the workbook), the place, the tooltip and the text shown.
	/// </summary>
	internal class SheetHyperlink
	{
		internal CellArea area;

		internal string relationshipId;

		internal string location;

		internal string tooltip;

		internal string displayText;
	}
}
