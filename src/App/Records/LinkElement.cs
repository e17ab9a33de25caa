using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// A sheet as the workbook part lists it: the sheet and the number of its relationship.
	/// </summary>
	internal class LinkElement
	{
		internal int intId;

		internal Worksheet worksheet;

		internal LinkElement(int intId, Worksheet worksheet)
		{
			this.intId = intId;
			this.worksheet = worksheet;
		}
	}
}
