using Aspose.Cells;

namespace RangeModels
{
	/// <summary>
	/// A worksheet range a cache reads: the sheet's name and the area, or a defined name.
	/// </summary>
	internal class WorksheetSource
	{
		internal string sheetName;

		internal CellArea area;

		internal string definedName;
	}
}
