using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the part readers of one load share: the workbook being filled and its package.
	/// </summary>
	internal class LoadContext
	{
		internal Workbook workbook;

		internal ZipPackage package;

		internal LoadContext(Workbook workbook, ZipPackage package)
		{
			this.workbook = workbook;
			this.package = package;
		}
	}
}
