namespace App.Records
{
	/// <summary>
	/// What a workbook kept from the package it was read from; while it is set, sheet ids stored
	/// by the sheets are taken and new ids skip them.
	/// </summary>
	internal class WorkbookPackageInfo
	{
	}
}
