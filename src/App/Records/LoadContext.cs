using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the part readers of one load share: the workbook being filled and its package.
	/// </summary>
	internal class LoadContext
	{
		internal Workbook workbook_0;

		internal ZipPackage package;

		internal LoadContext(Workbook workbook, ZipPackage package)
		{
			this.workbook_0 = workbook;
			this.package = package;
		}
	}
}
