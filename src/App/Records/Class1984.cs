using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the part writers of one package share: the workbook, the strings pending beside
	/// its shared-string table (null when there are none) and the cell formats of the styles part.
	/// </summary>
	internal class Class1984
	{
		internal Workbook workbook_0;

		internal Class1443 class1443_0;

		internal Class1983 class1983_0 = new Class1983();

		internal Class1984(Workbook workbook)
		{
			this.workbook_0 = workbook;
		}
	}
}
